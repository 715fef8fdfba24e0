// Stand-in for the school's web API: what it serves outside /api/ — the files behind the links in its
// answers (/files/), documents made from the data (/doc/), the web pages the app opens (/web/, /pay/)
// and the http Google geocode call (/maps/api/geocode/json), which gets an address made from the coordinates.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Cydanor.Stubs;

public static partial class CampusServer
{
    static string Page(string path, string[] seg, ApiRequest r, ref byte[] bytes, ref string type)
    {
        var first = seg.FirstOrDefault()?.ToLowerInvariant();
        var name = seg.Length > 1 ? Path.GetFileName(seg[1]) : "";
        if (path.Equals("/maps/api/geocode/json", StringComparison.OrdinalIgnoreCase)) { type = "application/json"; return Geocode(r.Text("latlng")); }
        if (first == "files" && seg.Length == 2)
        {
            var file = Path.Combine(Dir, "files", name);
            bytes = Uploads.TryGetValue(name, out var b) ? b : File.Exists(file) ? File.ReadAllBytes(file) : null;
            type = Ext(name) switch
            {
                "png" => "image/png", "jpg" or "jpeg" => "image/jpeg", "pdf" => "application/pdf", "mp3" => "audio/mpeg", "mp4" => "video/mp4",
                "txt" => "text/plain", _ => "application/octet-stream",
            };
            return null;
        }
        if (first == "doc" && seg.Length == 2) { type = "text/plain; charset=utf-8"; return Document(Path.GetFileNameWithoutExtension(name).Split('-')); }
        if (first == "pay" && seg.Length >= 2) return Pay(User(Num(seg[1])), seg.Length > 2 && seg[2] == "confirm");
        if (first == "web" && seg.Length == 2) return Html(WebTitle(name.Split('-')), Db["institute"].Text("InstanceName"));
        return null;
    }

    static string Html(string title, string body) =>
        $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1><p>{body}</p></body></html>";

    static string WebTitle(string[] p)
    {
        int a = p.Length > 1 ? Num(p[1]) : 0, b = p.Length > 2 ? Num(p[2]) : 0;
        return p[0] switch
        {
            "menu" => $"{Db["menus"].Text(a.ToString())} - {Name(User(b))}",
            "portal" => $"Web portal - {Name(User(a))}",
            "profile" => $"Edit profile - {Name(User(a))}",
            "birthday" => $"Happy birthday, {User(a).Text("fn")}!",
            "class" => "Virtual class: " + Table("virtualClasses").FirstOrDefault(v => v.Int("id") == a).Text("title"),
            "chat" => "Chat: " + Table("webinars").FirstOrDefault(v => v.Int("id") == a).Text("title"),
            _ => Table("links").FirstOrDefault(l => l.Text("page") == string.Join("-", p))?.Text("name") ?? string.Join(" ", p),
        };
    }

    // reportcard-{user}-{exam}.txt and advice-{user}-{term}.txt
    static string Document(string[] p)
    {
        var u = p.Length == 3 ? User(Num(p[1])) : null;
        if (u == null) return null;
        var sb = new StringBuilder($"{Db["institute"].Text("InstanceName")}\n{Name(u)}, {SecName(u.Int("sec"))} ({u.Text("roll")})\n\n");
        if (p[0] == "reportcard" && Exam(Num(p[2])) is { } e)
        {
            sb.AppendLine($"{e.Text("name")} report card\n");
            foreach (var m in MarksOf(e.Int("id"), u.Int("id"), true))
            {
                int max = MaxMarks(e.Int("id"), SecSubj(u.Int("sec"), m.Int("subj")));
                sb.AppendLine($"{Subj(m.Int("subj")).Text("name"),-14}{m.Text("m"),5} / {max,-5}{(double.TryParse(m.Text("m"), out var v) ? Grade(v * 100 / max).Item1 : "-")}");
            }
            return sb.ToString();
        }
        if (p[0] == "advice" && TermName(Num(p[2])) is { Length: > 0 } term)
        {
            sb.AppendLine($"{term} payment advice\n");
            foreach (var f in FeesOf(u.Int("id"), Num(p[2])))
                sb.AppendLine($"{FeeTypeName(f.Type),-16}{f.Total,8}{f.Paid,8} paid{f.Due,8} due by {Dmy(f.DueDate)}");
            return sb.AppendLine($"\nAmount due: {FeesOf(u.Int("id"), Num(p[2])).Sum(f => f.Due)}").ToString();
        }
        return null;
    }

    // The payment gateway page: lists what is due; "confirm" records a payment of everything due.
    static string Pay(JsonObject u, bool confirm)
    {
        if (u == null) return null;
        var due = FeesOf(u.Int("id")).Where(f => f.Due > 0).ToList();
        if (confirm)
        {
            foreach (var f in due) Add("payments", new JsonObject { ["u"] = u.Int("id"), ["term"] = f.Term, ["type"] = f.Type, ["amount"] = f.Due, ["date"] = Iso(DateTime.Now) });
            return Html("Payment successful", $"Received {due.Sum(f => f.Due)} for {WebUtility.HtmlEncode(Name(u))}. Thank you.");
        }
        var rows = string.Join("", due.Select(f => $"<li>{FeeTypeName(f.Type)} ({TermName(f.Term)}): {f.Due}, due {Dmy(f.DueDate)}</li>"));
        return Html("Fee payment", $"{WebUtility.HtmlEncode(Name(u))}</p><ul>{rows}</ul><p>Total due: {due.Sum(f => f.Due)}. <a href=\"/pay/{u.Int("id")}/confirm\">Pay now</a>");
    }

    // An address made from the coordinates: the nearest known place (school or bus stop) and the position.
    static string Address(double lat, double lng)
    {
        var places = Table("routes").SelectMany(Stops).Select(s => (name: s.Text("name"), lat: s.Real("lat"), lng: s.Real("lng")))
            .Append((name: Db["institute"].Text("InstanceName"), lat: Db["institute"].Real("lat"), lng: Db["institute"].Real("lng")));
        var near = places.MinBy(p => Math.Pow(p.lat - lat, 2) + Math.Pow(p.lng - lng, 2));
        var km = Math.Sqrt(Math.Pow(near.lat - lat, 2) + Math.Pow((near.lng - lng) * Math.Cos(lat * Math.PI / 180), 2)) * 111.2;
        var pos = string.Format(CultureInfo.InvariantCulture, "{0:0.0000}, {1:0.0000}", lat, lng);
        return km < 2 ? $"Near {near.name}, {Db["institute"].Text("Location")} ({pos})" : pos;
    }

    /// <summary>
    /// Google's Geocoding API answers REQUEST_DENIED when no valid key is sent, but this stub reads
    /// only latlng and ignores a key or any other parameter. A latlng that is not two
    /// invariant-culture numbers separated by a single comma gives INVALID_REQUEST with no results.
    /// </summary>
    static string Geocode(string latlng)
    {
        var p = latlng.Split(',');
        if (p.Length != 2 || !double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat) || !double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
            return JsonSerializer.Serialize(new { results = Array.Empty<object>(), status = "INVALID_REQUEST" });
        var address = Address(lat, lng);
        // Google splits an address into typed components such as street number, route, locality
        // and country, and adds a place_id and a location_type that depends on precision. Here
        // there is always exactly one result, its single street_address component repeats the
        // whole address from Address, and location_type is fixed to APPROXIMATE.
        return JsonSerializer.Serialize(new { results = new[] { new { formatted_address = address,
            address_components = new[] { new { long_name = address, short_name = address, types = new[] { "street_address" } } },
            geometry = new { location = new { lat, lng }, location_type = "APPROXIMATE" } } }, status = "OK" }, Json);
    }
}
