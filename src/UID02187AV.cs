/*
 * Builds and renders a server-side web panel for editing one record with an id, a read flag,
 * sender, incept, title, content and an add date, plus any custom fields that ZZCDF defines for
 * the same view code. OnInit must run first: it creates the shared StreamContext, loads captions,
 * builds the form controls, the lookup, the paged cell panel and the window, and hands the same
 * Trans to each helper. setValue and getValue then copy values between the form controls and the
 * UID02187AE entity in either direction. Render runs last; it adds the toolbar, applies any lookup
 * filter to the cell panel and writes the window's HTML. View status and stage codes are read from
 * the XStatus store in OnInit and written back to it in Render, so they carry over between
 * requests.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;

using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;


namespace Ixlelin.UserPanel
{
    public class UID02187AV
	{
		private const string	    ZFILE_NAME = "UID02187AV" ;
		private const string		IXLELIN_EDITION="MIN";		

 		/// <summary>
 		/// Stays null until OnInit creates the form, so Render, which adds this form to the window
 		/// through OnInit's call to AddWebForm, depends on OnInit having run first.
 		/// </summary>
 		private XForm               oXForm	= null ;
		/// <summary>
		/// Created in OnInit from DbName and handed to every helper that needs database access;
		/// Render passes it again, so calling Render before OnInit gives those helpers a null
		/// Trans.
		/// </summary>
		private StreamContext       Trans ;
		/// <summary>
		/// OnInit replaces this initial instance with the panels built by dbTab, so anything
		/// assigned through ZZPanels before OnInit is lost.
		/// </summary>
		private WebPanels			objWebPanels = new WebPanels();
		private XEventArgs			objXEventArgs = new XEventArgs();	
		private ZZDocsPermission    _DocsPermission = new ZZDocsPermission() ;
		private XStatus				_STATUS_DATA = new XStatus();
		private WebLookup			_WebLookup = new WebLookup() ;
		private WebOption			_WebOption = new WebOption();
		private Window				oWindow = new Window() ;
		private WebBTNS				objWebBTNS = new WebBTNS();
		private WebCellsPanel		_WebCellsPanel =  new WebCellsPanel() ;
     /// <summary>
     /// Holds the components built from custom field definitions in OnInit, in the order xcdf
     /// returns them.
     /// </summary>
     private	List<AComponent>   _ZZCDFElect   = new List<AComponent>();
        /// <summary>
        /// Handed to the window at the end of Render, so entries added before Render reaches the
        /// window.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

 		/// <summary>
 		/// These label controls, and the audit and security labels below, are only added to the
 		/// form when the logged-on user has the SECURITY_CODE access right for this view.
 		/// </summary>
 		private WebCaption        objZNSMSTBM_USECURITY_CODE1   = new WebCaption();
		private WebCaption        objZNSMSTBM_USECURITY_CODE2   = new WebCaption();
		private WebCaption        objZNSMSTBM_USECURITY_CODE3   = new WebCaption();
		private WebCaption        objZNSMSTBM_USECURITY_CODE4   = new WebCaption();
		private WebCaption        objZNSMSTBM_USECURITY_CODE5   = new WebCaption();
		private WebCaption        objZNSMSTBM_USECURITY_CODE6   = new WebCaption();

		private WebCaption        objZNSMSTBM_UZADD_DATE   = new WebCaption();
		private WebCaption        objZNSMSTBM_UZADD_USER   = new WebCaption();
		private WebCaption        objZNSMSTBM_UZCHG_DATE   = new WebCaption();
		private WebCaption        objZNSMSTBM_UZCHG_USER   = new WebCaption();
		private WebCaption        objZNSMSTBM_USECURITY_RIGHT   = new WebCaption();
		private WebCaption        objZNSMSTBM_USTAGE_CODE   = new WebCaption();
		/// <summary>
		/// Hidden box with Index 102002, which places it between SMS_ID (102000) and READ_BIT
		/// (103000) in the form's Index numbering.
		/// </summary>
		private WebHideBox        objDATA_VFS_UXDIR_CODE   = new WebHideBox();
		private WebCaption        objZNSMSTBM_XUID_CODE   = new WebCaption();
       	private WebTextBox         objZNSMSTBM_SMS_ID	  = new WebTextBox();
		private WebCheckBox         objZNSMSTBM_READ_BIT	  = new WebCheckBox();
		private WebTextBox         objZNSMSTBM_SMS_SENDER	  = new WebTextBox();
		private WebTextBox         objZNSMSTBM_SMS_INCEPT	  = new WebTextBox();
		private WebTextBox         objZNSMSTBM_SMS_TITLE	  = new WebTextBox();
		private WebMemoBox         objZNSMSTBM_SMS_CONTENT	  = new WebMemoBox();
		private WebDateBox         objZNSMSTBM_ZADD_DATE	  = new WebDateBox();

		private string              _ATVT_CODE        = "";
		/// <summary>
		/// Used as the key for captions, permissions, tab panels, form, dependencies, custom fields
		/// and the cell panel; OnInit assigns it the same value again.
		/// </summary>
		private string              UID_CODE        = "UID02187A";		
		private string              _DbName         = "";
		/// <summary>
		/// Render passes the entity's DATA_STATUS_CODE to the toolbars, not this field, which is
		/// only reachable through the DATA_STATUS_CODE property.
		/// </summary>
		private string              _DATA_STATUS_CODE = "NONE";
		private string              _LOGON_LANG= "";
		private string              _ZZLiveBlock         = "";
		private string              _ZZEventOpts       = "";
		private string				_ZZVIEW_STATUS_CODE = "";
		private string              _ZZVIEW_STAGEU_CODE = "";
		private string              _ZZEventStatus   = "";
		private string              _ZZEventStage   = "";
		private string              _ZZEventArgs   = "";
		private string              _ZZLOGON_ID = "";
		private XConvert            _Convert        = new XConvert() ;
		private ZZCaptions          _Captions       = new ZZCaptions() ;
		private UID02187AE          _UID02187AEntity = new UID02187AE();

		public UID02187AV()
		{
        }

		/// <summary>
		/// Copies the form controls' text into the entity, converting each value through _Convert,
		/// which OnInit configures with the live block and Trans. Only the seven data fields are
		/// read back; the security and audit labels are display-only and are not copied.
		/// </summary>
		public void setValue()
		{	

			_UID02187AEntity.SMS_ID = _Convert.ToString(objZNSMSTBM_SMS_ID.Text);
			// On the first request, when IsPostBack is empty, a non-empty lnk_ZNSMSTBM_SMS_ID
			// request value replaces the id read from the text box; for example a request value
			// "42" makes SMS_ID "42" whatever the box holds. On later posts the text box value is
			// kept.
			if(_STATUS_DATA["IsPostBack"] == "")
			{
				if(ZZGeneral.XRequest("lnk_ZNSMSTBM_SMS_ID") != "")
				{
				_UID02187AEntity.SMS_ID = ZZGeneral.XRequest("lnk_ZNSMSTBM_SMS_ID") ;
				}
			}

			// The checkbox state arrives as text and is turned into a bool by _Convert.ToBoolean;
			// ZADD_DATE below likewise goes through ToDateTime.
			_UID02187AEntity.READ_BIT = _Convert.ToBoolean(objZNSMSTBM_READ_BIT.Text);

			_UID02187AEntity.SMS_SENDER = _Convert.ToString(objZNSMSTBM_SMS_SENDER.Text);

			_UID02187AEntity.SMS_INCEPT = _Convert.ToString(objZNSMSTBM_SMS_INCEPT.Text);

			_UID02187AEntity.SMS_TITLE = _Convert.ToString(objZNSMSTBM_SMS_TITLE.Text);

			_UID02187AEntity.SMS_CONTENT = _Convert.ToString(objZNSMSTBM_SMS_CONTENT.Text);

			_UID02187AEntity.ZADD_DATE = _Convert.ToDateTime(objZNSMSTBM_ZADD_DATE.Text);

		}
		
		/// <summary>
		/// Reverse of setValue: writes the entity's values into the controls, and also publishes
		/// SMS_ID into the panels under the key pair UID02187A and XSMS_ID.
		/// </summary>
		public void getValue()
		{

			objWebPanels["UID02187A", "XSMS_ID"] =  _Convert.ToString(_UID02187AEntity.SMS_ID);

			objZNSMSTBM_SMS_ID.Text = _Convert.ToString( _UID02187AEntity.SMS_ID);
			objZNSMSTBM_READ_BIT.Text = _Convert.ToString( _UID02187AEntity.READ_BIT);
			objZNSMSTBM_SMS_SENDER.Text = _Convert.ToString( _UID02187AEntity.SMS_SENDER);
			objZNSMSTBM_SMS_INCEPT.Text = _Convert.ToString( _UID02187AEntity.SMS_INCEPT);
			objZNSMSTBM_SMS_TITLE.Text = _Convert.ToString( _UID02187AEntity.SMS_TITLE);
			objZNSMSTBM_SMS_CONTENT.Text = _Convert.ToString( _UID02187AEntity.SMS_CONTENT);
			objZNSMSTBM_ZADD_DATE.Text = _Convert.ToString( _UID02187AEntity.ZADD_DATE);
		// These labels receive text whether or not OnInit added them to the form; without the
		// access right the text is set but the labels are never added to it.
		objZNSMSTBM_USECURITY_CODE1.Text = _UID02187AEntity.USECURITY_CODE1;
		objZNSMSTBM_USECURITY_CODE2.Text = _UID02187AEntity.USECURITY_CODE2;
		objZNSMSTBM_USECURITY_CODE3.Text = _UID02187AEntity.USECURITY_CODE3;
		objZNSMSTBM_USECURITY_CODE4.Text = _UID02187AEntity.USECURITY_CODE4;
		objZNSMSTBM_USECURITY_CODE5.Text = _UID02187AEntity.USECURITY_CODE5;
		objZNSMSTBM_USECURITY_CODE6.Text = _UID02187AEntity.USECURITY_CODE6;
		objZNSMSTBM_USECURITY_RIGHT.Text = _UID02187AEntity.USECURITY_RIGHT.ToString();
		objZNSMSTBM_UZADD_DATE.Text = _UID02187AEntity.UZADD_DATE;
		objZNSMSTBM_UZADD_USER.Text = _UID02187AEntity.UZADD_USER;
		objZNSMSTBM_UZCHG_DATE.Text = _UID02187AEntity.UZCHG_DATE;
		objZNSMSTBM_UZCHG_USER.Text = _UID02187AEntity.UZCHG_USER;
	} 

		/// <summary>
		/// Sets up every part of the view for one request; the order matters because captions,
		/// Trans and the live block must exist before the controls, lookup and panels that use them
		/// are built.
		/// </summary>
		public void OnInit(System.Web.HttpContext objHttpContext)
		{  
			UID_CODE = "UID02187A" ;
			DbName = ZZGeneral.DbName();
			_STATUS_DATA.OnInit(objHttpContext) ;
			// Registers this view's codes in the status store before the event and view values are
			// read back from it.
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE ;
			_STATUS_DATA["ZZUSQL_CODE"] =  "QID02187A" ;
			// Restores event and view state saved in the status store, including the view status
			// and stage that Render writes back at the end of the previous request.
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage= _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE= _STATUS_DATA["ZZVIEW_STAGEU_CODE"];


			Trans = new StreamContext(DbName) ;


	        ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);

	        XLiveManagement objXLive = XLiveManagement.getInstance();
	        objXLive.DbName = DbName;
	        // Logon id and, when the status store had none, the language come from the live block
	        // named by ZZLiveBlock.
	        ZZLOGON_ID = objXLive[ZZLiveBlock].getValue("LOGON_ID");
	        if (LOGON_LANG == "")
	        {
		        LOGON_LANG = objXLive[ZZLiveBlock].getValue("LOGON_LANG");
	        }

			// setValue and getValue convert through _Convert, so it needs the live block and Trans
			// set here before either of them is called.
			_Convert.ZZLiveBlock = ZZLiveBlock ;
			_Convert.Trans = Trans;

			_Captions = new ZZCaptions() ;
			_Captions.DbName = DbName;



			_DocsPermission.Trans = Trans ;

			// dbTab builds the tab panels for this view code, and they replace the objWebPanels
			// created with the field.
			dbTab myTab = new dbTab() ;
			myTab.UID_CODE = UID_CODE;
			myTab.Trans = Trans;
			myTab.Create();
			objWebPanels = myTab.Panels ;

		 	oWindow.AddPanels(objWebPanels);


			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;

			ZZSetting oZZSetting = new ZZSetting();
			oZZSetting.Trans = Trans;


			// Captions must be loaded before any Caption call below, since every control label and
			// lookup option is taken from them.
			_Captions.LoadCaption();

			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			//--Creación de Look_up
			bool pbLookupAnyColumn = oZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if(pbLookupAnyColumn)
			{

				_WebOption.Add("ZZLOOKUP_ANY_COLUMN",  _Captions.Caption(UID_CODE,  "lbl"  + "_" + "ZZLOOKUP_ANY_COLUMN")) ;
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";

			}
			// Option keys are table.column names; Render passes the chosen key to the cell panel
			// as the column to filter on.
			_WebOption.Add("ZNSMSTBM.SMS_ID",  _Captions.Caption(UID_CODE,  "lbl"  + "_" + "SMS_ID")) ;
			_WebOption.Add("ZNSMSTBM.SMS_SENDER",  _Captions.Caption(UID_CODE,  "lbl"  + "_" + "SMS_SENDER")) ;
			_WebOption.Add("ZNSMSTBM.SMS_INCEPT",  _Captions.Caption(UID_CODE,  "lbl"  + "_" + "SMS_INCEPT")) ;
			_WebOption.Add("ZNSMSTBM.SMS_TITLE",  _Captions.Caption(UID_CODE,  "lbl"  + "_" + "SMS_TITLE")) ;
			_WebOption.Add("ZNSMSTBM.SMS_CONTENT",  _Captions.Caption(UID_CODE,  "lbl"  + "_" + "SMS_CONTENT")) ;

			_WebLookup.UGET_CODE = "QDD02187A" ;
			_WebLookup.Trans = Trans ;
			_WebLookup.DbName = DbName ;

			// The lookup shares the _WebOption instance, so the option text and lookup text read
			// in Render come from these two objects.
			_WebLookup.XWebOption  = _WebOption;

		 	oWindow.AddLookUp(_WebLookup);




            XOption myCDFOption = new XOption();
			myCDFOption.UID_CODE    = UID_CODE;
            myCDFOption.Trans         = Trans;

			// Dependencies are processed only after all controls are on the form, further down.
			XDepend xdp     	 = new XDepend();
			xdp.UID_CODE        = UID_CODE;
			xdp.Trans           = Trans ;

			ZZCDF xcdf     	 = new ZZCDF();
			xcdf.UID_CODE        = UID_CODE;
			xcdf.Trans = Trans;

			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE ;
            oXForm.DbName   = DbName;


			// WebBox-Element: [ZNSMSTBM.SMS_ID]
			objZNSMSTBM_SMS_ID.Name = "Txt_ZNSMSTBM_SMS_ID";
			objZNSMSTBM_SMS_ID.OnBlurEvents = "";
			// Lengths set here run from 12 to 60; SMS_ID and READ_BIT are HIDDEN, while the other
			// fixed fields are only editable in ADDNEW and UPDATE status.
			objZNSMSTBM_SMS_ID.Length = 12;
			objZNSMSTBM_SMS_ID.Height = 0;
			objZNSMSTBM_SMS_ID.Decimal_Point = 0;
			objZNSMSTBM_SMS_ID.STATUS_CODE = "HIDDEN";
			objZNSMSTBM_SMS_ID.Compulsory = false;
			objZNSMSTBM_SMS_ID.Caption = _Captions.Caption(UID_CODE, "lbl_SMS_ID");
			objZNSMSTBM_SMS_ID.COLSPAN = 1;
			objZNSMSTBM_SMS_ID.ROWSPAN = 1;
			// Fixed fields use Index values 102000 to 108000 in steps of 1000, in the order they
			// are declared.
			objZNSMSTBM_SMS_ID.Index = 102000;
			objZNSMSTBM_SMS_ID.NEW_LINE = true;
			objZNSMSTBM_SMS_ID.NEW_CELL = true;
			objZNSMSTBM_SMS_ID.LINE_REVEAL = false;
			oXForm.AddObject(objZNSMSTBM_SMS_ID);

			// WebBox-Element: [ZNSMSTBM.READ_BIT]
			objZNSMSTBM_READ_BIT.Name = "Txt_ZNSMSTBM_READ_BIT";
			objZNSMSTBM_READ_BIT.OnBlurEvents = "";
			objZNSMSTBM_READ_BIT.Length = 0;
			objZNSMSTBM_READ_BIT.Height = 0;
			objZNSMSTBM_READ_BIT.Decimal_Point = 0;
			objZNSMSTBM_READ_BIT.STATUS_CODE = "HIDDEN";
			objZNSMSTBM_READ_BIT.Compulsory = false;
			objZNSMSTBM_READ_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_READ_BIT");
			objZNSMSTBM_READ_BIT.COLSPAN = 1;
			objZNSMSTBM_READ_BIT.ROWSPAN = 1;
			objZNSMSTBM_READ_BIT.Index = 103000;
			objZNSMSTBM_READ_BIT.NEW_LINE = true;
			objZNSMSTBM_READ_BIT.NEW_CELL = true;
			objZNSMSTBM_READ_BIT.LINE_REVEAL = false;
			oXForm.AddObject(objZNSMSTBM_READ_BIT);

			// WebBox-Element: [ZNSMSTBM.SMS_SENDER]
			objZNSMSTBM_SMS_SENDER.Name = "Txt_ZNSMSTBM_SMS_SENDER";
			objZNSMSTBM_SMS_SENDER.OnBlurEvents = "";
			objZNSMSTBM_SMS_SENDER.Length = 20;
			objZNSMSTBM_SMS_SENDER.Height = 0;
			objZNSMSTBM_SMS_SENDER.Decimal_Point = 0;
			objZNSMSTBM_SMS_SENDER.STATUS_CODE = "ADDNEW,UPDATE";
			objZNSMSTBM_SMS_SENDER.Compulsory = false;
			objZNSMSTBM_SMS_SENDER.Caption = _Captions.Caption(UID_CODE, "lbl_SMS_SENDER");
			objZNSMSTBM_SMS_SENDER.COLSPAN = 1;
			objZNSMSTBM_SMS_SENDER.ROWSPAN = 1;
			objZNSMSTBM_SMS_SENDER.Index = 104000;
			objZNSMSTBM_SMS_SENDER.NEW_LINE = true;
			objZNSMSTBM_SMS_SENDER.NEW_CELL = true;
			objZNSMSTBM_SMS_SENDER.LINE_REVEAL = false;
			oXForm.AddObject(objZNSMSTBM_SMS_SENDER);

			// WebBox-Element: [ZNSMSTBM.SMS_INCEPT]
			objZNSMSTBM_SMS_INCEPT.Name = "Txt_ZNSMSTBM_SMS_INCEPT";
			objZNSMSTBM_SMS_INCEPT.OnBlurEvents = "";
			objZNSMSTBM_SMS_INCEPT.Length = 20;
			objZNSMSTBM_SMS_INCEPT.Height = 0;
			objZNSMSTBM_SMS_INCEPT.Decimal_Point = 0;
			objZNSMSTBM_SMS_INCEPT.STATUS_CODE = "ADDNEW,UPDATE";
			objZNSMSTBM_SMS_INCEPT.Compulsory = false;
			objZNSMSTBM_SMS_INCEPT.Caption = _Captions.Caption(UID_CODE, "lbl_SMS_INCEPT");
			objZNSMSTBM_SMS_INCEPT.COLSPAN = 1;
			objZNSMSTBM_SMS_INCEPT.ROWSPAN = 1;
			objZNSMSTBM_SMS_INCEPT.Index = 105000;
			objZNSMSTBM_SMS_INCEPT.NEW_LINE = true;
			objZNSMSTBM_SMS_INCEPT.NEW_CELL = true;
			objZNSMSTBM_SMS_INCEPT.LINE_REVEAL = false;
			oXForm.AddObject(objZNSMSTBM_SMS_INCEPT);

			// WebBox-Element: [ZNSMSTBM.SMS_TITLE]
			objZNSMSTBM_SMS_TITLE.Name = "Txt_ZNSMSTBM_SMS_TITLE";
			objZNSMSTBM_SMS_TITLE.OnBlurEvents = "";
			objZNSMSTBM_SMS_TITLE.Length = 40;
			objZNSMSTBM_SMS_TITLE.Height = 0;
			objZNSMSTBM_SMS_TITLE.Decimal_Point = 0;
			objZNSMSTBM_SMS_TITLE.STATUS_CODE = "ADDNEW,UPDATE";
			objZNSMSTBM_SMS_TITLE.Compulsory = false;
			objZNSMSTBM_SMS_TITLE.Caption = _Captions.Caption(UID_CODE, "lbl_SMS_TITLE");
			objZNSMSTBM_SMS_TITLE.COLSPAN = 1;
			objZNSMSTBM_SMS_TITLE.ROWSPAN = 1;
			objZNSMSTBM_SMS_TITLE.Index = 106000;
			objZNSMSTBM_SMS_TITLE.NEW_LINE = true;
			objZNSMSTBM_SMS_TITLE.NEW_CELL = true;
			objZNSMSTBM_SMS_TITLE.LINE_REVEAL = false;
			oXForm.AddObject(objZNSMSTBM_SMS_TITLE);

			// WebBox-Element: [ZNSMSTBM.SMS_CONTENT]
			objZNSMSTBM_SMS_CONTENT.Name = "Txt_ZNSMSTBM_SMS_CONTENT";
			objZNSMSTBM_SMS_CONTENT.OnBlurEvents = "";
			objZNSMSTBM_SMS_CONTENT.Length = 60;
			// The memo box is the only fixed field with a non-zero Height, here 8.
			objZNSMSTBM_SMS_CONTENT.Height = 8;
			objZNSMSTBM_SMS_CONTENT.Decimal_Point = 0;
			objZNSMSTBM_SMS_CONTENT.STATUS_CODE = "ADDNEW,UPDATE";
			objZNSMSTBM_SMS_CONTENT.Compulsory = false;
			objZNSMSTBM_SMS_CONTENT.Caption = _Captions.Caption(UID_CODE, "lbl_SMS_CONTENT");
			objZNSMSTBM_SMS_CONTENT.COLSPAN = 1;
			objZNSMSTBM_SMS_CONTENT.ROWSPAN = 1;
			objZNSMSTBM_SMS_CONTENT.Index = 107000;
			objZNSMSTBM_SMS_CONTENT.NEW_LINE = true;
			objZNSMSTBM_SMS_CONTENT.NEW_CELL = true;
			objZNSMSTBM_SMS_CONTENT.LINE_REVEAL = false;
			oXForm.AddObject(objZNSMSTBM_SMS_CONTENT);

			// WebBox-Element: [ZNSMSTBM.ZADD_DATE]
			objZNSMSTBM_ZADD_DATE.Name = "Txt_ZNSMSTBM_ZADD_DATE";
			objZNSMSTBM_ZADD_DATE.OnBlurEvents = "";
			objZNSMSTBM_ZADD_DATE.Length = 22;
			objZNSMSTBM_ZADD_DATE.Height = 0;
			objZNSMSTBM_ZADD_DATE.Decimal_Point = 0;
			objZNSMSTBM_ZADD_DATE.STATUS_CODE = "ADDNEW,UPDATE";
			objZNSMSTBM_ZADD_DATE.Compulsory = false;
			objZNSMSTBM_ZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_ZADD_DATE");
			objZNSMSTBM_ZADD_DATE.COLSPAN = 1;
			objZNSMSTBM_ZADD_DATE.ROWSPAN = 1;
			objZNSMSTBM_ZADD_DATE.Index = 108000;
			objZNSMSTBM_ZADD_DATE.NEW_LINE = true;
			objZNSMSTBM_ZADD_DATE.NEW_CELL = true;
			objZNSMSTBM_ZADD_DATE.LINE_REVEAL = false;
			objZNSMSTBM_ZADD_DATE.Title =  _Captions.Caption("lbl_Date_Column_Title");
			oXForm.AddObject(objZNSMSTBM_ZADD_DATE);

            // Each custom field definition becomes one component, chosen by CDF_TP_CODE: D gives a
            // date box, L a checkbox, N a float box, any other code a text box. For example type N
            // with CDF_CODE X1 yields a WebFloatBox named Txt_CDF_X1.
            xcdf.Process();
            foreach (VContexts oXContext in xcdf.ZZCDFS)
            {

                AComponent objCom;

                if (oXContext.getValue("CDF_TP_CODE") == "D") { objCom = new WebDateBox(); }
                else if (oXContext.getValue("CDF_TP_CODE") == "L") { objCom = new WebCheckBox(); }
                else if (oXContext.getValue("CDF_TP_CODE") == "N") { objCom = new WebFloatBox(); }
                else { objCom = new WebTextBox(); }

                objCom.Name = "Txt_CDF_" + oXContext.getValue("CDF_CODE");
                objCom.Length = oXContext.getInteger("CDF_LENGTH");
                objCom.Height = 1;
                objCom.Decimal_Point = oXContext.getInteger("DECIMAL_POINT");
                objCom.STATUS_CODE = oXContext.getValue("STATUS_CODE");
                // A column that allows nulls is optional; a non-nullable column makes the
                // component compulsory.
                objCom.Compulsory = !oXContext.getBoolean("COLUMN_NULLABLE");




                // A LABEL_ID is looked up in this view's captions; without one the definition's
                // own CDF_NAME01 text is used as the caption.
                if (oXContext.getValue("LABEL_ID") != "")
                {
                    objCom.Caption = _Captions.Caption(UID_CODE, oXContext.getValue("LABEL_ID"));
                }
                else
                {
                    objCom.Caption = oXContext.getValue("CDF_NAME01");
                }

                objCom.COLSPAN = 1;
                objCom.ROWSPAN = 1;
                // The definition's ORDINAL is used directly as Index, so it shares the numbering
                // of the fixed fields above.
                objCom.Index = oXContext.getInteger("ORDINAL");
                objCom.NEW_LINE = true;
                objCom.NEW_CELL = true;
                objCom.LINE_REVEAL = false;
                _ZZCDFElect.Add(objCom);
                oXForm.AddObject(objCom);

            }
			// Security and audit labels go through AuthObject, not AddObject. NEW_LINE is set on
			// codes 1, 3 and 5 and on the rights, add date and change date labels, so each of
			// those starts a line that the following label shares.
			if(_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID,"SECURITY_CODE"))
			{
			// WebLabel-Element: [ZNSMSTBM_USECURITY_CODE1]
			objZNSMSTBM_USECURITY_CODE1.NEW_LINE = true;
			objZNSMSTBM_USECURITY_CODE1.Name = "Txt_ZNSMSTBM_USECURITY_CODE1";
			objZNSMSTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_CODE1);
			
			// WebLabel-Element: [ZNSMSTBM_USECURITY_CODE2]
			objZNSMSTBM_USECURITY_CODE2.Name = "Txt_ZNSMSTBM_USECURITY_CODE2";
			objZNSMSTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_CODE2);
			
			// WebLabel-Element: [ZNSMSTBM_USECURITY_CODE3]
			objZNSMSTBM_USECURITY_CODE3.NEW_LINE = true;
			objZNSMSTBM_USECURITY_CODE3.Name = "Txt_ZNSMSTBM_USECURITY_CODE3";
			objZNSMSTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_CODE3);
			
			// WebLabel-Element: [ZNSMSTBM_USECURITY_CODE4]
			objZNSMSTBM_USECURITY_CODE4.Name = "Txt_ZNSMSTBM_USECURITY_CODE4";
			objZNSMSTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_CODE4);
			
			// WebLabel-Element: [ZNSMSTBM_USECURITY_CODE5]
			objZNSMSTBM_USECURITY_CODE5.NEW_LINE = true;
			objZNSMSTBM_USECURITY_CODE5.Name = "Txt_ZNSMSTBM_USECURITY_CODE5";
			objZNSMSTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_CODE5);
			
			// WebLabel-Element: [ZNSMSTBM_USECURITY_CODE6]
			objZNSMSTBM_USECURITY_CODE6.Name = "Txt_ZNSMSTBM_USECURITY_CODE6";
			objZNSMSTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_CODE6);
			
			// WebLabel-Element: [ZNSMSTBM_USECURITY_RIGHT]
			objZNSMSTBM_USECURITY_RIGHT.NEW_LINE = true;
			objZNSMSTBM_USECURITY_RIGHT.Name = "Txt_ZNSMSTBM_USECURITY_RIGHT";
			objZNSMSTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
			oXForm.AuthObject(objZNSMSTBM_USECURITY_RIGHT);
			
			// WebLabel-Element: [ZNSMSTBM_USTAGE_CODE]
			objZNSMSTBM_USTAGE_CODE.NEW_LINE = false;
			objZNSMSTBM_USTAGE_CODE.Name = "Txt_ZNSMSTBM_USTAGE_CODE";
			objZNSMSTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
			oXForm.AuthObject(objZNSMSTBM_USTAGE_CODE);
			
			// WebLabel-Element: [ZNSMSTBM_UZADD_DATE]
			objZNSMSTBM_UZADD_DATE.NEW_LINE = true;
			objZNSMSTBM_UZADD_DATE.Name = "Txt_ZNSMSTBM_UZADD_DATE";
			objZNSMSTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
			oXForm.AuthObject(objZNSMSTBM_UZADD_DATE);
			
			// WebLabel-Element: [ZNSMSTBM_UZADD_USER]
			objZNSMSTBM_UZADD_USER.Name = "Txt_ZNSMSTBM_UZADD_USER";
			objZNSMSTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
			oXForm.AuthObject(objZNSMSTBM_UZADD_USER);
			
			// WebLabel-Element: [ZNSMSTBM_UZCHG_DATE]
			objZNSMSTBM_UZCHG_DATE.NEW_LINE = true;
			objZNSMSTBM_UZCHG_DATE.Name = "Txt_ZNSMSTBM_UZCHG_DATE";
			objZNSMSTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
			oXForm.AuthObject(objZNSMSTBM_UZCHG_DATE);
			
			// WebLabel-Element: [ZNSMSTBM_UZCHG_USER]
			objZNSMSTBM_UZCHG_USER.Name = "Txt_ZNSMSTBM_UZCHG_USER";
			objZNSMSTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
			oXForm.AuthObject(objZNSMSTBM_UZCHG_USER);
			}

			// WebLabel-Element: [DATA_VFS.UXDIR_CODE]
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
			
			// WebLabel-Element: [ZNSMSTBM_XUID_CODE]
			objZNSMSTBM_XUID_CODE.NEW_LINE = true;
			objZNSMSTBM_XUID_CODE.Name = "Txt_ZNSMSTBM_XUID_CODE";
			objZNSMSTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			objZNSMSTBM_XUID_CODE.Text = "UID02187A";


			oXForm.AuthObject(objZNSMSTBM_XUID_CODE);
			
			
			_Captions.Caption(UID_CODE, "lbl"  + "_" + "XUID_CODE");
			// Processed after all fixed, custom and authorised controls are on the form.
			xdp.Process();
			oXForm.AddXDepend(xdp.Depends);
			// The form is attached to the window only once it is complete.
			oWindow.AddWebForm(oXForm);

 			
		   _WebCellsPanel.ZZMUKI_EDITION =  IXLELIN_EDITION;
		   _WebCellsPanel.Name =  "Wxf";	
		   _WebCellsPanel.UID_CODE = UID_CODE;	
		   _WebCellsPanel.USQL_CODE =  "QID02187A";
		   _WebCellsPanel.STATUS_CODE = "VIEW";
		   _WebCellsPanel.IsRender =  true;
		   _WebCellsPanel.DbName = DbName;
		   // The cell panel shows 15 rows per page; its OnInit runs before WxfLook_Up is set on
		   // the next line.
		   _WebCellsPanel.PageSize = 15;
		   _WebCellsPanel.OnInit(objHttpContext);
		   _WebCellsPanel.WxfLook_Up = true;
			//--Verifica que USQL no esta vacio
			if(_WebCellsPanel.USQL_CODE != "")
			{
		        oWindow.AddWxfPanel(_WebCellsPanel);		
			}

		    oWindow.DbName = DbName;
		    // The window's own OnInit runs last, after the panels, lookup, form and cell panel
		    // have all been added.
		    oWindow.OnInit(objHttpContext);

  		}

		/// <summary>
		/// Needs OnInit to have run in the same request; it reads the cell panel, Trans and the
		/// window that OnInit built.
		/// </summary>
		public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {

			// Copies the cell panel's view status and the current stage code into the tab panels
			// before anything is drawn.
			objWebPanels.setValue(  "UID02187A" ,  "view_status" ,  _WebCellsPanel.VIEW_STATUS) ;

            objWebPanels["UID02187A", "stage"] = ZZVIEW_STAGEU_CODE;

			// The basic toolbar is built from the entity's DATA_STATUS_CODE, so the entity state
			// at render time decides which buttons it gets.
			dbToolbar objBTNS = new dbToolbar();
			objBTNS.BTNS_CODE = "BASIC;";
			objBTNS.UID_CODE = UID_CODE;
			objBTNS.Trans = Trans;
			objBTNS.DATA_STATUS_CODE = _UID02187AEntity.DATA_STATUS_CODE;
			objBTNS.Process();
			objWebBTNS = objBTNS.XWebBTNS;	

			ZZBTNS objXBTNS = new ZZBTNS();
			objXBTNS.BTNS_CODE = "UID02187A_FUNS;Basic_VFS";
			objXBTNS.UID_CODE = UID_CODE;
			objXBTNS.BTN_CLASS_CODE = "FUNS" ;
			objXBTNS.Trans = Trans;
			objXBTNS.DATA_STATUS_CODE = _UID02187AEntity.DATA_STATUS_CODE;
			objXBTNS.Process();
			if(objXBTNS.BTNS != null)
			{
			}


            ZZBTNS objXBTNS2 = new ZZBTNS();
            objXBTNS2.BTNS_CODE = "ADVANCE;UID02187A";
            objXBTNS2.UID_CODE = UID_CODE;
            objXBTNS2.BTN_CLASS_CODE = "PRINT";
			objXBTNS2.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE ;
			objXBTNS2.Trans = Trans;			
			objXBTNS2.DATA_STATUS_CODE = _UID02187AEntity.DATA_STATUS_CODE;
			objXBTNS2.Process();
			if (objXBTNS2.BTNS != null)
			{
			}
		   
			//--Barra de herramientas



		    oWindow.AddToolBar(objWebBTNS);

			objZNSMSTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE; 
 
			// Writing the view codes back to the status store lets the next request's OnInit
			// restore them.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] =  ZZVIEW_STATUS_CODE ;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] =  ZZVIEW_STAGEU_CODE ;
				
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE ;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE ;
			_WebCellsPanel.Trans = Trans;	
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE  ;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE  ;		
			_WebCellsPanel.ZZEventArgs = ZZEventArgs ;
			// The cell panel is pointed at the entity's PK_DATA, which reflects whatever setValue
			// or the Entity setter left in the entity.
			_WebCellsPanel.Pointer_Value = _UID02187AEntity.PK_DATA;
			if(_WebCellsPanel.USQL_CODE != "")
			{
				// A filter is applied only when both the chosen option and the lookup text are
				// non-empty.
				if(_WebOption.Text != "" &&  _WebLookup.Text != "")
				{
			   		string pzPointVal = ""  ;

			   		// Builds a list with a leading semicolon:
			   		// ;ZNSMSTBM.SMS_ID;ZNSMSTBM.SMS_SENDER;ZNSMSTBM.SMS_INCEPT;ZNSMSTBM.SMS_TITLE;ZNSMSTBM.SMS_CONTENT.
			   		pzPointVal = pzPointVal + ";"  + "ZNSMSTBM.SMS_ID" ;
			   		pzPointVal = pzPointVal + ";"  + "ZNSMSTBM.SMS_SENDER" ;
			   		pzPointVal = pzPointVal + ";"  + "ZNSMSTBM.SMS_INCEPT" ;
			   		pzPointVal = pzPointVal + ";"  + "ZNSMSTBM.SMS_TITLE" ;
			   		pzPointVal = pzPointVal + ";"  + "ZNSMSTBM.SMS_CONTENT" ;
		        	ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					//_WebOption.Text  puede contener tanto el campo por el cual se esta filtrando, o puede ser tambien un PointVal del cual se busca en la tabla de lookup
					//Si el campo en _WebOption.Text contiene ";" entonces se trata de un PointVal
		   			if( _WebOption.Text.IndexOf(";") >=  0 )
					{
			  			_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN" , _WebOption.Text, _WebLookup.Text);
						
					}
					else if(_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")			
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN" , pzPointVal, _WebLookup.Text);
					}
			   		else //Si no contiene ";" entonces se trata de un campo y se preguntara por el campo del lado del Server
		   			{
			  			_WebCellsPanel.AddXWhereClause("" , _WebOption.Text, _WebLookup.Text);		
		   			}
		   		
				}
			}
			//--PanelDeLinea
		    _WebCellsPanel.Process();

           //--Renderiza el Formulario
			oWindow.WindowsStatus = _STATUS_DATA;

            oWindow.UID_CODE = "UID02187A";
			oWindow.Template = "";
		 	oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
		    oWindow.Render(objTextWriter);
		}


        /// <summary>
        /// Lets a caller swap in another entity between OnInit and getValue, or read the one
        /// setValue filled.
        /// </summary>
        public UID02187AE Entity
        {
            set { _UID02187AEntity = value; }
            get { return _UID02187AEntity; }
        }


        /// <summary>
        /// Text typed into the lookup; Render uses it as the value to filter the cell panel with.
        /// </summary>
        public string ZZLookup
        {
            set { _WebLookup.Text = value; }
            get { return _WebLookup.Text; }
        }

        /// <summary>
        /// The chosen option key; Render checks it for a semicolon or ZZLOOKUP_ANY_COLUMN to pick
        /// the filter form.
        /// </summary>
        public string ZZWebOption
        {
            set { _WebOption.Text = value; }
            get { return _WebOption.Text; }
        }


        /// <summary>
        /// OnInit replaces the panels, so a value set here only sticks if set after OnInit.
        /// </summary>
        public WebPanels ZZPanels
        {
            set { objWebPanels = value; }
            get { return objWebPanels; }
        }

        //------------------------------------
        // Atributos de Propiedades
        //------------------------------------

        public string DbName
        {
            // Set in OnInit from ZZGeneral.DbName, then used for Trans, captions, lookup, form,
            // cell panel and window.
            get
            {
                return _DbName;
            }
            set
            {
                _DbName = value;
            }
        }


        public string ZZLiveBlock
        {
            // Set in OnInit from the status store; names the live block used for logon id,
            // language and conversions.
            get
            {
                return _ZZLiveBlock;
            }
            set
            {
                _ZZLiveBlock = value;
            }
        }

        public string ZZLOGON_ID
        {
            // Read from the live block in OnInit and used for the SECURITY_CODE access right
            // check.
            get
            {
                return _ZZLOGON_ID;
            }
            set
            {
                _ZZLOGON_ID = value;
            }
        }
        public string ZZEventOpts
        {
            get
            {
                return _ZZEventOpts;
            }
            set
            {
                _ZZEventOpts = value;
            }
        }

		public string ZZVIEW_STATUS_CODE
        {
            // Read from the status store in OnInit and written back to it in Render, passed on to
            // the window and cell panel.
            get
            {
                return _ZZVIEW_STATUS_CODE;
            }
            set
            {
                _ZZVIEW_STATUS_CODE = value;
            }
        }

		public string ZZVIEW_STAGEU_CODE
        {
            // Also shown as the text of the stage label and passed to the window and cell panel in
            // Render.
            get
            {
                return _ZZVIEW_STAGEU_CODE;
            }
            set
            {
                _ZZVIEW_STAGEU_CODE = value;
            }
        }
		
		public string ZZEventStatus
        {
            get
            {
                return _ZZEventStatus;
            }
            set
            {
                _ZZEventStatus = value;
            }
        }
		
		public string ZZEventStage
        {
            get
            {
                return _ZZEventStage;
            }
            set
            {
                _ZZEventStage = value;
            }
        }
		
		public string ZZEventArgs
        {
            get
            {
                return _ZZEventArgs;
            }
            set
            {
                _ZZEventArgs = value;
            }
        }
    
		public string LOGON_LANG
        {
            // Comes from the status store, or from the live block when the store gave an empty
            // value.
            get
            {
                return _LOGON_LANG;
            }
            set
            {
                _LOGON_LANG = value;
            }
        }
		
        public string ATVT_CODE
        {
            // Only stored and returned; nothing else in this class reads it.
            get
            {
                return _ATVT_CODE;
            }
            set
            {
                _ATVT_CODE = value;
            }
        }
		
		public string DATA_STATUS_CODE
        {
            // Starts as NONE; the toolbars in Render use the entity's DATA_STATUS_CODE rather than
            // this value.
            get
            {
                return _DATA_STATUS_CODE;
            }
            set
            {
                _DATA_STATUS_CODE = value;
            }
        }
		


	}
}
