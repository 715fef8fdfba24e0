// Stand-in for the school's web API (and for the http Google geocode call). Not part of the app:
// ASP.NET Core from the SDK, answering from data.json and keeping in memory what is posted.
// This file: start/stop, routing by path (any host, so it also works behind an HTTP proxy),
// lenient query parsing, the data store and small helpers. The endpoints are in Api*.cs.
using System.Collections;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace Cydanor.Stubs;

public static partial class CampusServer
{
    static WebApplication app;
    static string address;
    static readonly object Gate = new();

    /// <summary>Where the server writes what it stands in for (the SMS it would send). Console by default.</summary>
    public static Action<string> Log = Console.WriteLine;

    /// <summary>Starts the server on 127.0.0.1 (port 0 = a free port) and returns its base address, e.g. "http://127.0.0.1:5080".
    /// A second call returns the running server's address.</summary>
    public static async Task<string> StartAsync(int port = 0)
    {
        await Starting.WaitAsync();
        try
        {
            if (address != null) return address;
            lock (Gate) if (Db == null) Load();
            var b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            b.Logging.ClearProviders();
            b.Services.AddSingleton<IHostLifetime, NoLifetime>(); // Ctrl+C and SIGTERM stay with the process that hosts it
            b.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            var a = b.Build();
            a.Run(Handle);
            await a.StartAsync();
            app = a;
            return address = a.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
        }
        finally { Starting.Release(); }
    }
    static readonly SemaphoreSlim Starting = new(1, 1);

    sealed class NoLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken cancel) => Task.CompletedTask;
        public Task StopAsync(CancellationToken cancel) => Task.CompletedTask;
    }

    /// <summary>Stops the server started by StartAsync (the data kept so far stays until Reset).</summary>
    public static async Task StopAsync()
    {
        var a = app; app = null; address = null;
        if (a != null) { await a.StopAsync(); await a.DisposeAsync(); }
    }

    /// <summary>Forgets everything posted: reloads data.json.</summary>
    public static void Reset() { lock (Gate) Load(); }

    // ------------------------------------------------------------------ request handling

    sealed class ApiRequest
    {
        public Dictionary<string, string> Query = new(StringComparer.OrdinalIgnoreCase);
        public string Id = "", Base = "";
        public string Text(string k) => Query.TryGetValue(k, out var v) ? v.Trim() : "";
        public int Int(string k) => Num(Text(k));
        public bool Has(string k) => Text(k).Length > 0;
        public bool Is(string k, string v) => Text(k).Equals(v, StringComparison.OrdinalIgnoreCase);
        public string Url(string s) => s != null && s.StartsWith("~/") ? Base + s[1..] : s ?? "";
    }

    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static async Task Handle(HttpContext ctx)
    {
        var path = Regex.Replace(ctx.Request.Path.Value ?? "/", "/{2,}", "/").TrimEnd('/');
        var r = new ApiRequest { Base = "http://" + ctx.Request.Host.Value };
        ParseQuery(ctx.Request.QueryString.Value, r.Query);
        string body = null;
        if (ctx.Request.ContentLength != 0 && !HttpMethods.IsGet(ctx.Request.Method))
            body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
        if (body?.TrimStart().StartsWith('{') == true)
            try
            {   // a JSON body wins over the query: it is not cut short by unencoded '&' or '#'
                foreach (var (k, v) in JsonNode.Parse(body).AsObject())
                    if (v is JsonValue) r.Query[k] = v.ToString();
            }
            catch (JsonException) { }

        var seg = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (seg.Length > 1 && seg[0].Equals("api", StringComparison.OrdinalIgnoreCase))
        {
            var key = seg[1].ToLowerInvariant();
            if (seg.Length > 2)
            {
                if (long.TryParse(seg[2], out _)) { r.Id = seg[2]; key += "/#"; }
                else key += "/" + seg[2].ToLowerInvariant();
            }
            object res;
            lock (Gate)
                try
                {
                    var inst = new[] { "InsID", "InstanceID", "intId" }.Select(r.Text).FirstOrDefault(v => v != "");
                    res = !Routes.TryGetValue(key, out var h) ? Fail("Unknown endpoint: " + path) : inst != null && Num(inst) != InstId ? Fail("Institute not found.") : h(r);
                }
                catch (Exception e) { res = Fail("Server error: " + e.Message, 500); }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(JsonSerializer.Serialize(res, Json));
            return;
        }
        string text, type = "text/html; charset=utf-8";
        byte[] bytes = null;
        lock (Gate) text = Page(path, seg, r, ref bytes, ref type);
        if (text == null && bytes == null) { ctx.Response.StatusCode = 404; text = "Not found: " + path; type = "text/plain"; }
        ctx.Response.ContentType = type;
        if (bytes != null) await ctx.Response.Body.WriteAsync(bytes); else await ctx.Response.WriteAsync(text);
    }

    // Every query key the app sends. A '&'-piece that does not start with one of them followed by '='
    // belongs to the value before it (the app puts some values, such as the JSON payloads, into the
    // query without encoding them).
    static readonly HashSet<string> Keys = new(("AcaId ActivityID Attendance CategoryId ClassID Comments CreatedBy creBy Data Date DeptID Desc Description " +
        "Detail Details DeviceID DeviceType Doc DriverId EDate ENoticeId ExamId FacultyId Feedback FeedbackId FileName ForAll HomeWorkDate Id " +
        "InsID InsName InstanceID intId IsPublished JSONString Key LanguageCode Latitude latlng List Location Longitude MenuID Message mMarks Mobile " +
        "MobilePhone Msg Name NoticeID OTP phone place pMarks PostType PostTypeIds PrevOTP Purpose Resend Results Route RouteId SDate SecId " +
        "SectionId sensor SIMID Slot SlotID SMS Status StudentID Sub SubId Subject SubjectId tc TermId TimetabledetailsId ToDate Type TypeId " +
        "UID UserId Version VirtualClassId VTypeID WorkDate").Split(' '), StringComparer.OrdinalIgnoreCase);

    static void ParseQuery(string raw, Dictionary<string, string> q)
    {
        if (string.IsNullOrEmpty(raw)) return;
        string last = null;
        foreach (var piece in raw.TrimStart('?').Split('&'))
        {
            int eq = piece.IndexOf('=');
            var k = eq > 0 ? Decode(piece[..eq]) : null;
            if (k != null && Keys.Contains(k)) q[last = k] = Decode(piece[(eq + 1)..]);
            else if (last != null) q[last] += "&" + Decode(piece);
            else if (k != null) q[k] = Decode(piece[(eq + 1)..]);
        }
    }

    // '+' is a space and %XX sequences are decoded as UTF-8; anything else (a lone '%') is kept as it is.
    static string Decode(string s)
    {
        s = s.Replace('+', ' ');
        if (!s.Contains('%')) return s;
        var sb = new StringBuilder();
        var bytes = new List<byte>();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; continue; }
            if (bytes.Count > 0) { sb.Append(Encoding.UTF8.GetString(bytes.ToArray())); bytes.Clear(); }
            sb.Append(s[i]);
        }
        return sb.Append(Encoding.UTF8.GetString(bytes.ToArray())).ToString();
    }

    // ------------------------------------------------------------------ envelope

    static object Env(int status, string message, IEnumerable data) => new { status, message, Data = data };
    static object Fail(string message = "No records found.", int status = 404) => Env(status, message, Array.Empty<object>());
    static object Done(string message) => Env(200, message, Array.Empty<object>());
    static object Ok(IEnumerable<object> data, string none = "No records found.", string message = "Success")
    {
        var list = data.ToList();
        return list.Count > 0 ? Env(200, message, list) : Env(404, none, list);
    }

    // ------------------------------------------------------------------ data store (data.json + what is posted)

    static JsonObject Db;
    static DateTime Today => DateTime.Today;
    static string Dir => Path.Combine(AppContext.BaseDirectory, "CampusData");

    static void Load()
    {
        var text = File.ReadAllText(Path.Combine(Dir, "data.json"));
        Db = JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
        foreach (var (_, table) in Db.ToList())
            if (table is JsonArray rows)
                foreach (var o in rows.OfType<JsonObject>())
                {   // relative dates become real ones
                    if (o["d"] != null) o["date"] = Ymd(Today.AddDays(o.Int("d")));
                    if (o["dm"] != null) o["date"] = Ymd(new DateTime(Today.Year, Today.Month, Math.Min(o.Int("dm"), DateTime.DaysInMonth(Today.Year, Today.Month))));
                }
        // attendance letters become one record per student and day (slot 0 = the whole day)
        var att = new JsonArray();
        foreach (var (u, days) in Db["attendance"].AsObject())
        {
            var s = days.ToString();
            for (int i = 0; i < s.Length; i++)
                att.Add(new JsonObject { ["u"] = int.Parse(u), ["date"] = Ymd(Today.AddDays(i - s.Length + 1)), ["slot"] = 0, ["p"] = s[i] == 'P' ? 1 : 0, ["t"] = 0 });
        }
        Db["attendance"] = att;
        // marks: one record per exam, student and subject; data.json marks count as published
        var marks = new JsonArray();
        var subj = Table("subjects").Select(x => x.Int("id")).ToList();
        foreach (var m in Table("marks"))
        {
            var list = m["m"].AsArray();
            for (int i = 0; i < list.Count && i < subj.Count; i++)
                marks.Add(new JsonObject { ["e"] = m.Int("e"), ["u"] = m.Int("u"), ["subj"] = subj[i], ["m"] = list[i].ToString(), ["pub"] = 1 });
        }
        Db["marks"] = marks;
        Uploads.Clear();
    }

    static JsonArray Arr(string name) => Db[name] as JsonArray ?? (JsonArray)(Db[name] = new JsonArray());
    static IEnumerable<JsonObject> Table(string name) => Arr(name).OfType<JsonObject>();
    static JsonObject Add(string name, JsonObject row) { Arr(name).Add(row); return row; }
    static int NextId(string name, int first = 1) => Math.Max(first, Table(name).Select(x => x.Int("id") + 1).DefaultIfEmpty(first).Max());

    static readonly Dictionary<string, byte[]> Uploads = new(StringComparer.OrdinalIgnoreCase);

    // ------------------------------------------------------------------ small helpers

    static int Num(string s) => double.TryParse(s?.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;
    static double Dbl(string s) => double.TryParse((s ?? "").Contains('.') ? s : s?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    static int Int(this JsonNode n, string k) => Num(n?[k]?.ToString());
    static double Real(this JsonNode n, string k) => Dbl(n?[k]?.ToString());
    static string Text(this JsonNode n, string k) => n?[k]?.ToString() ?? "";
    static DateTime RowDate(this JsonNode n) => DateTime.TryParse(n.Text("date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : Today;
    static string Ymd(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    static string Iso(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
    static string Dmy(DateTime d) => d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    static string Fmt(double v) => v.ToString("0.##", CultureInfo.InvariantCulture);
    static string Digits(string s) { var d = new string((s ?? "").Where(char.IsDigit).ToArray()); return d.Length > 10 ? d[^10..] : d; }

    // Dates the app sends: "MM/dd/yyyy", "MM-dd-yyyy", "yyyy-M-d", "yyyy-MM-dd 00:00:00".
    static DateTime? Date(string s)
    {
        var p = Regex.Matches(s ?? "", @"\d+").Select(m => int.Parse(m.Value)).ToList();
        if (p.Count < 3) return null;
        var (y, mo, d) = p[0] > 31 ? (p[0], p[1], p[2]) : (p[2], p[0], p[1]);
        try { return new DateTime(y, mo, d); } catch (ArgumentException) { return null; }
    }

    static JsonObject User(int id) => Table("users").FirstOrDefault(u => u.Int("id") == id);
    static string Name(JsonObject u) => u == null ? "" : (u.Text("fn") + " " + u.Text("ln")).Trim();
    static IEnumerable<JsonObject> Students(int sec = 0) => Table("users").Where(u => u.Text("role") == "Student" && (sec == 0 || u.Int("sec") == sec));
    static IEnumerable<JsonObject> Teachers => Table("users").Where(u => u.Text("role") == "Teacher");
    static IEnumerable<JsonObject> Sections(JsonObject cls) => cls["sections"].AsArray().OfType<JsonObject>();
    static (JsonObject cls, JsonObject sec) Sec(int id)
    {
        foreach (var c in Table("classes")) foreach (var s in Sections(c)) if (s.Int("id") == id) return (c, s);
        return (null, null);
    }
    static string SecName(int id) { var (c, s) = Sec(id); return c == null ? "" : c.Text("name") + " " + s.Text("name"); }
    static JsonObject Subj(int id) => Table("subjects").FirstOrDefault(s => s.Int("id") == id % 10);
    // A subject as taught in one section: id = section * 10 + subject (1011 = section 101, subject 1)
    static int SecSubj(int sec, int subj) => sec * 10 + subj;
}
