/*
 * Implements the actions of a single-record message screen over table ZNSMSTBM, keyed by SMS_ID: a
 * grid search, record navigation and lookup, add, update and delete. Initialize must run before
 * any action, because it hands the base class's ZZLiveBlock, Trans and ZZLOGON_ID to the helper
 * objects and loads the data access rights. Each action first checks the document permission for
 * "UID02187A" and reports a refusal or a data problem by adding a LogisticException to the
 * entity's Exceptions and returning the entity, not by throwing. Values move between the screen
 * entity UID02187AE and the table entity ZNSMSTBMEntity by field-by-field copies, and the audit
 * and security columns come back to the caller as U-prefixed fields.
 */
using System.Web;
using System;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Entity;
using System.Data;
using System.Collections.Generic;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
public class UID02187AM : BLogic
{ 
	/// <summary>
	/// Used as the trace source name for the Debug calls in Retrieves.
	/// </summary>
	private const string ZFILE_NAME			= "UID02187AM";
	private const string IXLELIN_EDITION		= "MIN";
	/// <summary>
	/// Supplies the field values that Default applies; its UID_CODE is set in the constructor and
	/// its connection state in Initialize.
	/// </summary>
	private ZZDefault			objDefault		= new ZZDefault();
	/// <summary>
	/// Adds row-level restrictions to retrieve, update and delete conditions and supplies the
	/// security codes stamped on new rows.
	/// </summary>
	private ZZDataPermission	_DataPermission	= new ZZDataPermission();
	/// <summary>
	/// Answers whether the logged-on user may run ACCESS, ADDNEW, UPDATE or DELETE on this screen.
	/// </summary>
	private ZZDocsPermission	_DocsPermission	= new ZZDocsPermission();
	/// <summary>
	/// Read by Retrieves for the ZZOrderByAsc flag that sets the navigation direction.
	/// </summary>
	private ZZSetting			_Setting		= new ZZSetting();
	private XConvert			_Convert		= new XConvert();
	/// <summary>
	/// Update and Delete overwrite objRetrieveEntity and objCondition on every call. Retrieves also
	/// assigns objCondition but keeps its criteria in a local variable of the same name.
	/// </summary>
	private CriteriaRetrieve	objRetrieveEntity;
	private List<EntityObject>	objEntityContainer;
	private Condition			objCondition;
	/// <summary>
	/// Default Initialize
	/// </summary>
	public UID02187AM() {
		// Sets only the screen code. The Trans and logon values reach objDefault later, in
		// Initialize.
		objDefault.UID_CODE		= "UID02187A";
	}
	/// <summary>
	/// Data Package Inject
	/// </summary>
	public void Initialize() {
		//Default
		objDefault.ZZLiveBlock	= this.ZZLiveBlock;
		// No helper receives Trans or ZZLiveBlock anywhere else in this class, so every action
		// depends on this method having run first.
		objDefault.Trans		= this.Trans;
		objDefault.ZZLOGON_ID	= this.ZZLOGON_ID;
		//XConvert
		_Convert.ZZLiveBlock	= this.ZZLiveBlock;
		_Convert.Trans			= this.Trans;
		//DataPermission
		_DataPermission.ZZLiveBlock	= this.ZZLiveBlock;
		_DataPermission.Trans		= this.Trans;
		_DataPermission.TABLE_NAME	= "ZNSMSTBM";
		_DataPermission.ZZLOGON_ID	= this.ZZLOGON_ID;
		// TABLE_NAME must be set before DataAccessRight runs. AddNew repeats these two steps
		// before it reads ACCESS_AUTH.
		_DataPermission.DataAccessRight();
		//DocsPermission
		_DocsPermission.ZZLiveBlock	= this.ZZLiveBlock;
		_DocsPermission.Trans		= this.Trans;
		//Setting
		_Setting.ZZLOGON_ID		= this.ZZLOGON_ID;
		_Setting.Trans			= this.Trans;
	}
	/// <summary>
	/// Verify a UID02187AE
	/// </summary>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE Verify(UID02187AE _Entity)
	{
		// Verify only trims the key, so "A1 " is stored and looked up as "A1". SMS_ID must not be
		// null here. The same instance is changed in place and returned.
		_Entity.SMS_ID = _Entity.SMS_ID.Trim();
		return _Entity;
	}
	/// <summary>
	/// Verify a List of UID02187AE
	/// </summary>
	/// <param name="_Entitys" >Array of UID02187AE</param>
	/// <returns>Array of UID02187AE</returns>
	public List<UID02187AE> Verify(List<UID02187AE> _Entitys) {
		// The returned list is new, but it holds the same entity objects as the input, each
		// already trimmed in place.
		List<UID02187AE> _Verifys	= new List<UID02187AE>();
		foreach (UID02187AE _Entity in _Entitys) {
			_Verifys.Add( Verify(_Entity) );
		}
		return _Verifys;
	}
	/// <summary>
	/// Default a UID02187AE
	/// </summary>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE Default(UID02187AE _Entity)
	{
		// Each field is replaced by whatever getDefault returns for that field name and the
		// field's current value.
		_Entity.SMS_ID = objDefault.getDefault( "SMS_ID" , _Entity.SMS_ID);
		_Entity.READ_BIT = objDefault.getDefault( "READ_BIT" , _Entity.READ_BIT);
		_Entity.SMS_SENDER = objDefault.getDefault( "SMS_SENDER" , _Entity.SMS_SENDER);
		_Entity.SMS_INCEPT = objDefault.getDefault( "SMS_INCEPT" , _Entity.SMS_INCEPT);
		_Entity.SMS_TITLE = objDefault.getDefault( "SMS_TITLE" , _Entity.SMS_TITLE);
		_Entity.SMS_CONTENT = objDefault.getDefault( "SMS_CONTENT" , _Entity.SMS_CONTENT);
		_Entity.ZADD_DATE = objDefault.getDefault( "ZADD_DATE" , _Entity.ZADD_DATE);
		return _Entity;
	}
	/// <summary>
	/// Default a List of UID02187AE
	/// </summary>
	/// <param name="_Entitys" >Array of UID02187AE</param>
	/// <returns>Array of UID02187AE</returns>
	public List<UID02187AE> Default(List<UID02187AE> _Entitys) {
		// The same objects are changed in place. Only the list that holds them is new.
		List<UID02187AE> _Defaults	= new List<UID02187AE>();
		foreach (UID02187AE _Entity in _Entitys) {
			_Defaults.Add( Default(_Entity) );
		}
		return _Defaults;
	}
	/// <summary>
	/// Search action of the UID02187A
	/// </summary>
	/// <param name="objEventArgs" >XEventArgs Instance</param>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE Search(XEventArgs objEventArgs , UID02187AE _Entity)
	{
		// Without ACCESS right the entity comes back with a NotAccessRight exception and no Wxf
		// grid.
		if( ! _DocsPermission.AccessRight( "UID02187A" , this.ZZLOGON_ID , "ACCESS") )
		{
			_Entity.Exceptions.Add( new LogisticException("UID02187A" , "NotAccessRight","") );
			return _Entity;			
		}
		ZZSQLStatement	objSQLStatement	= new ZZSQLStatement();
		objSQLStatement.Trans			= this.Trans;
		objSQLStatement.UID_CODE		= "UID02187A";
		objSQLStatement.ZZLiveBlock		= this.ZZLiveBlock;
		// The row limit is one above the requested count, so Top 50 allows up to 51 rows. The same
		// value caps QueryRows below.
		objSQLStatement.Restrict		= objEventArgs.Top + 1;
		objSQLStatement.Process("QID02187A");
		ZZQLite			objZZQLite	= objSQLStatement.oZZQLite;
		// Three column and value pairs from the event data, T1/V1 to T3/V3, become where clauses
		// on the query that Process loaded for "QID02187A".
		objZZQLite.AddXWhereClause ("" , objEventArgs.Data["T1"] , objEventArgs.Data["V1"]);
		objZZQLite.AddXWhereClause ("" , objEventArgs.Data["T2"] , objEventArgs.Data["V2"]);
		objZZQLite.AddXWhereClause ("" , objEventArgs.Data["T3"] , objEventArgs.Data["V3"]);

		// Make must run after every clause has been added, because SQLStatement is read only
		// afterwards.
		objZZQLite		.Make();
		QueryRows	objQueryRows	= new QueryRows(this.Trans);
		objQueryRows	.CommandText	= objZZQLite.SQLStatement;
		objQueryRows	.Top			= objSQLStatement.Restrict;
		objQueryRows	.Open();
		
		Wxf			objWxf		= new Wxf();
		// Grid columns are declared in the order of AttributeMappings, the same order used below
		// to read each row's values by position.
		objWxf.XDeclareStart();
		foreach(AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
		{
			objWxf.XDeclare(objAttributeMapping);
		}
		objWxf.XDeclareFinal();

		ZZCOLUMN	objZZCOLUMN	= new ZZCOLUMN();
		objZZCOLUMN.Trans		= this.Trans;
		
		String	PK_DATA	= "";
		while( !objQueryRows.EOF)
		{
			// The key string restarts for each row, so keys from one row never carry into the
			// next.
			PK_DATA	= "";
			objWxf	.AddNew();
			int nPosition	= 0;
			foreach(AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
			{
				object	objdata	= objQueryRows[nPosition];
				objWxf[objAttributeMapping.Name]	= objdata;
				// Loads the column metadata for this table and column so that PK_COLUMN_BIT
				// reflects the current column.
				objZZCOLUMN	.getDefault( objAttributeMapping.TableName , objAttributeMapping.ColumnName );
				if( objZZCOLUMN	.PK_COLUMN_BIT )
				{
					if(PK_DATA != "")
						PK_DATA	= PK_DATA + "|";
					// Each key column is encoded as Base64 of "COLUMN=value" and joined with "|".
					// One key SMS_ID with value 7 gives the encoding of "SMS_ID=7", and two key
					// columns give "enc1|enc2".
					PK_DATA	= PK_DATA + ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName  + "=" + objdata);
				}
				nPosition = nPosition + 1 ;
			}
			objWxf.PK_DATA	= PK_DATA;
			objWxf.Update();
			
			objQueryRows.MoveNext();
		}
		// The reader is closed only after the loop has reached EOF.
		objQueryRows.Close();

		_Entity.Wxf = objWxf;

		return _Entity;
	}
	/// <summary>
	/// Retrieve data of UID02187A
	/// </summary>
	/// <param name="objEventArgs" >XEventArgs Instance</param>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE Retrieves(XEventArgs objEventArgs , UID02187AE _Entity)
	{
		if( ! _DocsPermission.AccessRight( "UID02187A" , this.ZZLOGON_ID , "ACCESS") )
		{
			_Entity.Exceptions.Add( new LogisticException("UID02187A" , "NotAccessRight","") );
			return _Entity;			
		}
		List<UID02187AE> 	_Entitys	= new List<UID02187AE>();
		CriteriaRetrieve	objRetrieveEntity	= new CriteriaRetrieve(typeof(ZNSMSTBMEntity));
		// Retrieves does not add the extra row that Search adds.
		objRetrieveEntity.Top			= objEventArgs.Top;
		objCondition					= objRetrieveEntity.NewCondition();
		//get Order By ASC or DESC
		bool	_orderByAsc	= _Setting.getBoolean( "ZZOrderByAsc" , "YES");

		// UDEF_CODE selects the navigation. LAST and PREV reverse the order so that the wanted row
		// comes first. With ascending order and current key "B", NEXT asks for keys greater than
		// "B" in ascending order, so its first row is the one just after "B".
		switch (objEventArgs.UDEF_CODE) {
			case "FIRST":
				objRetrieveEntity.OrderBy("SMS_ID" , _orderByAsc);
				break;
			case "LAST":
				objRetrieveEntity.OrderBy("SMS_ID" , ! _orderByAsc);
				break;
			case "NEXT":
				// NEXT measures from P_DATA when it is non-empty and otherwise from the current
				// SMS_ID. PREV always uses SMS_ID.
				if(_Entity.P_DATA == "")
				{
					if (_orderByAsc) objCondition.GreaterThan("SMS_ID" , _Entity.SMS_ID); else objCondition.LessThan("SMS_ID" , _Entity.SMS_ID);
				}
				else
				{
					if (_orderByAsc) objCondition.GreaterThan("SMS_ID" , _Entity.P_DATA); else objCondition.LessThan("SMS_ID" , _Entity.P_DATA);
				}
				objRetrieveEntity.OrderBy("SMS_ID", _orderByAsc);
				break;
			case "PREV":
				if (_orderByAsc) objCondition.LessThan("SMS_ID" , _Entity.SMS_ID); else objCondition.GreaterThan("SMS_ID" , _Entity.SMS_ID);
				objRetrieveEntity.OrderBy("SMS_ID" , ! _orderByAsc);
				break;
			case "LOOKUP":
				Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"])	;
				Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"])	;
				string	strLookupColumnName	= objEventArgs.Data["LOOKUP_COLUMN_NAME"];
				string	strLookupData		= objEventArgs.Data["LOOKUP_DATA"];
				
				// Adding ";" before Split means "SMS_ID" becomes "SMS_ID;", which splits into
				// "SMS_ID" and an empty string. The loop runs for both.
				strLookupColumnName	= strLookupColumnName + ";";
				string[] sNames		= strLookupColumnName.Split(';');
				for(int nPosition = 0 ; nPosition < sNames.Length;nPosition++)
				{
					string	ColumnName = sNames[nPosition];
					// With more than one entry in the event data, each column gets its own child
					// condition. Otherwise its expression goes directly on the main condition.
					if( objEventArgs.Data.Count > 1)
					{
						Condition	objCondition1 = objCondition.NewCondition();
						objCondition1.Expression( ColumnName , strLookupData);
					}
					else
					{
						objCondition.Expression( ColumnName , strLookupData);
					}
				}
				objRetrieveEntity.OrderBy( "SMS_ID" , _orderByAsc);
				break;
			case "ACTIVETAB":
				// An empty key adds no key filter, so the first row in the configured order is
				// returned. The default branch below does the same.
				if( _Entity.SMS_ID != "" ) 
				{
					objCondition.Equals("SMS_ID" , _Entity.SMS_ID);
				}
				objRetrieveEntity.OrderBy( "SMS_ID" , _orderByAsc);
				break;
			case "CANCEL":
				objRetrieveEntity.OrderBy("SMS_ID" , _orderByAsc);
				break;
			default:
				if( _Entity.SMS_ID != "" ) 
				{
					objCondition.Equals("SMS_ID" , _Entity.SMS_ID);
				}	
				objRetrieveEntity.OrderBy( "SMS_ID" , _orderByAsc);
				break;
		}
		// Row permissions are added after the navigation criteria, so navigation only moves among
		// rows the user may access.
		_DataPermission.AccessCondition(objCondition);
		List<ZNSMSTBMEntity>	objEntitys	= this.Trans.RetrieveEntitys<ZNSMSTBMEntity>(objRetrieveEntity);
		Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME , "...123456...[" + objEntitys.Count);

		// Empty results are handled per code: NEXT gives DataEOF, PREV gives DataBOF, FIRST and
		// LAST give DataBlank, and LOOKUP and ACTIVETAB return unchanged. CANCEL is only marked
		// Verified. Any other code with no rows skips the empty loop and leaves the entity as it
		// was.
		if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
		{
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataEOF" , "DataEOF") );
			return _Entity;
		}
		if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
		{
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataBOF" , "DataBOF") );
			return _Entity;
		}
		if (objEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
		{
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataBlank" , "DataBlank") );
			return _Entity;
		}
		if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP") {
			return _Entity;
		}
		if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB") {
			return _Entity;
		}
		if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "CANCEL"){
			_Entity.DATA_STATUS_CODE	= "Verified";
		}
		else
		{
			// Only the first row is copied, because of the break, so the OrderBy chosen above
			// decides which record is shown.
			foreach(ZNSMSTBMEntity objEntity in objEntitys)
			{
				_Entity.SMS_ID						= objEntity.SMS_ID;
				_Entity.READ_BIT						= objEntity.READ_BIT;
				_Entity.SMS_SENDER						= objEntity.SMS_SENDER;
				_Entity.SMS_INCEPT						= objEntity.SMS_INCEPT;
				_Entity.SMS_TITLE						= objEntity.SMS_TITLE;
				_Entity.SMS_CONTENT						= objEntity.SMS_CONTENT;
				_Entity.ZADD_DATE						= objEntity.ZADD_DATE;
				// Audit dates are turned into display strings by _Convert. Users and security
				// codes are copied as stored.
				_Entity.UZADD_DATE						= _Convert.ToDateTimeString(objEntity.ZADD_DATE);
				_Entity.UZADD_USER						= objEntity.ZADD_USER;
				_Entity.UZCHG_DATE						= _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
				_Entity.UZCHG_USER						= objEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1					= objEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2					= objEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3					= objEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4					= objEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5					= objEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6					= objEntity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE				= "Verified";
				break;
			}
		}
		return _Entity;
	}
	/// <summary>
	/// AddNew action of the UID02187A
	/// </summary>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE AddNew(UID02187AE _Entity)
	{
		if( ! _DocsPermission.AccessRight( "UID02187A" , this.ZZLOGON_ID , "ADDNEW") ) 
		{
			_Entity.Exceptions.Add( new LogisticException("UID02187A" , "NotAddnewRight","") );
			return _Entity;
		}
		_Entity.ATVT_CODE = "ADDNEW";
		// The key is trimmed before the existence check, so the check and the insert use the same
		// value.
		_Entity	= Verify(_Entity);
		if (_Entity.Exceptions.Count > 0)
			return _Entity;
		ZNSMSTBMEntity	objEntity	= new ZNSMSTBMEntity();
		//Key Libs----
		ZZHDKeyLib	objZZHDKeyLib	= new ZZHDKeyLib();
		objZZHDKeyLib.Trans			= this.Trans;
		objEntity.SMS_ID=_Entity.SMS_ID;
		// RetrieveEntity fills objEntity by its key. Verified being true means a row with that key
		// already exists, which gives DataExist.
		this.Trans.RetrieveEntity(objEntity);
		if(objEntity.Verified == true)
		{
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataExist" , _Entity.SMS_ID) );
			return _Entity;
		}
		// Creation is stamped with the server clock and the logged-on user.
		objEntity.ZADD_DATE = System.DateTime.Now;
		objEntity.ZADD_USER = this.ZZLOGON_ID;
		// The access rights are loaded again before reading ACCESS_AUTH, so the new row carries
		// the user's current security codes and right.
		_DataPermission.TABLE_NAME	= "ZNSMSTBM";
		_DataPermission.DataAccessRight();
		objEntity.ZSECURITY_CODE1		= _DataPermission.ACCESS_AUTH.getValue ("SECURITY_CODE1");
		objEntity.ZSECURITY_CODE2		= _DataPermission.ACCESS_AUTH.getValue ("SECURITY_CODE2");
		objEntity.ZSECURITY_CODE3		= _DataPermission.ACCESS_AUTH.getValue ("SECURITY_CODE3");
		objEntity.ZSECURITY_CODE4		= _DataPermission.ACCESS_AUTH.getValue ("SECURITY_CODE4");
		objEntity.ZSECURITY_CODE5		= _DataPermission.ACCESS_AUTH.getValue ("SECURITY_CODE5");
		objEntity.ZSECURITY_CODE6		= _DataPermission.ACCESS_AUTH.getValue ("SECURITY_CODE6");
		objEntity.ZSECURITY_RIGHT		= _DataPermission.ACCESS_AUTH.getInteger ("SECURITY_RIGHT");
		// The stored audit and security values are echoed back to the caller before the screen
		// fields are copied onto the row.
		_Entity.UZADD_DATE				= _Convert.ToDateTimeString(objEntity.ZADD_DATE);
		_Entity.UZADD_USER				= objEntity.ZADD_USER;
		_Entity.UZCHG_DATE				= _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
		_Entity.UZCHG_USER				= objEntity.ZCHG_USER;
		_Entity.USECURITY_CODE1			= objEntity.ZSECURITY_CODE1;
		_Entity.USECURITY_CODE2			= objEntity.ZSECURITY_CODE2;
		_Entity.USECURITY_CODE3			= objEntity.ZSECURITY_CODE3;
		_Entity.USECURITY_CODE4			= objEntity.ZSECURITY_CODE4;
		_Entity.USECURITY_CODE5			= objEntity.ZSECURITY_CODE5;
		_Entity.USECURITY_CODE6			= objEntity.ZSECURITY_CODE6;
		objEntity.SMS_ID=_Entity.SMS_ID;
		objEntity.READ_BIT=_Entity.READ_BIT;
		objEntity.SMS_SENDER=_Entity.SMS_SENDER;
		objEntity.SMS_INCEPT=_Entity.SMS_INCEPT;
		objEntity.SMS_TITLE=_Entity.SMS_TITLE;
		objEntity.SMS_CONTENT=_Entity.SMS_CONTENT;
		// The caller keeps the same creation time that is saved.
		_Entity.ZADD_DATE=objEntity.ZADD_DATE;

		// DATA_STATUS_CODE becomes Verified only after SaveChanges returns.
		this.Trans.SaveChanges(objEntity);
		_Entity.DATA_STATUS_CODE = "Verified";
		return _Entity;
	}
	/// <summary>
	/// Update action of the UID02187A
	/// </summary>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE Update(UID02187AE _Entity)
	{
		if( ! _DocsPermission.AccessRight( "UID02187A" , this.ZZLOGON_ID , "UPDATE") )
		{
			_Entity.Exceptions.Add( new LogisticException("UID02187A" , "NotUpdateRight","") );
			return _Entity;
		}
		_Entity.ATVT_CODE = "UPDATE";
		// A missing key is recorded but does not return at once. Verify still runs, and the
		// exception count check below then ends the call.
		if(_Entity.SMS_ID == "")
		{
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataMiss" , "") );
		}
		_Entity	= Verify(_Entity);
		if (_Entity.Exceptions.Count > 0)
			return _Entity;

		objRetrieveEntity		= new CriteriaRetrieve(typeof(ZNSMSTBMEntity));
		objCondition			= objRetrieveEntity.NewCondition();
		objCondition.Equals("SMS_ID" , _Entity.SMS_ID);
		// UpdateCondition adds the update restrictions to the key filter. A null result and an
		// unverified result are both reported as DataNotFd.
		_DataPermission.UpdateCondition(objCondition);
		EntityObject	objEntityObject	= this.Trans.RetrieveEntity(objRetrieveEntity);
		if(objEntityObject != null)
		{
			ZNSMSTBMEntity	objEntity	= (ZNSMSTBMEntity)objEntityObject;
			if (objEntity.Verified == true)
			{
				objEntity.ZCHG_DATE = System.DateTime.Now;
				objEntity.ZCHG_USER = this.ZZLOGON_ID;
				objEntity.SMS_ID=_Entity.SMS_ID;
				objEntity.READ_BIT=_Entity.READ_BIT;
				objEntity.SMS_SENDER=_Entity.SMS_SENDER;
				objEntity.SMS_INCEPT=_Entity.SMS_INCEPT;
				objEntity.SMS_TITLE=_Entity.SMS_TITLE;
				objEntity.SMS_CONTENT=_Entity.SMS_CONTENT;
				// ZADD_DATE is taken from the caller's entity, so the caller must send back the
				// value that Retrieves or AddNew returned.
				objEntity.ZADD_DATE=_Entity.ZADD_DATE;

				// The display audit fields are filled from objEntity after saving, so they show
				// the new change stamp.
				this.Trans.SaveChanges(objEntity);

				_Entity.UZADD_DATE				= _Convert.ToDateTimeString(objEntity.ZADD_DATE);
				_Entity.UZADD_USER				= objEntity.ZADD_USER;
				_Entity.UZCHG_DATE				= _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
				_Entity.UZCHG_USER				= objEntity.ZCHG_USER;
				_Entity.USECURITY_CODE1			= objEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2			= objEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3			= objEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4			= objEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5			= objEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6			= objEntity.ZSECURITY_CODE6;
				_Entity.DATA_STATUS_CODE = "Verified";
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("SMS_ID", "DataNotFd", ""));
			}
		}
		else
		{ 
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataNotFd" , "") );
		}
		return _Entity;
	}
	/// <summary>
	/// Delete action of the UID02187A
	/// </summary>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE Delete(UID02187AE _Entity)
	{
		if( ! _DocsPermission.AccessRight( "UID02187A" , this.ZZLOGON_ID , "DELETE") )
		{
			_Entity.Exceptions.Add( new LogisticException("UID02187A" , "NotDeleteRight","") );
			return _Entity;
		}
		_Entity.ATVT_CODE = "DELETE";
		// Unlike Update, an empty key returns at once with DataMiss.
		if(_Entity.SMS_ID == "")
		{
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataMiss" , "") );
			return _Entity;
		}
		objRetrieveEntity		= new CriteriaRetrieve(typeof(ZNSMSTBMEntity));
		objCondition			= objRetrieveEntity.NewCondition();
		objCondition.Equals("SMS_ID" , _Entity.SMS_ID);
		// DeleteCondition restricts which rows the user may delete. Rows outside it come back the
		// same way as missing rows below.
		_DataPermission.DeleteCondition(objCondition);

		EntityObject	objEntityObject	= this.Trans.RetrieveEntity(objRetrieveEntity);
		if( objEntityObject != null)
		{
			if(objEntityObject.Verified == true)
			{
				// A successful delete adds no exception and leaves DATA_STATUS_CODE unchanged.
				this.Trans.DeleteEntity(objEntityObject);
			}
			else
			{
				_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataNotFd" , "") );
			}
		}
		else
		{ 
			_Entity.Exceptions.Add( new LogisticException( "SMS_ID" , "DataNotFd" , "") );
		}
		return _Entity;
	}
	/// <summary>
	/// UserDefine action of the UID02187A
	/// </summary>
	/// <param name="objEventArgs" >XEventArgs Instance</param>
	/// <param name="_Entity" >UID02187AE Instance</param>
	/// <returns>UID02187AE</returns>
	public UID02187AE UserDefine(XEventArgs objEventArgs , UID02187AE _Entity)
	{
		// Returns the entity unchanged and adds no exception, so any user-defined action reports
		// success.
		return _Entity;
	}
}
}
