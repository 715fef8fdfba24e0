// Stand-in for the school's web API: gallery, feedback, events, fees, timetable, daily activity,
// bus tracking and the menu-linked pages and documents.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Cydanor.Stubs;

public static partial class CampusServer
{
    // ------------------------------------------------------------------ gallery

    static IEnumerable<JsonArray> Photos(JsonObject album) => album["photos"].AsArray().OfType<JsonArray>();

    static object Albums(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Table("albums").Select((a, i) => new { ID = a.Int("id"), InstanceId = InstId, Name = a.Text("name"), DisplayOrder = i + 1,
        ImagePath = r.Url(Photos(a).FirstOrDefault()?[1]?.ToString()), Description = $"{Photos(a).Count()} photos", Type = "Photo", YouTubeCode = "", VideoPath = "",
        Subject = a.Text("name"), ShareFlag = 1 }), "No albums found.");

    static object Gallery(ApiRequest r)
    {
        var album = Table("albums").FirstOrDefault(a => a.Int("id") == r.Int("ID"));
        if (album == null) return Fail("No record found.");
        return Ok(Photos(album).Select((p, i) => new { ID = album.Int("id") * 100 + i + 1, InstanceId = InstId, Name = p[0].ToString(), DisplayOrder = i + 1,
            ImagePath = r.Url(p[1].ToString()), Description = album.Text("name"), Type = "Photo", YouTubeCode = "", VideoPath = "", ShareFlag = 1 }), "No record found.");
    }

    static object Videos(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Table("videos").Select((v, i) => new { ID = v.Int("id"), InstanceId = InstId, Name = v.Text("name"), DisplayOrder = i + 1,
        ImagePath = r.Url("~/files/logo.png"), Description = v.Text("name"), Type = "Video", YouTubeCode = "", VideoPath = r.Url(v.Text("file")), Subject = v.Text("name") }), "No videos found.");

    // ------------------------------------------------------------------ feedback

    static object FeedbackCategories(ApiRequest r) => Num(r.Id) != InstId ? Fail("Institute not found.")
        : Ok(Table("feedbackCategories").Select(c => new { CategoryId = c.Int("id"), CategoryName = c.Text("name"), InstanceId = InstId }));

    static object FeedbackItem(JsonObject f) => new { UserID = f.Int("u"), FeedbackId = f.Int("id"), CategoryId = f.Int("cat"),
        CategoryName = Table("feedbackCategories").FirstOrDefault(c => c.Int("id") == f.Int("cat")).Text("name"), Subject = f.Text("subject"), Feedback = f.Text("text"), CreatedDate = Iso(f.RowDate()) };

    static object FeedbackList(ApiRequest r) => Ok(Table("feedback").Where(f => f.Int("u") == r.Int("UserId")).OrderByDescending(f => f.RowDate()).Select(FeedbackItem), "No feedback found.");

    static object PostFeedback(ApiRequest r)
    {
        if (User(r.Int("UserId")) == null) return Fail("User not found.");
        if (!Table("feedbackCategories").Any(c => c.Int("id") == r.Int("CategoryId")) || r.Text("Subject") == "" || r.Text("Feedback") == "")
            return Fail("Please enter the category, subject and feedback.");
        var f = Add("feedback", new JsonObject { ["id"] = NextId("feedback"), ["u"] = r.Int("UserId"), ["cat"] = r.Int("CategoryId"), ["subject"] = r.Text("Subject"),
            ["text"] = r.Text("Feedback"), ["date"] = Iso(DateTime.Now) });
        return Env(200, "Feedback posted successfully", new[] { FeedbackItem(f) });
    }

    // The thread: the feedback itself, then the replies; the feedback owner's messages are "own".
    static object Thread(ApiRequest r)
    {
        var f = Table("feedback").FirstOrDefault(x => x.Int("id") == r.Int("Id"));
        if (f == null) return Fail("Feedback not found.");
        var posts = new[] { f }.Concat(Table("replies").Where(x => x.Int("fb") == f.Int("id")).OrderBy(x => x.RowDate())).ToList();
        return Ok(posts.Select((p, i) => new { ReplyID = i + 1, FeedbackId = f.Int("id"), OwnReply = p.Int("u") == f.Int("u") ? p.Text("text") : "",
            OthersReply = p.Int("u") == f.Int("u") ? "" : p.Text("text"), SenderName = Name(User(p.Int("u"))), Date = Iso(p.RowDate()) }));
    }

    static object PostReply(ApiRequest r)
    {
        if (!Table("feedback").Any(f => f.Int("id") == r.Int("FeedbackId"))) return Fail("Feedback not found.");
        if (User(r.Int("UserId")) == null) return Fail("User not found.");
        Add("replies", new JsonObject { ["fb"] = r.Int("FeedbackId"), ["u"] = r.Int("UserId"), ["text"] = r.Text("Message"), ["date"] = Iso(DateTime.Now) });
        return Done("Reply posted.");
    }

    static object Events(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Table("events").OrderBy(e => e.RowDate()).Select(e => new { InstanceId = InstId, EventId = e.Int("id"), Title = e.Text("title"),
        Description = e.Text("text"), Date = Iso(e.RowDate()), Subject = e.Text("title") }), "No events found.");

    // ------------------------------------------------------------------ fees (totals, paid and due are computed from fees and payments)

    record struct Fee(int Term, int Type, int Total, int Paid, DateTime DueDate)
    {
        public int Due => Total - Paid;
    }

    static IEnumerable<Fee> FeesOf(int user, int term = 0, int type = 0) => Table("fees")
        .Where(f => (term == 0 || f.Int("term") == term) && (type == 0 || f.Int("type") == type))
        .Select(f =>
        {
            int paid = Table("payments").Where(p => p.Int("u") == user && p.Int("term") == f.Int("term") && p.Int("type") == f.Int("type")).Sum(p => p.Int("amount"));
            return new Fee(f.Int("term"), f.Int("type"), f.Int("amount"), Math.Min(paid, f.Int("amount")), f.RowDate());
        });

    static string TermName(int id) => Table("feeTerms").FirstOrDefault(t => t.Int("id") == id).Text("name");
    static string FeeTypeName(int id) => Table("feeTypes").FirstOrDefault(t => t.Int("id") == id).Text("name");
    static string Color(Fee f) => f.Due == 0 ? "#008000" : f.DueDate < Today ? "#FF0000" : "#FFA500";

    static object FeeTermsForUser(ApiRequest r) => User(r.Int("UserId")) == null ? Fail("User not found.") : Ok(Table("feeTerms").Select(t => new { FeeTerm = t.Text("name"),
        FeeTermId = t.Int("id"), Selected = 0, FeeType = Table("feeTypes").Select(x => new { FeeTypeId = x.Int("id"), FeeTypeName = x.Text("name"), Selected = 0 }) }));

    static object FeeCalendar(ApiRequest r) => Ok(FeesOf(r.Int("UserId"), r.Int("TermId"), r.Int("TypeId")).OrderBy(f => f.DueDate).Select(f => new { UserId = r.Int("UserId"),
        FeeType = FeeTypeName(f.Type), FeeTerm = TermName(f.Term), FeeAmount = f.Total.ToString(), Paid = f.Paid.ToString(), Due = f.Due.ToString(),
        DueDate = Dmy(f.DueDate), Color = Color(f) }), "No fee details found.");

    static object FeePayment(ApiRequest r) => User(r.Int("UID")) == null ? Fail("User not found.")
        : Env(200, "Success", new[] { new { InstanceId = InstId.ToString(), UserId = r.Text("UID"), PaymentURL = r.Url($"~/pay/{r.Int("UID")}") } });

    static object AcademicYears(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : User(r.Int("UID")) == null ? Fail("User not found.")
        : Ok(Table("academicYears").Select(y => new { Years = y.Text("name"), AcademicYearId = y.Int("id"), UserId = r.Int("UID"), InstanceId = InstId,
        Term = Table("feeTerms").Select(t => new { TermName = t.Text("name"), FeeTermId = t.Int("id"), Type = Table("feeTypes").Select(x => new { FeeTypeId = x.Int("id"), FeeTypeName = x.Text("name") }) }) }));

    static object FeeClasses(ApiRequest r) => Ok(ClassTree(r, null));

    // Totals over a group of students, as the strings the fee reports show.
    static (string Total, string Paid, string Due) Sum(IEnumerable<JsonObject> students, ApiRequest r)
    {
        var fees = students.SelectMany(u => FeesOf(u.Int("id"), r.Int("TermId"), r.Int("TypeId"))).ToList();
        return (fees.Sum(f => f.Total).ToString(), fees.Sum(f => f.Paid).ToString(), fees.Sum(f => f.Due).ToString());
    }
    static object Sums<TRow>(string name, List<TRow> rows, IEnumerable<JsonObject> students, ApiRequest r)
    {
        var (t, p, d) = Sum(students, r);
        var o = new JsonObject { [name] = System.Text.Json.JsonSerializer.SerializeToNode(rows, Json), ["SumTotal"] = t, ["SumPaid"] = p, ["SumDue"] = d };
        return rows.Count == 0 ? Fail() : Env(200, "Success", new[] { o });
    }

    static IEnumerable<JsonObject> FeeStudentsOf(int cls, int sec) => Students().Where(u => (sec == 0 || u.Int("sec") == sec) && (cls == 0 || Sec(u.Int("sec")).cls.Int("id") == cls));

    static object FeeByClass(ApiRequest r)
    {
        var classes = Table("classes").Where(c => r.Int("ClassId") == 0 || c.Int("id") == r.Int("ClassId")).ToList();
        var rows = classes.Select(c => { var (t, p, d) = Sum(FeeStudentsOf(c.Int("id"), r.Int("SecId")), r);
            return new { InstanceClassificationId = c.Int("id"), ClassificationName = c.Text("name"), Total = t, Paid = p, Due = d }; }).ToList();
        return Sums("ClassFee", rows, classes.SelectMany(c => FeeStudentsOf(c.Int("id"), r.Int("SecId"))), r);
    }

    static object FeeBySection(ApiRequest r)
    {
        var c = Table("classes").FirstOrDefault(x => x.Int("id") == r.Int("ClassId"));
        if (c == null) return Fail("Class not found.");
        var secs = Sections(c).Where(s => r.Int("SecId") == 0 || s.Int("id") == r.Int("SecId")).ToList();
        var rows = secs.Select(s => { var (t, p, d) = Sum(Students(s.Int("id")), r);
            return new { InstanceSubClassificationId = s.Text("id"), ClassificationName = c.Text("name"), SubClassificationName = s.Text("name"), Total = t, Paid = p, Due = d }; }).ToList();
        return Sums("SectionFee", rows, secs.SelectMany(s => Students(s.Int("id"))), r);
    }

    static object FeeStudents(ApiRequest r)
    {
        var kids = FeeStudentsOf(r.Int("secId") == 0 ? r.Int("classId") : 0, r.Int("secId")).OrderBy(Name).ToList();
        var rows = kids.Select(u => { var (t, p, d) = Sum([u], r);
            return new { UserId = u.Int("id"), FirstName = Name(u), RollNo = u.Text("roll"), Total = t, Paid = p, Due = d, MobilePhone = u.Text("mobile"), ClassificationName = SecName(u.Int("sec")) }; }).ToList();
        return Sums("StudentFee", rows, kids, r);
    }

    static object FeeOfStudent(ApiRequest r)
    {
        var u = User(r.Int("uId"));
        if (u == null) return Fail("Student not found.");
        var rows = FeesOf(u.Int("id"), r.Int("TermId"), r.Int("TypeId")).OrderBy(f => f.DueDate).Select(f => new { FeeType = $"{FeeTypeName(f.Type)} ({TermName(f.Term)})",
            FirstName = Name(u), Total = f.Total, Paid = f.Paid, Due = f.Due, DueDate = Dmy(f.DueDate), Display = f.Due == 0 ? 1 : 0, DueDateTextColor = Color(f) }).ToList();
        return Sums("StudentFee", rows, [u], r);
    }

    // ------------------------------------------------------------------ timetable (built from sections, subjects and periods)

    static readonly string[] Days = ["Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"];

    static IEnumerable<(int day, int sec, string period, string time, JsonObject subj)> Timetable()
    {
        var subjects = Table("subjects").ToList();
        var periods = Arr("periods").OfType<JsonArray>().ToList();
        foreach (var s in Table("classes").SelectMany(Sections))
            for (int day = 1; day <= 7; day++)
                for (int p = 0; p < periods.Count; p++)
                    yield return (day, s.Int("id"), periods[p][0].ToString(), periods[p][1].ToString(), subjects[(p + day + s.Int("id")) % subjects.Count]);
    }

    static object Week(Func<(int day, int sec, string period, string time, JsonObject subj), bool> match, bool withDay)
    {
        var all = Timetable().Where(match).ToList();
        if (all.Count == 0) return Fail("No time table available");
        return Env(200, "Success", Enumerable.Range(1, 7).Select(d => new { dayid = d, Day = Days[d - 1], Periods = all.Where(x => x.day == d).Select(x => withDay
            ? (object)new { dayid = d, Day = Days[d - 1], PeriodName = x.period, Time = x.time, SubjectCode = x.subj.Text("code"), ClassificationName = SecName(x.sec), MentorName = Name(User(x.subj.Int("teacher"))) }
            : new { PeriodName = x.period, Time = x.time, SubjectCode = x.subj.Text("code"), ClassificationName = SecName(x.sec), MentorName = Name(User(x.subj.Int("teacher"))) }) }).ToList());
    }

    static object Mentors(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Teachers.Select(u => new { UserId = u.Int("id"), MentorName = Name(u) }), "No staff found.");
    static object TeacherWeek(ApiRequest r) => Week(x => x.subj.Int("teacher") == r.Int("FacultyId"), false);
    static object StudentWeek(ApiRequest r) => Week(x => x.sec == User(r.Int("UserId")).Int("sec"), false);
    static object SectionWeek(ApiRequest r) => Week(x => x.sec == r.Int("SecId"), true);

    // ------------------------------------------------------------------ daily activity (class-wide entries and per-student entries with "u")

    static IEnumerable<JsonObject> Work(int sec, int subj, int act, DateTime day) => Table("work").Where(w => w.Int("sec") == sec && w.RowDate() == day
        && (subj == 0 || w.Int("subj") == subj % 10) && (act == 0 || w.Int("act") == act));
    static string ActivityName(int id) => Table("activities").FirstOrDefault(a => a.Int("id") == id).Text("name");

    static object StudentWork(ApiRequest r)
    {
        var u = User(r.Int("UserID"));
        var day = Date(r.Text("WorkDate")) ?? Today;
        if (u?.Text("role") != "Student") return Fail("No Daily Activity found.");
        return Ok(Work(u.Int("sec"), 0, 0, day).Where(w => w["u"] == null || w.Int("u") == u.Int("id"))
            .Select(w => new { InstanceId = InstId, UserID = u.Int("id"), WorkDate = Iso(w.RowDate()), Subject = Subj(w.Int("subj")).Text("name"), Activity = ActivityName(w.Int("act")),
                Details = w.Text("text"), Comments = w.Text("comments") }), "No Daily Activity found.");
    }

    static object WorkTree(ApiRequest r)
    {
        var day = Date(r.Text("WorkDate")) ?? Today;
        return Ok(Table("classes").Select(c => new { ClassificationName = c.Text("name"), InstanceClassificationId = c.Int("id"), InstanceId = InstId, UserId = 0,
            Section = Sections(c).Select(s => new { SubClassficationName = s.Text("name"), InstanceSubClassificationId = s.Int("id"),
                Subject = Table("subjects").Select(x => new { SubjectId = SecSubj(s.Int("id"), x.Int("id")), SubjectName = x.Text("name"), Date = Dmy(day),
                    Description = Work(s.Int("id"), x.Int("id"), 0, day).FirstOrDefault(w => w["u"] == null).Text("text"),
                    Activity = Table("activities").Select(a => new { ActivityId = a.Int("id"), ActivityName = a.Text("name"),
                        Description = Work(s.Int("id"), x.Int("id"), a.Int("id"), day).FirstOrDefault(w => w["u"] == null)?.Text("text") ?? a.Text("desc") }) }) }) }));
    }

    static object WorkStudents(ApiRequest r)
    {
        var day = Date(r.Text("WorkDate")) ?? Today;
        var entries = Work(r.Int("SectionId"), r.Int("SubjectId"), r.Int("ActivityID"), day).ToList();
        return Ok(Students(r.Int("SectionId")).OrderBy(Name).Select((u, i) =>
        {
            var own = entries.FirstOrDefault(w => w["u"] != null && w.Int("u") == u.Int("id"));
            return new { UserId = u.Int("id"), Name = Name(u), Number = i + 1, ActivityID = r.Int("ActivityID"),
                Details = own?.Text("text") ?? entries.FirstOrDefault(w => w["u"] == null).Text("text"), Comments = own.Text("comments"), WorkDate = Iso(day) };
        }), "No students found in this section.");
    }

    static object PostWork(ApiRequest r, bool student)
    {
        int sec = r.Int("SectionId"), subj = r.Int("SubjectId") % 10, act = r.Int("ActivityID"), u = student ? r.Int("StudentID") : 0;
        var day = Date(r.Text("WorkDate")) ?? Today;
        if (Sec(sec).cls == null || Subj(subj) == null || ActivityName(act) == "") return Fail("Please select the section, subject and activity.");
        if (student && User(u)?.Int("sec") != sec) return Fail("Student not found in this section.");
        if (!student && r.Text("Details") == "") return Fail("Please enter the details.");
        var w = Work(sec, subj, act, day).FirstOrDefault(x => student ? x.Int("u") == u : x["u"] == null)
             ?? Add("work", new JsonObject { ["sec"] = sec, ["subj"] = subj, ["act"] = act, ["date"] = Ymd(day) });
        if (student) { w["u"] = u; w["comments"] = r.Text("Comments"); }
        w["text"] = r.Text("Details"); w["by"] = student ? r.Int("CreatedBy") : r.Int("UserId");
        return Done(student ? "Daily activity saved for " + Name(User(u)) + "." : "Daily activity created successfully");
    }

    // ------------------------------------------------------------------ bus tracking (trips are kept as the driver posts them)

    static JsonObject Route(int id) => Table("routes").FirstOrDefault(x => x.Int("id") == id);
    static IEnumerable<JsonObject> Stops(JsonObject route) => route["stops"].AsArray().OfType<JsonObject>();
    static JsonObject Running(Func<JsonObject, bool> match) => Table("trips").LastOrDefault(t => t.Int("on") == 1 && match(t));
    static string Coord(double v) => v.ToString("0.######", CultureInfo.InvariantCulture);
    static string TripName(int type) => type == 2 ? "Drop" : "PickUp";

    static object DriverTrip(ApiRequest r)
    {
        var d = User(r.Int("DriverId"));
        if (d?.Text("role") != "Driver") return Fail("Driver not found.");
        var trip = Running(t => t.Int("driver") == d.Int("id"));
        var route = Route(trip?.Int("route") ?? 0) ?? Table("routes").FirstOrDefault(x => x.Int("driver") == d.Int("id"));
        int bus = trip?.Int("bus") ?? route.Int("bus");
        return Env(200, "Success", new[] { new { InstanceId = InstId, DriverId = d.Int("id"), DriverName = Name(d), ShowStartTrip = trip == null ? 1 : 0, ShowEndTrip = trip == null ? 0 : 1,
            RouteDetailsForDriver = Table("routes").Select(x => new { RouteID = x.Int("id"), RouteName = x.Text("name"), Selected = x == route ? 1 : 0 }),
            BusDetailsForDriver = Table("buses").Select(b => new { BusId = b.Int("id"), BusNumber = b.Text("number"), Selected = b.Int("id") == bus ? 1 : 0 }) } });
    }

    // TripStatus 1: start the trip (or, while it runs, report the position); 2: end it. An empty Message means accepted.
    static object PostTrip(ApiRequest r)
    {
        int driver = r.Int("DriverId"), routeId = r.Int("RouteId"), type = r.Int("TripType"), status = r.Int("TripStatus");
        double lat = Dbl(r.Text("Latitude")), lng = Dbl(r.Text("Longitude"));
        var trip = Running(t => t.Int("driver") == driver);
        var other = Running(t => t.Int("route") == routeId && t.Int("driver") != driver);
        string message = User(driver)?.Text("role") != "Driver" ? "Driver not found." : Route(routeId) == null ? "Please select route."
            : !Table("buses").Any(b => b.Int("id") == r.Int("BusId")) ? "Please select Bus Name."
            : status == 1 && other != null ? $"{Route(routeId).Text("name")} is already on a trip with {Name(User(other.Int("driver")))}."
            : status == 2 && trip == null ? "No trip is running." : status is not (1 or 2) ? "Unknown trip status." : "";
        if (message == "")
        {
            trip ??= Add("trips", new JsonObject { ["driver"] = driver, ["on"] = 1, ["started"] = Iso(DateTime.Now) });
            trip["route"] = routeId; trip["type"] = type; trip["bus"] = r.Int("BusId"); trip["lat"] = lat; trip["lng"] = lng; trip["time"] = Iso(DateTime.Now);
            if (status == 2) trip["on"] = 0;
        }
        return Env(200, "Success", new[] { new { Message = message, RouteID = routeId, TripType = type.ToString(), DriverId = driver, BusId = r.Int("BusId"),
            Description = message != "" ? message : status == 2 ? "Trip ended." : "Trip is running." } });
    }

    static string TripStatus(JsonObject trip, int type) => trip == null ? $"The {TripName(type)} trip has not started yet."
        : trip.Int("type") == type ? "On Trip" : $"The bus is on its {TripName(trip.Int("type"))} trip.";

    static object ParentBus(ApiRequest r)
    {
        var u = User(r.Int("UserId"));
        var route = Table("routes").FirstOrDefault(x => Stops(x).Any(s => s.Int("id") == u.Int("stop")));
        if (route == null) return Fail("No bus route is assigned to this student.");
        var stop = Stops(route).First(s => s.Int("id") == u.Int("stop"));
        var trip = Running(t => t.Int("route") == route.Int("id"));
        var driver = User(trip?.Int("driver") ?? route.Int("driver"));
        var bus = Table("buses").FirstOrDefault(b => b.Int("id") == (trip?.Int("bus") ?? route.Int("bus")));
        var (blat, blng) = trip == null ? (Stops(route).First().Real("lat"), Stops(route).First().Real("lng")) : (trip.Real("lat"), trip.Real("lng"));
        return Env(200, "Success", new[] { new { UserId = u.Int("id"), Name = Name(u), RouteID = route.Int("id"), RouteName = route.Text("name"), RouteType = TripName(r.Int("Type")),
            StopID = stop.Int("id"), StopName = stop.Text("name"), GPSCoordinates = Coord(stop.Real("lat")) + "," + Coord(stop.Real("lng")), Latitude = stop.Real("lat"), Longitude = stop.Real("lng"),
            DriverId = driver.Int("id"), DriverName = Name(driver), BusId = bus.Int("id"), BusNumber = bus.Text("number"), BusTypeName = "Bus",
            BusGPSCoordinates = Coord(blat) + "," + Coord(blng), BusLatitude = Coord(blat), BusLongitude = Coord(blng), MobilePhone = driver.Text("mobile"),
            TripStatus = TripStatus(trip, r.Int("Type")) } });
    }

    static object Fleet(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Table("routes").Select(x =>
    {
        var trip = Running(t => t.Int("route") == x.Int("id"));
        bool on = trip?.Int("type") == r.Int("Type");
        return new { RouteID = x.Int("id"), RouteName = x.Text("name"), BusNumber = Table("buses").FirstOrDefault(b => b.Int("id") == (trip?.Int("bus") ?? x.Int("bus"))).Text("number"),
            MobilePhone = User(trip?.Int("driver") ?? x.Int("driver")).Text("mobile"), TripStatus = on ? "On Trip" : TripStatus(trip, r.Int("Type")), TripColour = on ? 1 : 0, TripType = TripName(r.Int("Type")) };
    }), "No routes found.");

    static object RouteDetail(ApiRequest r)
    {
        var route = Route(r.Int("RouteId"));
        if (route == null) return Fail("Route not found.");
        var trip = Running(t => t.Int("route") == route.Int("id"));
        var driver = User(trip?.Int("driver") ?? route.Int("driver"));
        var bus = Table("buses").FirstOrDefault(b => b.Int("id") == (trip?.Int("bus") ?? route.Int("bus")));
        var i = Db["institute"];
        string blat = trip == null ? "" : Coord(trip.Real("lat")), blng = trip == null ? "" : Coord(trip.Real("lng"));
        return Env(200, "Success", new[] { new { InstanceId = InstId, RouteID = route.Int("id"), RouteName = route.Text("name"), StartPoint = Stops(route).First().Text("name"),
            EndPoint = i.Text("InstanceName"), DriverId = driver.Int("id"), DriverName = Name(driver), BusId = bus.Int("id"), BusNumber = bus.Text("number"), BusTypeName = "Bus",
            BusGPSCoordinates = trip == null ? "" : blat + "," + blng, BusLatitude = blat, BusLongitude = blng, MobilePhone = driver.Text("mobile"),
            TripStatus = trip?.Int("type") == r.Int("Type") ? "On Trip" : TripStatus(trip, r.Int("Type")), TripColour = trip?.Int("type") == r.Int("Type") ? 1 : 0, Subject = "",
            SchoolGPSCoordinates = Coord(i.Real("lat")) + "," + Coord(i.Real("lng")), SchoolLatitude = Coord(i.Real("lat")), SchoolLongitude = Coord(i.Real("lng")),
            RouteStops = Stops(route).Select((s, n) => new { StopID = s.Int("id"), StopName = s.Text("name"), StopOrder = n + 1,
                GPSCoordinates = Coord(s.Real("lat")) + "," + Coord(s.Real("lng")), Latitude = Coord(s.Real("lat")), Longitude = Coord(s.Real("lng")) }) } });
    }

    // ------------------------------------------------------------------ menu-linked pages and documents

    static object WebModule(ApiRequest r)
    {
        var u = User(r.Int("UserID"));
        int menu = r.Int("MenuID");
        if (u == null || !(Db["roles"][u.Text("role")] as JsonArray ?? []).Any(m => Num(m.ToString()) == menu)) return Fail("This module is not available.");
        var url = r.Url($"~/web/menu-{menu}-{u.Int("id")}");
        return Env(200, "Success", new[] { new { InstanceId = InstId, InstanceName = Db["institute"].Text("InstanceName"), UserId = u.Int("id"), InstanceMobileMenuId = menu,
            MenuTypeID = menu, MenuName = Db["menus"].Text(menu.ToString()), MenuURL = url, BaseURL = r.Base, RedirectURL = url, RedirectURLWithHash = url } });
    }

    static object WebPortal(ApiRequest r)
    {
        var u = User(r.Int("id"));
        if (u == null) return Fail("User not found.");
        var (c, s) = Sec(u.Int("sec"));
        return Env(200, "Success", new[] { new { UserId = u.Int("id"), InstanceId = InstId, Name = Name(u), InstituteName = Db["institute"].Text("InstanceName"), RoleName = u.Text("role"),
            Class = c.Text("name"), Section = s.Text("name"), DOB = u.Text("dob"), MobilePhone = u.Text("mobile"), Email = "", RoleNumber = u.Text("roll"), baseURL = r.Url($"~/web/portal-{u.Int("id")}") } });
    }

    static object Comments(ApiRequest r) => Ok(Table("comments").Where(c => c.Int("u") == r.Int("UserId")).OrderByDescending(c => c.RowDate()).Select(c => new { Comments = c.Text("text"),
        Date = Dmy(c.RowDate()), CommentsBy = Name(User(c.Int("by"))), FirstName = User(c.Int("u")).Text("fn") }), "No comments found.");

    // Notes and question banks: for every student (or, with "sec", one section).
    static object Docs(ApiRequest r, string kind)
    {
        var u = User(r.Int("UserId"));
        return Ok(Table("docs").Where(d => d.Text("kind") == kind && (d["sec"] == null || d.Int("sec") == u.Int("sec"))).Select((d, i) => new { NotesId = i + 1, NotesName = d.Text("title"),
            NotesDocument = r.Url(d.Text("file")), QuestionBankTitle = d.Text("title"), QuestionBankDocument = r.Url(d.Text("file")), Description = d.Text("title"),
            Firstname = Name(User(d.Int("by"))), createdBy = d.Int("by") }), "No documents found.");
    }

    // Report cards: one per exam with published marks; the document is made from the marks.
    static object ReportCards(ApiRequest r)
    {
        var u = User(r.Int("UserId"));
        if (u == null) return Fail("User not found.");
        return Ok(Table("exams").Where(e => MarksOf(e.Int("id"), u.Int("id"), true).Any()).Select(e => new { QuestionBankTitle = $"{e.Text("name")} report card",
            QuestionBankDocument = r.Url($"~/doc/reportcard-{u.Int("id")}-{e.Int("id")}.txt"), Description = $"{Name(u)}, {SecName(u.Int("sec"))}", Firstname = u.Text("fn"), createdBy = 0 }),
            "No report cards found.");
    }

    // Payment advice: one per fee term, made from the fees and payments.
    static object PaymentAdvices(ApiRequest r)
    {
        var u = User(r.Int("UserId"));
        if (u == null) return Fail("User not found.");
        return Ok(Table("feeTerms").Select(t => new { QuestionBankTitle = $"{t.Text("name")} payment advice", QuestionBankDocument = r.Url($"~/doc/advice-{u.Int("id")}-{t.Int("id")}.txt"),
            Description = $"Due: {FeesOf(u.Int("id"), t.Int("id")).Sum(f => f.Due)}", Firstname = u.Text("fn"), createdBy = 0 }));
    }

    static object Faq(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Table("faq").Select(f => new { InstanceId = InstId, Question = f.Text("q"), Answer = f.Text("a") }));

    static object CoolLinks(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Table("links").Select(l => new { CoollinkId = l.Int("id"), LinkName = l.Text("name"), LinkURL = r.Url("~/web/" + l.Text("page")),
        Description = l.Text("text"), StartDate = Dmy(l.RowDate()), DisplayUntil = Dmy(l.RowDate().AddDays(60)), CreatedDate = Dmy(l.RowDate()), Subject = l.Text("name") }));

    static object PostVisit(ApiRequest r)
    {
        if (User(r.Int("UserId")) == null) return Fail("User not found.");
        if (r.Text("place") == "" || r.Text("Purpose") == "") return Fail("Please enter the place and purpose.");
        double lat = Dbl(r.Text("Latitude")), lng = Dbl(r.Text("Longitude"));
        if (lat == 0 && lng == 0) return Fail("We can't submit your Visiting request without current location");
        var where = r.Text("Location") != "" ? r.Text("Location") : Address(lat, lng);
        Add("visits", new JsonObject { ["u"] = r.Int("UserId"), ["place"] = r.Text("place"), ["purpose"] = r.Text("Purpose"), ["text"] = r.Text("Description"),
            ["lat"] = lat, ["lng"] = lng, ["location"] = where, ["device"] = r.Text("DeviceID"), ["date"] = Iso(DateTime.Now) });
        return Done($"Your visit to {r.Text("place")} is recorded ({where}).");
    }

    // Virtual classes recur every day; one can be joined from 10 minutes before it starts until it ends.
    static object VirtualClasses(ApiRequest r)
    {
        var u = User(r.Int("id"));
        if (u == null) return Fail("No virtual class details found.");
        var day = Date(r.Text("ToDate")) ?? Today;
        return Ok(Table("virtualClasses").Select(v =>
        {
            DateTime from = day + TimeSpan.Parse(v.Text("from"), CultureInfo.InvariantCulture), to = day + TimeSpan.Parse(v.Text("to"), CultureInfo.InvariantCulture);
            var now = DateTime.Now;
            return new { VirtualClassId = v.Int("id"), TimetabledetailsId = u.Int("sec") * 100 + v.Int("id"), LinkURL = r.Url($"~/web/class-{v.Int("id")}"),
                TimeCheck = now >= from.AddMinutes(-10) && now <= to ? 1 : 0, LinkName = v.Text("title"), StartDate = $"{Dmy(day)} {v.Text("from")} - {v.Text("to")}",
                SubjectName = Subj(v.Int("subj")).Text("name"), Description = v.Text("title"), Status = now < from ? "Upcoming" : now > to ? "Completed" : "Live", UserId = u.Int("id") };
        }), "No virtual class details found.");
    }

    static object JoinVirtualClass(ApiRequest r)
    {
        if (!Table("virtualClasses").Any(v => v.Int("id") == r.Int("VirtualClassId")) || User(r.Int("UserId")) == null) return Fail("Virtual class not found.");
        Add("joins", new JsonObject { ["vc"] = r.Int("VirtualClassId"), ["u"] = r.Int("UserId"), ["detail"] = r.Int("TimetabledetailsId"), ["date"] = Iso(DateTime.Now) });
        return Done("Attendance recorded.");
    }

    static object Webinars(ApiRequest r) => Ok(Table("webinars").OrderByDescending(w => w.RowDate()).Select(w => new { VideoId = w.Int("id"), VideoTypeID = w.Text("type") == "EXTERNAL" ? 2 : 1,
        VideoCodeplay = r.Url(w.Text("file")), VideoCodechat = r.Url($"~/web/chat-{w.Int("id")}"), Title = w.Text("title"), SubjectName = Subj(w.Int("subj")).Text("name"),
        SubjectId = w.Int("subj"), MonthName = w.RowDate().ToString("MMMM", CultureInfo.InvariantCulture), VideoTypename = w.Text("type") == "EXTERNAL" ? "EXTERNAL" : "OWN" }), "No webinars found.");
}
