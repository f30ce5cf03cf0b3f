/*
 * Handles one maintenance screen's events against the ZNSMSTBM message table by passing an entity
 * between the view object _UID02187AV and the business object _UID02187AM. OnInit lets the view
 * read the request first and copies its database name, event arguments and status into this
 * action; Process depends on that DbName to open a writable StreamContext, which it shares with
 * the business object before running base.Process. OnDefault, OnUpdate and OnAddNew commit and
 * copy the returned entity to the view only when no exceptions came back, and every handler passes
 * its exception list to the view. Render then lets the view draw the page.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 系統資料維護 Action 
    /// </summary>
    public class UID02187AUI : BaseAction
    {
        /// <summary>
        /// Tag passed with every ZZTrace call in this class, so its log lines can be told apart.
        /// </summary>
        private const string ZFILE_NAME = "UID02187AC";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Arguments shared by OnRetrieve and OnUserDef for the life of this action; entries
        /// written into Data by one call are not cleared here before the next.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();

        /// <summary>
        /// 實體商業邏輯
        /// </summary>
        private UID02187AM _UID02187AM = new UID02187AM();

        WebLookup objWebLookup = new WebLookup();

        WebOption objWebOption = new WebOption();

        /// <summary>
        /// Receives the stored view status in the ACTIVETAB branch of OnRetrieve.
        /// </summary>
        WebCellsPanel oWebWxfPanel = new WebCellsPanel();

        private ZZCaptions _Captions = new ZZCaptions();

        /// <summary>
        /// UX元件
        /// </summary>
        private UID02187AV _UID02187AV = new UID02187AV();

        public UID02187AUI()
        {}

        /// <summary>
        /// Loads one record into the view, and the defined code picks how the key or search is
        /// formed. LOOKUP searches by column, PICKUP decodes a chosen row's key, and ACTIVETAB
        /// restores what an earlier lookup saved in the panel store. Any other code, such as the
        /// NEXT passed by OnDelete, goes to Retrieves with the view's current entity and only the
        /// code in UDEF_CODE.
        /// </summary>
        public override void OnRetrieve(String cDefined_Code)
        {
            // Stored so the code travels with the arguments to Retrieves below.
            _XEventArgs.UDEF_CODE = cDefined_Code;

            /**
             * #.....DATA_ERROR_CONTROL 
             */
            UID02187AE oUID02187AE = _UID02187AV.Entity;



            if (cDefined_Code == "LOOKUP")
            {
                // An empty option means no column was chosen, so the search falls back to SMS_ID
                // in the else branch.
                if (_UID02187AV.ZZWebOption != "")
                {
                    // A named column searches that single column; the value and column are also
                    // saved in the panel store under UID02187A so a later ACTIVETAB call can
                    // restore them.
                    if (_UID02187AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02187AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02187AV.ZZWebOption;

                        //=====將值保存於SESSION物件中用來RELOAD		
                        _UID02187AV.ZZPanels["UID02187A", "lookup"] = _UID02187AV.ZZLookup;
                        _UID02187AV.ZZPanels["UID02187A", "column"] = _UID02187AV.ZZWebOption;
                    }
                    else
                    {
                        /**
                         * #.....PRIMARY KEY 
                         */
                        String cSelect = "";
                        // ZZLOOKUP_ANY_COLUMN expands to five qualified columns, each prefixed
                        // with ';', so the result begins ";ZNSMSTBM.SMS_ID;ZNSMSTBM.SMS_SENDER"
                        // with a leading separator.
                        cSelect = cSelect + ";ZNSMSTBM.SMS_ID";
                        cSelect = cSelect + ";ZNSMSTBM.SMS_SENDER";
                        cSelect = cSelect + ";ZNSMSTBM.SMS_INCEPT";
                        cSelect = cSelect + ";ZNSMSTBM.SMS_TITLE";
                        cSelect = cSelect + ";ZNSMSTBM.SMS_CONTENT";

                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02187AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cSelect;

                        _UID02187AV.ZZPanels["UID02187A", "lookup"] = _UID02187AV.ZZLookup;
                        // The store keeps the option name, not the expanded list, so a restored
                        // ACTIVETAB sees ZZLOOKUP_ANY_COLUMN again and the list is rebuilt on the
                        // next lookup.
                        _UID02187AV.ZZPanels["UID02187A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02187AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "SMS_ID";

                    _UID02187AV.ZZPanels["UID02187A", "lookup"] = _UID02187AV.ZZLookup;
                    _UID02187AV.ZZPanels["UID02187A", "column"] = "SMS_ID";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                /**
                 * #.....PICKUP值處理
                 */

                Spliter oSpliter = new Spliter(_UID02187AV.ZZEventOpts);
                // Entries are split on '|' and each entry on '=' into key and value, with Base64
                // decoding on; all three settings are made before Split runs, and the key is read
                // by name only after it.
                oSpliter.Separator = '|';
                oSpliter.Separatorb = '=';
                oSpliter.DecodeBase64 = true;
                oSpliter.Split();

                /**
                 * #.....PRIMARY KEY 
                 */
                oUID02187AE.SMS_ID = oSpliter["SMS_ID"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                 //#===UM802 WXF ATIVETAB 的值處理
                _UID02187AV.ZZLookup = _UID02187AV.ZZPanels["UID02187A", "lookup"];
                // Restores the lookup value, column and stage saved under UID02187A so a tab
                // switch keeps the user's search.
                _UID02187AV.ZZWebOption = _UID02187AV.ZZPanels["UID02187A", "column"];
                _UID02187AV.ZZEventStage = _UID02187AV.ZZPanels["UID02187A", "stage"];
                oWebWxfPanel.VIEW_STATUS = _UID02187AV.ZZPanels.getVContexts("UID02187A", "view_status");


                /**
                 * #.....PRIMARY KEY 
                 */
                oUID02187AE.SMS_ID = _UID02187AV.ZZPanels["UID02187A", "XSMS_ID"];
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

            // Retrieves receives the arguments and the entity carrying any key set above, and its
            // returned entity is what gets judged below.
            UID02187AE CEntity = _UID02187AM.Retrieves(_XEventArgs, oUID02187AE);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + CEntity.DATA_STATUS_CODE);

            // Each business exception is traced with its name, logistic text and reference before
            // the result is judged.
            foreach (LogisticException oLogisticException in CEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oLogisticException.Name 
                        + " - " + oLogisticException.Logistic 
                        + " - " + oLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + CEntity.Exceptions.Count);
            ZZTrace.Debug(ZFILE_NAME, CEntity.SMS_ID);

            // Only a Verified result replaces the view's entity and moves the view to the event's
            // status and stage; otherwise the view keeps its previous entity. Entities start as
            // Unproven, so a result the business layer never marks is not shown.
            if (cDefined_Code == "LOOKUP")
            {
                if (CEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02187AV.Entity = CEntity;
                    _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                    _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
                }
            }
            else
            {
                if (CEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02187AV.Entity = CEntity;
                    _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                    _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
                }
            }
            // Passed whatever the status, so a failed retrieve still reports to the view.
            _UID02187AV.Exceptions = CEntity.Exceptions;
        }

        /// <summary>
        /// Asks the business object for defaults based on the current entity. With no exceptions it
        /// commits and shows them; otherwise the view keeps its entity and only gets the
        /// exceptions.
        /// </summary>
        public override void OnDefault()
        {

            UID02187AE oUID02187AE = _UID02187AM.Default(_UID02187AV.Entity);
            if (oUID02187AE.Exceptions.Count == 0)
            {
                // Trans is created in Process and closed in its finally block, so this commit only
                // has a live context when the handler is reached from inside base.Process.
                Trans.Commit();

                _UID02187AV.Entity = oUID02187AE;
                _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
            }
            _UID02187AV.Exceptions = oUID02187AE.Exceptions;
        }

        public override void OnUpdate()
        {

            // Same rule as OnDefault: the update is committed only when Update returns no
            // exceptions, and with any exception the work is left uncommitted and the view keeps
            // its entity.
            UID02187AE oUID02187AE = _UID02187AM.Update(_UID02187AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02187AE.DATA_STATUS_CODE);

            foreach (LogisticException oLogisticException in oUID02187AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oLogisticException.Name
                        + " - " + oLogisticException.Logistic
                        + " - " + oLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02187AE.Exceptions.Count);

            if (oUID02187AE.Exceptions.Count == 0)
            {
                Trans.Commit();

                _UID02187AV.Entity = oUID02187AE;
                _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
            }
            _UID02187AV.Exceptions = oUID02187AE.Exceptions;
        }

        public override void OnAddNew()
        {
            // Inserts through AddNew with the update pattern: trace status and exceptions, then
            // commit and show the returned entity only on an empty exception list.
            UID02187AE oUID02187AE = _UID02187AM.AddNew(_UID02187AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02187AE.DATA_STATUS_CODE);

            foreach (LogisticException oLogisticException in oUID02187AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oLogisticException.Name
                        + " - " + oLogisticException.Logistic
                        + " - " + oLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02187AE.Exceptions.Count);

            if (oUID02187AE.Exceptions.Count == 0)
            {
                Trans.Commit();

                _UID02187AV.Entity = oUID02187AE;
                _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
            }
            _UID02187AV.Exceptions = oUID02187AE.Exceptions;
        }

        public override void OnDelete()
        {

            // After a clean delete the transaction is committed first; then OnRetrieve("NEXT")
            // loads another record, starting from the entity the view still holds, and the
            // returned deleted entity is never put back on the view.
            UID02187AE oUID02187AE = _UID02187AM.Delete(_UID02187AV.Entity);

            if (oUID02187AE.Exceptions.Count == 0)
            {
                Trans.Commit();
                OnRetrieve("NEXT");

                // Set after OnRetrieve, so they overwrite what it set, and the view moves to the
                // event status even if NEXT did not come back Verified.
                _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
            }
            // These are the delete's exceptions and they replace any list the OnRetrieve call
            // above gave the view.
            _UID02187AV.Exceptions = oUID02187AE.Exceptions;
        }

        /// <summary>
        /// Runs a screen-specific action: the action and defined codes, the current view status and
        /// the sender name UID02187A go into the shared arguments for UserDefine.
        /// </summary>
        public override void OnUserDef(String cAction_Code, String cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02187AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02187A";

            UID02187AE oUID02187AE = _UID02187AM.UserDefine(_XEventArgs, _UID02187AV.Entity);
            // Unlike the write handlers, a clean result is not committed here; only the view is
            // updated and the two codes traced.
            if (oUID02187AE.Exceptions.Count == 0)
            {
                _UID02187AV.Entity = oUID02187AE;
                _UID02187AV.ZZVIEW_STATUS_CODE = _UID02187AV.ZZEventStatus;
                _UID02187AV.ZZVIEW_STAGEU_CODE = _UID02187AV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
            _UID02187AV.Exceptions = oUID02187AE.Exceptions;
        }

        /// <summary>
        /// Wraps base.Process in one writable StreamContext, with the business object given the
        /// context and the view's live block and initialized first. A LogisticException is added to
        /// the view as it is; any other exception is wrapped as a SystemError. Both paths then try
        /// a rollback, and the context is closed in every case.
        /// </summary>
        public override void Process()
        {
            try
            {
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;

                // The business object gets this same context, so its work is what the handlers'
                // Commit calls act on.
                _UID02187AM.Trans = Trans;
                _UID02187AM.ZZLiveBlock = _UID02187AV.ZZLiveBlock;
                _UID02187AM.Initialize();

                base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException e)
            {
                _UID02187AV.Exceptions.Add(e);
                ZZTrace.Error(ZFILE_NAME, e);

                try
                {
                    // A rollback failure is only logged, so the exception already added to the
                    // view is what the user sees.
                    Trans.RollBack();
                }
                catch (Exception e1)
                {
                    ZZTrace.Error(ZFILE_NAME, e1);
                }
            }
            catch (Exception e)
            {
                _UID02187AV.Exceptions.Add(new LogisticException("UID02187A", "SystemError", e.Message));
                ZZTrace.Error(ZFILE_NAME, e);

                try
                {
                    // Other errors are shown as SystemError with their message; a failing
                    // rollback is logged and swallowed as above.
                    Trans.RollBack();
                }
                catch (Exception e1)
                {
                    ZZTrace.Error(ZFILE_NAME, e1);
                }
            }
            finally
            {
                // Runs on success and failure alike, after any commit made by a handler or any
                // rollback above.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

        /// <summary>
        /// Lets the view read the request first, then copies its database name, event arguments,
        /// view status and logon id into this action and the business object; setValue is called
        /// only after these copies.
        /// </summary>
        public override void OnInit(HttpContext objHttpContext)
        {

            _UID02187AV.OnInit(objHttpContext);

            DbName = _UID02187AV.DbName;
            ZZEventArgs = _UID02187AV.ZZEventArgs;
            ZZVIEW_STATUS_CODE = _UID02187AV.ZZVIEW_STATUS_CODE;
            _UID02187AM.ZZLOGON_ID = _UID02187AV.ZZLOGON_ID;

            _UID02187AV.setValue();

        }

        /// <summary>
        /// Draws the page from the view object, which holds the entity, status codes and exceptions
        /// left by whichever handler ran; getValue is called on the view just before it renders.
        /// </summary>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            _UID02187AV.getValue();
            _UID02187AV.Render(objTextWriter);
        }
    }
}
