/*
 * Carries one row of the ZNSMSTBM message table between the view and the business object, with
 * each mapped property tied to a column through AttributeMapping. The remaining members hold
 * processing state that the action reads. Exceptions collects LogisticException entries whose
 * count decides whether a handler commits, DATA_STATUS_CODE must become Verified for a retrieve to
 * reach the view, and PK_DATA turns the key into a single Base64 token. String fields start as
 * empty strings, so an unset value does not read as null.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 系統資料維護 Action 
    /// </summary>
    public class UID02187AE : EntityObject
    {
        /// <summary>
        /// 交易 ID
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "SMS_ID")]
        public string SMS_ID
        {
            set { _SMS_ID = value; }	
            get { return _SMS_ID; }
        }
        /// <summary>
        /// This key is the field OnRetrieve sets from a picked row or a restored tab, and PK_DATA
        /// encodes it.
        /// </summary>
        private string _SMS_ID = "";		

        /// <summary>
        /// 已行查看
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "READ_BIT")]
        public bool READ_BIT
        {
            set { _READ_BIT = value; }	
            get { return _READ_BIT; }
        }
        /// <summary>
        /// Mapped to READ_BIT but left out of the any-column lookup list the action builds, which
        /// names only SMS_ID, SMS_SENDER, SMS_INCEPT, SMS_TITLE and SMS_CONTENT.
        /// </summary>
        private bool _READ_BIT = false;		

        /// <summary>
        /// 發送人
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "SMS_SENDER")]
        public string SMS_SENDER
        {
            set { _SMS_SENDER = value; }	
            get { return _SMS_SENDER; }
        }
        private string _SMS_SENDER = "";		

        /// <summary>
        /// 接收人
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "SMS_INCEPT")]
        public string SMS_INCEPT
        {
            set { _SMS_INCEPT = value; }	
            get { return _SMS_INCEPT; }
        }
        private string _SMS_INCEPT = "";		

        /// <summary>
        /// 訊息標題
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "SMS_TITLE")]
        public string SMS_TITLE
        {
            set { _SMS_TITLE = value; }	
            get { return _SMS_TITLE; }
        }
        private string _SMS_TITLE = "";		

        /// <summary>
        /// 訊息內容
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "SMS_CONTENT")]
        public string SMS_CONTENT
        {
            set { _SMS_CONTENT = value; }	
            get { return _SMS_CONTENT; }
        }
        private string _SMS_CONTENT = "";		

        /// <summary>
        /// 發送時間
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            set { _ZADD_DATE = value; }	
            get { return _ZADD_DATE; }
        }
        /// <summary>
        /// Unlike the other mapped fields it has no initializer, so an entity that was never loaded
        /// holds DateTime.MinValue; the string UZADD_DATE below is a separate member and is not
        /// derived from it.
        /// </summary>
        private DateTime _ZADD_DATE;		

        /// <summary>
		/// Except異常 
		/// </summary>	
		public List<LogisticException> Exceptions = new List<LogisticException>();



		/// <summary>
		/// 資料異動類型
		/// </summary>	
		public String DATA_ATVT_CODE
		{
			set { _DATA_ATVT_CODE = value; }
			get { return _DATA_ATVT_CODE; }
		}
		private String _DATA_ATVT_CODE ="";

        /// <summary>
		/// 資料狀態
		/// </summary>	
		public String DATA_STATUS_CODE
		{
			set { _DATA_STATUS_CODE = value; }
			get { return _DATA_STATUS_CODE; }
		}
		/// <summary>
		/// Starts as Unproven; the action's OnRetrieve shows a result only when the business layer
		/// has set this to Verified, so any other value keeps the view's previous entity.
		/// </summary>
		private String _DATA_STATUS_CODE ="Unproven";

        /// <summary>
		/// 異動類型 
		/// </summary>	
		public String ATVT_CODE
		{
			set { _ATVT_CODE = value; }
			get { return _ATVT_CODE; }
		}
		private String _ATVT_CODE ="";

		/// <summary>
		/// <br>參數傳遞(參數說明: KEY=VALUE)</br>
		/// </summary>	
		public String P_DATA
		{
			set { _P_DATA = value; }
			get { return _P_DATA; }
		}
		private String _P_DATA = "";

        /// <summary>
        /// *Wxf欄位設定
        /// </summary>
        public Wxf Wxf
        {
            set { _Wxf = value; }
            get { return _Wxf; }
        }
        /// <summary>
        /// Created with each entity, so Wxf is not null unless a caller sets it to null.
        /// </summary>
        private Wxf _Wxf = new Wxf();

		/// <summary>
		/// PK_DATA
		/// </summary>	
		public String PK_DATA
		{
            // Computed on every read: the text "SMS_ID=" plus the current key is Base64-encoded as
            // one string, so key A1 gives the encoding of "SMS_ID=A1", and the value follows any
            // change to SMS_ID.
            get { return ZZGeneral.Base64Encoder("SMS_ID=" + this.SMS_ID); }
		}

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public String USECURITY_CODE1
		{
			set { _USECURITY_CODE1 = value; }
			get { return _USECURITY_CODE1; }
		}
		private String _USECURITY_CODE1 = "";

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public String USECURITY_CODE2
		{
			set { _USECURITY_CODE2 = value; }
			get { return _USECURITY_CODE2; }
		}
		private String _USECURITY_CODE2 = "";

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public String USECURITY_CODE3
		{
			set { _USECURITY_CODE3 = value; }
			get { return _USECURITY_CODE3; }
		}
		private String _USECURITY_CODE3 = "";

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public String USECURITY_CODE4
		{
			set { _USECURITY_CODE4 = value; }
			get { return _USECURITY_CODE4; }
		}
		private String _USECURITY_CODE4 = "";

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public String USECURITY_CODE5
		{
			set { _USECURITY_CODE5 = value; }
			get { return _USECURITY_CODE5; }
		}
		private String _USECURITY_CODE5 = "";

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public String USECURITY_CODE6
		{
			set { _USECURITY_CODE6 = value; }
			get { return _USECURITY_CODE6; }
		}
		private String _USECURITY_CODE6 = "";

		/// <summary>
		/// *Grant 資料權限欄位
		/// </summary>	
		public int USECURITY_RIGHT
		{
			set { _USECURITY_RIGHT = value; }
			get { return _USECURITY_RIGHT; }
		}
		/// <summary>
		/// Starts at 50 rather than the int default of 0.
		/// </summary>
		private int _USECURITY_RIGHT = 50;

		/// <summary>
		/// 新增日期
		/// </summary>	
		public String UZADD_DATE
		{
			set { _UZADD_DATE = value; }
			get { return _UZADD_DATE; }
		}
		/// <summary>
		/// Held as text and carries no AttributeMapping, unlike the DateTime ZADD_DATE mapped to
		/// the table; the same holds for the other three audit members below.
		/// </summary>
		private String _UZADD_DATE = "";

		/// <summary>
		/// 新增使用者
		/// </summary>	
		public String UZADD_USER
		{
			set { _UZADD_USER = value; }
			get { return _UZADD_USER; }
		}
		private String _UZADD_USER = "";

		/// <summary>
		/// 更改日期
		/// </summary>	
		public String UZCHG_DATE
		{
			set { _UZCHG_DATE = value; }
			get { return _UZCHG_DATE; }
		}
		private String _UZCHG_DATE = "";

		/// <summary>
		/// 更改使用者
		/// </summary>	
		public String UZCHG_USER
		{
			set { _UZCHG_USER = value; }
			get { return _UZCHG_USER; }
		}
		private String _UZCHG_USER = "";

	}  // End of class
}
