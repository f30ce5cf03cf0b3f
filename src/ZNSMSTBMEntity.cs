using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// 簡訊資料表 ZNSMSTBM
    /// </summary>
    public class ZNSMSTBMEntity : EntityObject
    {
        /// <summary>
        /// 訊息代號
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "SMS_ID")]
        public string SMS_ID
        {
            set { _SMS_ID = value; }
            get { return _SMS_ID; }
        }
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
        /// 新增日期
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            set { _ZADD_DATE = value; }
            get { return _ZADD_DATE; }
        }
        private DateTime _ZADD_DATE;

        /// <summary>
        /// 新增使用者
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            set { _ZADD_USER = value; }
            get { return _ZADD_USER; }
        }
        private string _ZADD_USER = "";

        /// <summary>
        /// 更改日期
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            set { _ZCHG_DATE = value; }
            get { return _ZCHG_DATE; }
        }
        private DateTime _ZCHG_DATE;

        /// <summary>
        /// 更改使用者
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            set { _ZCHG_USER = value; }
            get { return _ZCHG_USER; }
        }
        private string _ZCHG_USER = "";

        /// <summary>
        /// 資料權限欄位
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            set { _ZSECURITY_CODE1 = value; }
            get { return _ZSECURITY_CODE1; }
        }
        private string _ZSECURITY_CODE1 = "";

        /// <summary>
        /// 資料權限欄位
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            set { _ZSECURITY_CODE2 = value; }
            get { return _ZSECURITY_CODE2; }
        }
        private string _ZSECURITY_CODE2 = "";

        /// <summary>
        /// 資料權限欄位
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            set { _ZSECURITY_CODE3 = value; }
            get { return _ZSECURITY_CODE3; }
        }
        private string _ZSECURITY_CODE3 = "";

        /// <summary>
        /// 資料權限欄位
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            set { _ZSECURITY_CODE4 = value; }
            get { return _ZSECURITY_CODE4; }
        }
        private string _ZSECURITY_CODE4 = "";

        /// <summary>
        /// 資料權限欄位
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            set { _ZSECURITY_CODE5 = value; }
            get { return _ZSECURITY_CODE5; }
        }
        private string _ZSECURITY_CODE5 = "";

        /// <summary>
        /// 資料權限欄位
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            set { _ZSECURITY_CODE6 = value; }
            get { return _ZSECURITY_CODE6; }
        }
        private string _ZSECURITY_CODE6 = "";

        /// <summary>
        /// 資料權限等級
        /// </summary>
        [AttributeMapping(TableName = "ZNSMSTBM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            set { _ZSECURITY_RIGHT = value; }
            get { return _ZSECURITY_RIGHT; }
        }
        private int _ZSECURITY_RIGHT;

    }  // End of class
}
