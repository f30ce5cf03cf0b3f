// Stand-in for Ixlelin.Framework.UI, the framework's page layer, which the repository lacks:
// the handler the host calls, the request's status, the sign-in live blocks, captions, controls,
// toolbar, lookup and list, drawn as one plain HTML page whose buttons post back to it.
// A button posts ZZEvent = "args|status|stage|opts"; XStatus splits it into ZZEventArgs,
// ZZEventStatus, ZZEventStage and ZZEventOpts (which may also come one by one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    internal static class Html
    {
        public static string E(object text) { return HttpUtility.HtmlEncode(Convert.ToString(text) ?? ""); }

        public static string Button(string name, string value, string caption)
        {
            return "<button type=\"submit\" name=\"" + E(name) + "\" value=\"" + E(value) + "\">" + E(caption) + "</button>";
        }

        /// <summary>Whether the ','-list holds the view status ("" is VIEW).</summary>
        public static bool In(string list, string viewStatus)
        {
            return (list ?? "").Split(',').Contains(viewStatus == "" ? "VIEW" : viewStatus);
        }
    }

    /// <summary>The handler the host calls: OnInit(context), Process(), then Render.</summary>
    public abstract class BaseAction : IHttpHandler, IRequiresSessionState
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            OnInit(context);
            Process();
            context.Response.ContentType = "text/html";
            HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
            Render(writer);
            writer.Flush();
        }

        /// <summary>DEFAULT, ADDNEW, UPDATE, DELETE to their handlers, "ACTION:CODE" to OnUserDef,
        /// any other value to OnRetrieve.</summary>
        public virtual void Process()
        {
            string args = ZZEventArgs ?? "";
            int colon = args.IndexOf(':');
            if (args == "DEFAULT") OnDefault();
            else if (args == "ADDNEW") OnAddNew();
            else if (args == "UPDATE") OnUpdate();
            else if (args == "DELETE") OnDelete();
            else if (colon > 0) OnUserDef(args.Substring(0, colon), args.Substring(colon + 1));
            else OnRetrieve(args);
        }

        public abstract void OnInit(HttpContext context);
        public abstract void Render(HtmlTextWriter writer);
        public abstract void OnRetrieve(string code);
        public abstract void OnDefault();
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnUserDef(string action, string code);
    }

    /// <summary>The request's status values; Window writes the kept ones back into the page.</summary>
    public class XStatus
    {
        internal static readonly string[] Kept = { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" };
        private static readonly string[] Event = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" };
        private readonly VContexts _values = new VContexts();

        public void OnInit(HttpContext context)
        {
            foreach (string name in Kept.Concat(Event))
                _values[name] = ZZGeneral.Posted(context.Request, name);
            string posted = ZZGeneral.Posted(context.Request, "ZZEvent");
            if (posted == "")
                return;
            string[] parts = posted.Split(new[] { '|' }, Event.Length);
            for (int i = 0; i < parts.Length; i++)
                _values[Event[i]] = parts[i];
        }

        public string this[string name]
        {
            get { return _values[name]; }
            set { _values[name] = value; }
        }
    }

    /// <summary>Stand-in for the sign-in service: live blocks (session tokens) in table ZZLIVEBLOCK.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return Instance; }

        public string DbName { get; set; } = "";

        public VContexts this[string liveBlock]
        {
            get
            {
                return VContexts.Records(new StreamContext(DbName), "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0",
                    liveBlock ?? "").FirstOrDefault() ?? new VContexts();
            }
        }
    }

    /// <summary>Captions of table ZZCAPTION; a screen's own first, then the shared ones (UID_CODE ''),
    /// else the label id itself.</summary>
    public class ZZCaptions
    {
        private readonly Dictionary<string, string> _captions = new Dictionary<string, string>();

        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            foreach (VContexts row in VContexts.Records(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                _captions[row["UID_CODE"] + "\n" + row["LABEL_ID"]] = row["CAPTION"];
        }

        public string Caption(string uid, string label)
        {
            string caption;
            return _captions.TryGetValue(uid + "\n" + label, out caption) ? caption : Caption(label);
        }

        public string Caption(string label)
        {
            string caption;
            return _captions.TryGetValue("\n" + label, out caption) ? caption : label;
        }
    }

    /// <summary>Values kept per panel across requests (dbTab keeps them in the session).</summary>
    public class WebPanels
    {
        private readonly Dictionary<string, VContexts> _values = new Dictionary<string, VContexts>();
        private readonly Dictionary<string, VContexts> _contexts = new Dictionary<string, VContexts>();

        private VContexts Panel(string panel)
        {
            VContexts values;
            if (!_values.TryGetValue(panel, out values))
                _values[panel] = values = new VContexts();
            return values;
        }

        public string this[string panel, string key]
        {
            get { return Panel(panel)[key]; }
            set { Panel(panel)[key] = value; }
        }

        public VContexts getVContexts(string panel, string key)
        {
            VContexts values;
            return _contexts.TryGetValue(panel + "\n" + key, out values) ? values : new VContexts();
        }

        public void setValue(string panel, string key, VContexts values) { _contexts[panel + "\n" + key] = values; }
    }

    public class dbTab
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; } = new WebPanels();

        /// <summary>Takes the screen's panels from the session, where they are made on the first request.</summary>
        public void Create()
        {
            HttpSessionState session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            if (session == null)
                return;
            string key = "ZZPanels." + UID_CODE;
            Panels = session[key] as WebPanels ?? new WebPanels();
            session[key] = Panels;
        }
    }

    /// <summary>A control of the form: editable in the view statuses its STATUS_CODE lists, a hidden
    /// field when it is HIDDEN, else read-only (and still posted).</summary>
    public abstract class AComponent
    {
        public string Name { get; set; } = "";
        public string Caption { get; set; } = "";
        public string Text { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public string STATUS_CODE { get; set; } = "";
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }
        public string OnBlurEvents { get; set; } = "";

        internal virtual bool Posts { get { return true; } }
        internal bool Hidden { get { return STATUS_CODE == "HIDDEN"; } }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            if (Hidden) writer.Write(Input("hidden", Text, ""));
            else RenderBox(writer, Html.In(STATUS_CODE, viewStatus));
        }

        protected virtual void RenderBox(HtmlTextWriter writer, bool editable)
        {
            writer.Write(Input("text", Text, (editable ? "" : " readonly") + (Length > 0 ? " size=\"" + Length + "\"" : "")));
        }

        protected string Input(string type, string value, string more)
        {
            return "<input type=\"" + type + "\" name=\"" + Html.E(Name) + "\" id=\"" + Html.E(Name) + "\" value=\"" + Html.E(value) + "\""
                + more + (Compulsory ? " required" : "") + ">";
        }
    }

    public class WebTextBox : AComponent { }

    public class WebFloatBox : AComponent { }

    public class WebDateBox : AComponent
    {
        public string Title { get; set; } = "";

        protected override void RenderBox(HtmlTextWriter writer, bool editable)
        {
            writer.Write(Input("text", Text, (editable ? "" : " readonly") + " title=\"" + Html.E(Title) + "\""));
        }
    }

    public class WebMemoBox : AComponent
    {
        protected override void RenderBox(HtmlTextWriter writer, bool editable)
        {
            writer.Write("<textarea name=\"" + Html.E(Name) + "\" id=\"" + Html.E(Name) + "\" rows=\"" + Height + "\" cols=\"" + Length + "\""
                + (editable ? "" : " readonly") + ">" + Html.E(Text) + "</textarea>");
        }
    }

    /// <summary>Posts Y only when checked; a read-only one posts its value through a hidden field.</summary>
    public class WebCheckBox : AComponent
    {
        protected override void RenderBox(HtmlTextWriter writer, bool editable)
        {
            string check = XConvert.IsTrue(Text) ? " checked" : "";
            if (editable)
                writer.Write(Input("checkbox", "Y", check));
            else
                writer.Write("<input type=\"checkbox\" disabled" + check + ">" + Input("hidden", check == "" ? "" : "Y", ""));
        }
    }

    /// <summary>A read-only label; it posts nothing.</summary>
    public class WebCaption : AComponent
    {
        internal override bool Posts { get { return false; } }

        protected override void RenderBox(HtmlTextWriter writer, bool editable)
        {
            writer.Write("<span id=\"" + Html.E(Name) + "\">" + Html.E(Text) + "</span>");
        }
    }

    public class WebHideBox : AComponent
    {
        protected override void RenderBox(HtmlTextWriter writer, bool editable) { writer.Write(Input("hidden", Text, "")); }
    }

    public class XForm
    {
        private readonly List<AComponent> _objects = new List<AComponent>();
        private readonly List<AComponent> _auth = new List<AComponent>();

        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";

        public void AddObject(AComponent component) { _objects.Add(component); }

        /// <summary>A security or audit caption, drawn below the fields.</summary>
        public void AuthObject(AComponent component) { _auth.Add(component); }

        /// <summary>Each dependency sets the STATUS_CODE of the control it names.</summary>
        public void AddXDepend(List<VContexts> depends)
        {
            foreach (VContexts depend in depends)
                foreach (AComponent component in _objects.Where(o => o.Name == depend["OBJECT_NAME"]))
                    component.STATUS_CODE = depend["STATUS_CODE"];
        }

        internal IEnumerable<AComponent> Controls { get { return _objects.Concat(_auth); } }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            foreach (List<AComponent> part in new[] { _objects.OrderBy(o => o.Index).ToList(), _auth })
            {
                writer.Write("<table class=\"" + (part == _auth ? "audit" : "form") + "\">");
                foreach (AComponent component in part)
                {
                    if (component.Hidden || component is WebHideBox)
                    {
                        component.Render(writer, viewStatus);
                        continue;
                    }
                    writer.Write("<tr><th><label for=\"" + Html.E(component.Name) + "\">" + Html.E(component.Caption) + "</label></th><td>");
                    component.Render(writer, viewStatus);
                    writer.Write("</td></tr>");
                }
                writer.Write("</table>");
            }
        }
    }

    /// <summary>A screen's field dependencies, table ZZDEPEND.</summary>
    public class XDepend
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public List<VContexts> Depends { get; private set; } = new List<VContexts>();

        public void Process()
        {
            Depends = VContexts.Records(Trans, "SELECT OBJECT_NAME, STATUS_CODE FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
        }
    }

    /// <summary>A screen's custom fields, table ZZCDF, each as VContexts named by the table's columns.</summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = VContexts.Records(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class XOption
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
    }

    /// <summary>A select that posts the chosen key, or a hidden field when STATUS_CODE is HIDDEN.</summary>
    public class WebOption
    {
        private readonly List<KeyValuePair<string, string>> _options = new List<KeyValuePair<string, string>>();

        public string Name { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string Text { get; set; } = "";

        public void Add(string key, string caption) { _options.Add(new KeyValuePair<string, string>(key, caption)); }

        internal void Render(HtmlTextWriter writer)
        {
            string chosen = Text != "" ? Text : _options.Select(o => o.Key).FirstOrDefault() ?? "";
            if (STATUS_CODE == "HIDDEN")
            {
                writer.Write("<input type=\"hidden\" name=\"" + Html.E(Name) + "\" value=\"" + Html.E(chosen) + "\">");
                return;
            }
            writer.Write("<select name=\"" + Html.E(Name) + "\">");
            foreach (KeyValuePair<string, string> option in _options)
                writer.Write("<option value=\"" + Html.E(option.Key) + "\"" + (option.Key == chosen ? " selected" : "") + ">" + Html.E(option.Value) + "</option>");
            writer.Write("</select>");
        }
    }

    /// <summary>The search box with its option list and a button that posts LOOKUP.</summary>
    public class WebLookup
    {
        internal const string Field = "ZZLookup";

        public string UGET_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public WebOption XWebOption { get; set; }
        public string Text { get; set; } = "";

        internal void Render(HtmlTextWriter writer, ZZCaptions captions)
        {
            writer.Write("<div class=\"lookup\"><input type=\"text\" name=\"" + Field + "\" value=\"" + Html.E(Text) + "\">");
            if (XWebOption != null)
                XWebOption.Render(writer);
            writer.Write(Html.Button("ZZEvent", "LOOKUP|VIEW||", captions.Caption("btn_LOOKUP")) + "</div>");
        }
    }

    /// <summary>The list of a stored query, PageSize rows a page; each row posts PICKUP with its PK_DATA.</summary>
    public class WebCellsPanel
    {
        private readonly List<string[]> _clauses = new List<string[]>();
        private Wxf _wxf = new Wxf();
        private int _page;

        public string ZZMUKI_EDITION { get; set; } = "";
        public string Name { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public bool IsRender { get; set; }
        public string DbName { get; set; } = "";
        public int PageSize { get; set; } = 15;
        public bool WxfLook_Up { get; set; }
        public StreamContext Trans { get; set; }
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";

        /// <summary>Reads the page that a page button posted.</summary>
        public void OnInit(HttpContext context)
        {
            int.TryParse(ZZGeneral.Posted(context.Request, Name + "_Page"), out _page);
        }

        public void AddXWhereClause(string kind, string columns, string value) { _clauses.Add(new[] { kind, columns, value }); }

        public void Process()
        {
            ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            foreach (string[] clause in _clauses)
                query.AddXWhereClause(clause[0], clause[1], clause[2]);
            query.Make();
            QueryRows rows = new QueryRows(Trans) { CommandText = query.SQLStatement };
            rows.Open();

            ZZCOLUMN column = new ZZCOLUMN { Trans = Trans };
            List<bool> keys = query.AttributeMappings.Select(m => { column.getDefault(m.TableName, m.ColumnName); return column.PK_COLUMN_BIT; }).ToList();
            _wxf = new Wxf();
            _wxf.XDeclareStart();
            query.AttributeMappings.ForEach(_wxf.XDeclare);
            _wxf.XDeclareFinal();
            for (; !rows.EOF; rows.MoveNext())
            {
                _wxf.AddNew();
                List<string> pk = new List<string>();
                for (int i = 0; i < keys.Count; i++)
                {
                    _wxf[query.AttributeMappings[i].Name] = rows[i];
                    if (keys[i])
                        pk.Add(ZZGeneral.Base64Encoder(query.AttributeMappings[i].ColumnName + "=" + rows[i]));
                }
                _wxf.PK_DATA = string.Join("|", pk);
                _wxf.Update();
            }
            rows.Close();

            int pages = Math.Max(1, (_wxf.Rows.Count + PageSize - 1) / PageSize);
            if (_page < 1)
                _page = _wxf.Rows.FindIndex(r => r.PK_DATA == Pointer_Value) / PageSize + 1;
            _page = Math.Max(1, Math.Min(_page, pages));
            VIEW_STATUS["PAGE"] = _page.ToString();
        }

        internal void Render(HtmlTextWriter writer, ZZCaptions captions)
        {
            writer.Write("<table class=\"list\"><tr><th></th>");
            foreach (AttributeMapping column in _wxf.Columns)
                writer.Write("<th>" + Html.E(captions.Caption(UID_CODE, "lbl_" + column.ColumnName)) + "</th>");
            writer.Write("</tr>");
            foreach (Wxf.Row row in _wxf.Rows.Skip((_page - 1) * PageSize).Take(PageSize))
            {
                bool current = row.PK_DATA == Pointer_Value;
                writer.Write("<tr" + (current ? " class=\"current\"" : "") + "><td>"
                    + Html.Button("ZZEvent", "PICKUP|VIEW||" + row.PK_DATA, current ? "\u25B6" : "\u25B7") + "</td>");
                foreach (AttributeMapping column in _wxf.Columns)
                    writer.Write("<td>" + Html.E(row.Values[column.Name]) + "</td>");
                writer.Write("</tr>");
            }
            writer.Write("</table><div class=\"pages\">");
            for (int page = 1; page * PageSize - PageSize < _wxf.Rows.Count; page++)
                writer.Write(page == _page ? "<b>" + page + "</b> " : Html.Button(Name + "_Page", page.ToString(), page.ToString()) + " ");
            writer.Write("</div>");
        }
    }

    /// <summary>A set of toolbar buttons (rows of table ZZBTNS).</summary>
    public class WebBTNS
    {
        internal List<VContexts> Buttons = new List<VContexts>();
    }

    /// <summary>Reads the ';'-listed button sets of table ZZBTNS that fit the record's DATA_STATUS_CODE;
    /// BTNS is null when none is defined.</summary>
    public class ZZBTNS
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DATA_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public WebBTNS BTNS { get; private set; }

        public void Process()
        {
            List<VContexts> buttons = BTNS_CODE.Split(';').Where(c => c != "").SelectMany(code => VContexts.Records(Trans,
                "SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 AND (DATA_STATUS = '' OR DATA_STATUS = @p1) ORDER BY ORDINAL",
                code, DATA_STATUS_CODE)).ToList();
            BTNS = buttons.Count == 0 ? null : new WebBTNS { Buttons = buttons };
        }
    }

    public class dbToolbar
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DATA_STATUS_CODE { get; set; } = "";
        public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();

        public void Process()
        {
            ZZBTNS buttons = new ZZBTNS { BTNS_CODE = BTNS_CODE, UID_CODE = UID_CODE, Trans = Trans, DATA_STATUS_CODE = DATA_STATUS_CODE };
            buttons.Process();
            XWebBTNS = buttons.BTNS ?? new WebBTNS();
        }
    }

    /// <summary>The page: a form posting back to it with the kept status fields, toolbar, lookup,
    /// exceptions, the form's controls and the list.</summary>
    public class Window
    {
        private WebPanels _panels;
        private WebLookup _lookup;
        private XForm _form;
        private WebCellsPanel _list;
        private WebBTNS _toolbar = new WebBTNS();

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string DbName { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _panels = panels; }
        public void AddLookUp(WebLookup lookup) { _lookup = lookup; }
        public void AddWebForm(XForm form) { _form = form; }
        public void AddWxfPanel(WebCellsPanel list) { _list = list; }
        public void AddToolBar(WebBTNS toolbar) { _toolbar = toolbar ?? new WebBTNS(); }

        /// <summary>Puts the posted values into every attached control.</summary>
        public void OnInit(HttpContext context)
        {
            HttpRequest request = context.Request;
            if (_form != null)
                foreach (AComponent component in _form.Controls.Where(c => c.Posts))
                    component.Text = ZZGeneral.Posted(request, component.Name);
            if (_lookup != null)
            {
                _lookup.Text = ZZGeneral.Posted(request, WebLookup.Field);
                if (_lookup.XWebOption != null)
                    _lookup.XWebOption.Text = ZZGeneral.Posted(request, _lookup.XWebOption.Name);
            }
        }

        public void Render(HtmlTextWriter writer)
        {
            ZZCaptions captions = new ZZCaptions { DbName = DbName };
            captions.LoadCaption();
            writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html.E(UID_CODE) + "</title></head><body>"
                + "<form method=\"post\" action=\"" + Html.E(UID_CODE) + ".aspx\">");
            foreach (string name in XStatus.Kept)
                writer.Write("<input type=\"hidden\" name=\"" + name + "\" value=\"" + Html.E(name == "IsPostBack" ? "1" : WindowsStatus[name]) + "\">");
            writer.Write("<div class=\"toolbar\">");
            foreach (VContexts button in _toolbar.Buttons.Where(b => Html.In(b["VIEW_STATUS"], VIEW_STATUS_CODE)))
                writer.Write(Html.Button("ZZEvent", button["EVENT_ARGS"] + "|" + button["EVENT_STATUS"] + "||", captions.Caption(UID_CODE, button["LABEL_ID"])));
            writer.Write("</div>");
            if (_lookup != null)
                _lookup.Render(writer, captions);
            writer.Write("<ul class=\"exceptions\">");
            foreach (LogisticException e in Exceptions)
                writer.Write("<li>" + Html.E(e.Name) + " / " + Html.E(e.Logistic) + " / " + Html.E(e.Refx) + "</li>");
            writer.Write("</ul>");
            if (_form != null)
                _form.Render(writer, VIEW_STATUS_CODE);
            if (_list != null)
                _list.Render(writer, captions);
            writer.Write("</form></body></html>");
        }
    }
}
