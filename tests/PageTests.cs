/*
 * Drives the page through real ASP.NET requests in a separate application domain and checks the
 * HTML it returns. Create copies web.config and the test assemblies into a site folder and starts
 * Host there from a launcher domain. Each test's constructor points Host at that test's data
 * directory with a new session. Open sends a query string and keeps the HTML in _html, and Click
 * rebuilds the form from that HTML and posts it back, so each step starts from the page before.
 * Field, Span, Errors and Rows read values out of _html with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02187A.Tests
{
    /// <summary>Runs in an ASP.NET application domain on the tests' folder with web/web.config.</summary>
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// One session shared by every request until Start replaces it, so what the page keeps in
        /// session carries from one Request to the next within a test.
        /// </summary>
        private HttpSessionStateContainer _session;

        public void Start(string dataDirectory)
        {
            // DataDirectory is set in the hosting domain, since it runs apart from the test
            // domain. The new session has a 20-minute timeout and uses cookies.
            AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);
            _session = new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        }

        /// <summary>
        /// Builds a request for the page with the given query and a response that writes to a
        /// StringWriter. It attaches the session, sets HttpContext.Current for code that reads it,
        /// runs the page and returns all it wrote.
        /// </summary>
        public string Request(string query)
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("UID02187A.aspx", "http://127.0.0.1/UID02187A.aspx", query), new HttpResponse(output));
            SessionStateUtility.AddHttpSessionStateToContext(context, _session);
            HttpContext.Current = context;
            new UID02187AUI().ProcessRequest(context);
            return output.ToString();
        }
    }

    public class Launcher : MarshalByRefObject
    {
        /// <summary>
        /// CreateApplicationHost makes a new ASP.NET domain rooted at site and returns a proxy to a
        /// Host created inside it.
        /// </summary>
        public Host Start(string site) { return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site); }
    }

    /// <summary>UID02187AUI driven as the host drives it, one session a test; Click posts back what
    /// the last page holds, as a browser does.</summary>
    public class PageTests : Database
    {
        /// <summary>
        /// Built once as a static, so every test shares one hosting domain; the constructor resets
        /// its data directory and session.
        /// </summary>
        private static readonly Host Server = Create();
        private string _html = "";

        /// <summary>
        /// Repoints the shared host at this instance's _dir and a new session, so no test sees
        /// another's session.
        /// </summary>
        public PageTests() { Server.Start(_dir); }

        /// <summary>The application's folder: web.config, and the assemblies in bin/.</summary>
        private static Host Create()
        {
            string tests = AppDomain.CurrentDomain.BaseDirectory, site = Path.Combine(tests, "site");
            // The assemblies go into site/bin, where ASP.NET loads an application's assemblies
            // from. Copying with overwrite lets later runs reuse the folder.
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            File.Copy(Path.Combine(tests, "web.config"), Path.Combine(site, "web.config"), true);
            foreach (string dll in Directory.GetFiles(tests, "*.dll"))
                File.Copy(dll, Path.Combine(site, "bin", Path.GetFileName(dll)), true);
            // ASP.NET takes over the configuration of the domain that starts it: so start it from another one.
            AppDomain launcher = AppDomain.CreateDomain("launcher", null, AppDomain.CurrentDomain.SetupInformation);
            return ((Launcher)launcher.CreateInstanceAndUnwrap(typeof(Launcher).Assembly.FullName, typeof(Launcher).FullName)).Start(site);
        }

        private string Open(params string[] pairs)
        {
            // Only the text after the first = is escaped, so names pass as written. For example,
            // ZZEvent=NEXT|VIEW|| is sent as ZZEvent=NEXT%7CVIEW%7C%7C. The page is kept in _html
            // for the helpers below.
            return _html = Server.Request(string.Join("&", pairs.Select(p => p.Substring(0, p.IndexOf('=') + 1) + Uri.EscapeDataString(p.Substring(p.IndexOf('=') + 1)))));
        }

        private string Click(string name, string value, params string[] changes)
        {
            // Gathers what a browser would post: inputs with a value, checkboxes only when
            // checked, textarea text and each select's chosen option. Later matches overwrite
            // earlier ones of the same name.
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Matches only inputs written as type, then name, then value. Group 4 holds the
            // attributes after value, where checked would appear.
            foreach (Match m in Regex.Matches(_html, "<input type=\"(\\w+)\" name=\"([^\"]*)\"[^>]*?value=\"([^\"]*)\"([^>]*)>"))
                if (m.Groups[1].Value != "checkbox" || m.Groups[4].Value.Contains("checked"))
                    form[m.Groups[2].Value] = WebUtility.HtmlDecode(m.Groups[3].Value);
            foreach (Match m in Regex.Matches(_html, "<textarea name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            // A select with no option marked selected posts an empty string, since the failed
            // inner match yields an empty group.
            foreach (Match m in Regex.Matches(_html, "<select name=\"([^\"]*)\">(.*?)</select>"))
                form[m.Groups[1].Value] = Regex.Match(m.Groups[2].Value, "value=\"([^\"]*)\" selected").Groups[1].Value;
            // Changes are applied after the scraped form, and the clicked pair last. So
            // Click("ZZLookup", "monday", "ZZEvent=LOOKUP|VIEW||") posts both the typed text and
            // the event over whatever the page held.
            foreach (string change in changes.Concat(new[] { name + "=" + value }))
                form[change.Substring(0, change.IndexOf('='))] = change.Substring(change.IndexOf('=') + 1);
            return Open(form.Select(f => f.Key + "=" + f.Value).ToArray());
        }

        /// <summary>
        /// Presses a toolbar button by posting its event string as ZZEvent, for example
        /// EDIT|UPDATE||.
        /// </summary>
        private string Button(string ev, params string[] changes) { return Click("ZZEvent", ev, changes); }

        /// <summary>A field's value, with * behind it when it is editable.</summary>
        private string Field(string name)
        {
            // One pattern covers an input, with its value and later attributes in groups 1 and 2,
            // and a textarea, with its attributes and text in groups 3 and 4. Only one pair
            // matches, so joining them serves either kind. A field absent from the page yields
            // just *, as no readonly is found.
            Match m = Regex.Match(_html, "name=\"Txt_ZNSMSTBM_" + name + "\" id=\"[^\"]*\"(?: value=\"([^\"]*)\"([^>]*)>|([^>]*)>([^<]*)</textarea>)");
            bool editable = !(m.Groups[2].Value + m.Groups[3].Value).Contains("readonly");
            return WebUtility.HtmlDecode(m.Groups[1].Value + m.Groups[4].Value) + (editable ? "*" : "");
        }

        /// <summary>
        /// Reads the text of the element whose id is the field name, as the audit and stage values
        /// are shown.
        /// </summary>
        private string Span(string name) { return Regex.Match(_html, "id=\"Txt_ZNSMSTBM_" + name + "\">([^<]*)<").Groups[1].Value; }

        /// <summary>
        /// Takes the word after the first slash and space in each list item and joins them with
        /// commas; with no items the result is an empty string.
        /// </summary>
        private string Errors() { return string.Join(",", Regex.Matches(_html, "<li>[^/]*/ ([^ ]*)").Cast<Match>().Select(m => m.Groups[1].Value)); }

        private static string Row(int n, string title)
        {
            // Keys are 1 followed by n in eleven digits, so n = 7 gives 100000000007, and every
            // bulk key sorts after the seeded ones.
            return string.Format("INSERT INTO ZNSMSTBM (SMS_ID, SMS_TITLE, ZSECURITY_RIGHT) VALUES ('1{0:D11}', '{1}', 0);", n, title);
        }

        [Fact]
        public void Opening_shows_the_first_message_read_only_with_captions_toolbar_and_audit()
        {
            // DEMO shows the first record read-only, so Field returns no trailing *.
            Open("ZZLiveBlock=DEMO");
            Assert.Equal("Welcome", Field("SMS_TITLE"));
            Assert.Contains(">Title</label>", _html);
            Assert.Contains(">Next</button>", _html);
            Assert.Contains(">Security code 1</label>", _html);
            Assert.Equal("DEMO", Span("USECURITY_CODE1"));
            Assert.Equal("demo", Span("UZADD_USER"));
            // An unknown block is refused and shows an empty title.
            Open("ZZLiveBlock=UNKNOWN");
            Assert.Equal("NotAccessRight", Errors());
            Assert.Equal("", Field("SMS_TITLE"));
            // Removing the SECURITY_CODE right removes the security caption.
            Sql("DELETE FROM ZZDOCSRIGHT WHERE RIGHT_CODE = 'SECURITY_CODE'");
            Open("ZZLiveBlock=DEMO");
            Assert.DoesNotContain("Security code 1", _html);
        }

        [Fact]
        public void First_previous_next_last_stop_at_the_ends()
        {
            Open("ZZLiveBlock=DEMO");
            // Each Button posts the page as last shown, so NEXT moves on from the record on
            // screen. At either end the error is listed and the record stays.
            Button("NEXT|VIEW||");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Button("NEXT|VIEW||");
            Assert.Equal("DataEOF", Errors());
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Button("PREV|VIEW||");
            Assert.Equal("Welcome", Field("SMS_TITLE"));
            Button("PREV|VIEW||");
            Assert.Equal("DataBOF", Errors());
            Button("LAST|VIEW||");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Button("FIRST|VIEW||");
            Assert.Equal("Welcome", Field("SMS_TITLE"));
        }

        [Fact]
        public void A_link_opens_its_message_on_the_first_request_only()
        {
            // The link key opens its record on a first request; with IsPostBack=1 the posted key,
            // 000000000001, wins.
            Open("ZZLiveBlock=DEMO", "lnk_ZNSMSTBM_SMS_ID=000000000002");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Open("ZZLiveBlock=DEMO", "IsPostBack=1", "lnk_ZNSMSTBM_SMS_ID=000000000002", "Txt_ZNSMSTBM_SMS_ID=000000000001");
            Assert.Equal("Welcome", Field("SMS_TITLE"));
        }

        [Fact]
        public void New_fills_the_defaults_and_Save_adds_the_message_or_Cancel_goes_back()
        {
            Open("ZZLiveBlock=DEMO");
            // New shows the logon as sender, blank editable fields and the next key, 000000000003.
            Button("DEFAULT|ADDNEW||");
            Assert.Equal("demo*", Field("SMS_SENDER"));
            Assert.Equal("*", Field("SMS_TITLE"));
            Assert.Equal("*", Field("SMS_CONTENT"));
            Assert.Contains("value=\"000000000003\"", _html);
            // Save posts the typed fields along with the scraped ones, and the stored row carries
            // the logon as its adder.
            Button("ADDNEW|VIEW||", "Txt_ZNSMSTBM_SMS_TITLE=Lunch", "Txt_ZNSMSTBM_SMS_INCEPT=bob");
            Assert.Equal("", Errors());
            Assert.Equal("Lunch", Field("SMS_TITLE"));
            Assert.Equal("Lunch|bob|demo", Sql("SELECT SMS_TITLE || '|' || SMS_INCEPT || '|' || ZADD_USER FROM ZNSMSTBM WHERE SMS_ID = '000000000003'"));
            Button("DEFAULT|ADDNEW||");
            // CANCEL after New returns to the first record and stores nothing.
            Button("CANCEL|VIEW||");
            Assert.Equal("Welcome", Field("SMS_TITLE"));
            Assert.Equal("3", Sql("SELECT COUNT(*) FROM ZNSMSTBM"));
            // A trigger makes the insert fail in the database. The page then lists SystemError,
            // keeps the typed title editable and adds no row.
            Sql("CREATE TRIGGER refuse BEFORE INSERT ON ZNSMSTBM BEGIN SELECT RAISE(ABORT, 'refused'); END");
            Button("DEFAULT|ADDNEW||");
            Button("ADDNEW|VIEW||", "Txt_ZNSMSTBM_SMS_TITLE=Refused");
            Assert.Equal("SystemError", Errors());
            Assert.Equal("Refused*", Field("SMS_TITLE"));
            Assert.Equal("3", Sql("SELECT COUNT(*) FROM ZNSMSTBM"));
        }

        [Fact]
        public void Edit_and_Save_keep_the_change_with_its_date_and_user()
        {
            Open("ZZLiveBlock=DEMO");
            // EDIT makes the title editable, and saving shows it read-only with the change user
            // and date filled.
            Button("EDIT|UPDATE||");
            Assert.Equal("Welcome*", Field("SMS_TITLE"));
            Button("UPDATE|VIEW||", "Txt_ZNSMSTBM_SMS_TITLE=Welcome back");
            Assert.Equal("Welcome back", Field("SMS_TITLE"));
            Assert.Equal("demo", Span("UZCHG_USER"));
            Assert.NotEqual("", Span("UZCHG_DATE"));
            Assert.Equal("Welcome back", Sql("SELECT SMS_TITLE FROM ZNSMSTBM WHERE SMS_ID = '000000000001'"));
        }

        [Fact]
        public void Delete_removes_the_message_and_shows_the_next()
        {
            Open("ZZLiveBlock=DEMO");
            // Deleting the first message shows the one after it.
            Button("DELETE|VIEW||");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Assert.Equal("000000000002", Sql("SELECT group_concat(SMS_ID) FROM ZNSMSTBM"));
        }

        [Fact]
        public void A_user_defined_event_reaches_OnUserDef_and_the_record_stays()
        {
            Open("ZZLiveBlock=DEMO");
            // An unknown event code such as PRINT:A4 leaves the posted title on screen while the
            // stored title stays Welcome.
            Button("PRINT:A4|VIEW||", "Txt_ZNSMSTBM_SMS_TITLE=as posted");
            Assert.Equal("as posted", Field("SMS_TITLE"));
            Assert.Equal("Welcome", Sql("SELECT SMS_TITLE FROM ZNSMSTBM WHERE SMS_ID = '000000000001'"));
        }

        [Fact]
        public void Save_without_UPDATE_right_shows_NotUpdateRight_and_changes_nothing()
        {
            // Without the UPDATE right the save is refused and the page stays in update mode, its
            // button still posting UPDATE|VIEW||.
            Sql("DELETE FROM ZZDOCSRIGHT WHERE RIGHT_CODE = 'UPDATE'");
            Open("ZZLiveBlock=DEMO");
            Button("EDIT|UPDATE||");
            Button("UPDATE|VIEW||", "Txt_ZNSMSTBM_SMS_TITLE=Changed");
            Assert.Equal("NotUpdateRight", Errors());
            Assert.Contains("value=\"UPDATE|VIEW||\"", _html);
            Assert.Equal("Welcome", Sql("SELECT SMS_TITLE FROM ZNSMSTBM WHERE SMS_ID = '000000000001'"));
        }

        private List<string> Rows()
        {
            // Collects, in page order, the text after PICKUP|VIEW|| in each list row's button.
            return Regex.Matches(_html, "value=\"PICKUP\\|VIEW\\|\\|([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void The_list_shows_15_rows_a_page_marks_the_current_one_and_reaches_the_other_pages()
        {
            // Twenty bulk rows plus the two seeded make 22, so page 1 holds 15 and page 2 the
            // other 7, with the first row marked current.
            Sql(string.Concat(Enumerable.Range(1, 20).Select(n => Row(n, "Bulk " + n))));
            Open("ZZLiveBlock=DEMO");
            Assert.Contains("<th>Title</th>", _html);
            Assert.Equal(15, Rows().Count);
            Assert.Contains("<tr class=\"current\"><td><button type=\"submit\" name=\"ZZEvent\" value=\"PICKUP|VIEW||" + Rows()[0] + "\"", _html);
            // Wxf_Page=2 turns the list page but keeps the record shown.
            Click("Wxf_Page", "2");
            Assert.Equal(7, Rows().Count);
            Assert.Equal("Welcome", Field("SMS_TITLE"));
            // The last record, key 100000000020, lies on page 2, so the list shows that page with
            // its seventh row marked current.
            Button("LAST|VIEW||");
            Assert.Equal(7, Rows().Count);
            Assert.Contains("<tr class=\"current\"><td><button type=\"submit\" name=\"ZZEvent\" value=\"PICKUP|VIEW||" + Rows()[6] + "\"", _html);
        }

        [Fact]
        public void Picking_a_row_shows_its_message()
        {
            Open("ZZLiveBlock=DEMO");
            // The second list row is the second seeded message, Meeting.
            Button("PICKUP|VIEW||" + Rows()[1]);
            Assert.Equal("Meeting", Field("SMS_TITLE"));
        }

        [Fact]
        public void Lookup_searches_any_column_or_the_chosen_one_and_filters_the_list()
        {
            Open("ZZLiveBlock=DEMO");
            // By default the quick field is a hidden ZZLOOKUP_ANY_COLUMN, so the text is sought in
            // every column. Monday matches one row, which becomes both the record and the whole
            // list.
            Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", _html);
            Click("ZZLookup", "monday", "ZZEvent=LOOKUP|VIEW||");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Assert.Single(Rows());
            // With no match the record on screen stays and the list empties.
            Click("ZZLookup", "nowhere", "ZZEvent=LOOKUP|VIEW||");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Assert.Empty(Rows());
            // With ZZLOOKUP_ANY_COLUMN set to NO the page offers a select of five options, and
            // Txt_Quick_Field chooses the column searched.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
            Open("ZZLiveBlock=DEMO");
            Assert.Equal(5, Regex.Matches(_html, "<option").Count);
            Click("ZZLookup", "demo", "Txt_Quick_Field=ZNSMSTBM.SMS_INCEPT", "ZZEvent=LOOKUP|VIEW||");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Assert.Single(Rows());
        }

        [Fact]
        public void ACTIVETAB_brings_back_the_record_lookup_column_and_stage_of_the_session()
        {
            Sql("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
            Open("ZZLiveBlock=DEMO");
            // The event carries stage S2 in its third part. The later ACTIVETAB request on the
            // same session restores the record, the lookup text, its column, the stage and the
            // filtered list.
            Click("ZZLookup", "meet", "Txt_Quick_Field=ZNSMSTBM.SMS_TITLE", "ZZEvent=LOOKUP|VIEW|S2|");
            Open("ZZLiveBlock=DEMO", "ZZEventArgs=ACTIVETAB");
            Assert.Equal("Meeting", Field("SMS_TITLE"));
            Assert.Contains("name=\"ZZLookup\" value=\"meet\"", _html);
            Assert.Contains("value=\"ZNSMSTBM.SMS_TITLE\" selected", _html);
            Assert.Equal("S2", Span("USTAGE_CODE"));
            Assert.Single(Rows());
        }

        [Fact]
        public void A_configured_custom_field_appears_of_its_type_with_its_caption_and_place()
        {
            // Two custom fields of types D and L. The assertions show D drawn as a text input and
            // L as a disabled checkbox, each placed by its ORDINAL among the standard fields.
            Sql("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, ORDINAL) VALUES "
                + "('UID02187A', 'DUE', 'D', 'Due date', 105500), ('UID02187A', 'URGENT', 'L', 'Urgent', 101000)");
            Open("ZZLiveBlock=DEMO");
            Assert.Matches("Recipient</label>.*>Due date</label></th><td><input type=\"text\" name=\"Txt_CDF_DUE\"[^>]* title=.*Title</label>", _html);
            Assert.Matches(">Urgent</label></th><td><input type=\"checkbox\" disabled>.*Sender</label>", _html);
        }
    }
}
