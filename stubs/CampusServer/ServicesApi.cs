// Stand-in for the school's web API: gallery, feedback, events, fees, timetable, daily activity,
// bus tracking and the menu-linked pages and documents.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Cydanor.Stubs;

public static partial class CampusServer
{
    // ------------------------------------------------------------------ gallery

    static IEnumerable<JsonArray> Photos(JsonObject album) => album["photos"].AsArray().OfType<JsonArray>();

    static object Albums(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(T("albums").Select((a, i) => new { ID = a.I("id"), InstanceId = InstId, Name = a.S("name"), DisplayOrder = i + 1,
        ImagePath = r.Url(Photos(a).FirstOrDefault()?[1]?.ToString()), Description = $"{Photos(a).Count()} photos", Type = "Photo", YouTubeCode = "", VideoPath = "",
        Subject = a.S("name"), ShareFlag = 1 }), "No albums found.");

    static object Gallery(Rq r)
    {
        var album = T("albums").FirstOrDefault(a => a.I("id") == r.I("ID"));
        if (album == null) return Fail("No record found.");
        return Ok(Photos(album).Select((p, i) => new { ID = album.I("id") * 100 + i + 1, InstanceId = InstId, Name = p[0].ToString(), DisplayOrder = i + 1,
            ImagePath = r.Url(p[1].ToString()), Description = album.S("name"), Type = "Photo", YouTubeCode = "", VideoPath = "", ShareFlag = 1 }), "No record found.");
    }

    static object Videos(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(T("videos").Select((v, i) => new { ID = v.I("id"), InstanceId = InstId, Name = v.S("name"), DisplayOrder = i + 1,
        ImagePath = r.Url("~/files/logo.png"), Description = v.S("name"), Type = "Video", YouTubeCode = "", VideoPath = r.Url(v.S("file")), Subject = v.S("name") }), "No videos found.");

    // ------------------------------------------------------------------ feedback

    static object FeedbackCategories(Rq r) => Num(r.Id) != InstId ? Fail("Institute not found.")
        : Ok(T("feedbackCategories").Select(c => new { CategoryId = c.I("id"), CategoryName = c.S("name"), InstanceId = InstId }));

    static object FeedbackItem(JsonObject f) => new { UserID = f.I("u"), FeedbackId = f.I("id"), CategoryId = f.I("cat"),
        CategoryName = T("feedbackCategories").FirstOrDefault(c => c.I("id") == f.I("cat")).S("name"), Subject = f.S("subject"), Feedback = f.S("text"), CreatedDate = Iso(f.Dt()) };

    static object FeedbackList(Rq r) => Ok(T("feedback").Where(f => f.I("u") == r.I("UserId")).OrderByDescending(f => f.Dt()).Select(FeedbackItem), "No feedback found.");

    static object PostFeedback(Rq r)
    {
        if (User(r.I("UserId")) == null) return Fail("User not found.");
        if (!T("feedbackCategories").Any(c => c.I("id") == r.I("CategoryId")) || r.S("Subject") == "" || r.S("Feedback") == "")
            return Fail("Please enter the category, subject and feedback.");
        var f = Add("feedback", new JsonObject { ["id"] = NextId("feedback"), ["u"] = r.I("UserId"), ["cat"] = r.I("CategoryId"), ["subject"] = r.S("Subject"),
            ["text"] = r.S("Feedback"), ["date"] = Iso(DateTime.Now) });
        return Env(200, "Feedback posted successfully", new[] { FeedbackItem(f) });
    }

    // The thread: the feedback itself, then the replies; the feedback owner's messages are "own".
    static object Thread(Rq r)
    {
        var f = T("feedback").FirstOrDefault(x => x.I("id") == r.I("Id"));
        if (f == null) return Fail("Feedback not found.");
        var posts = new[] { f }.Concat(T("replies").Where(x => x.I("fb") == f.I("id")).OrderBy(x => x.Dt())).ToList();
        return Ok(posts.Select((p, i) => new { ReplyID = i + 1, FeedbackId = f.I("id"), OwnReply = p.I("u") == f.I("u") ? p.S("text") : "",
            OthersReply = p.I("u") == f.I("u") ? "" : p.S("text"), SenderName = Name(User(p.I("u"))), Date = Iso(p.Dt()) }));
    }

    static object PostReply(Rq r)
    {
        if (!T("feedback").Any(f => f.I("id") == r.I("FeedbackId"))) return Fail("Feedback not found.");
        if (User(r.I("UserId")) == null) return Fail("User not found.");
        Add("replies", new JsonObject { ["fb"] = r.I("FeedbackId"), ["u"] = r.I("UserId"), ["text"] = r.S("Message"), ["date"] = Iso(DateTime.Now) });
        return Done("Reply posted.");
    }

    static object Events(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(T("events").OrderBy(e => e.Dt()).Select(e => new { InstanceId = InstId, EventId = e.I("id"), Title = e.S("title"),
        Description = e.S("text"), Date = Iso(e.Dt()), Subject = e.S("title") }), "No events found.");

    // ------------------------------------------------------------------ fees (totals, paid and due are computed from fees and payments)

    record struct Fee(int Term, int Type, int Total, int Paid, DateTime DueDate)
    {
        public int Due => Total - Paid;
    }

    static IEnumerable<Fee> FeesOf(int user, int term = 0, int type = 0) => T("fees")
        .Where(f => (term == 0 || f.I("term") == term) && (type == 0 || f.I("type") == type))
        .Select(f =>
        {
            int paid = T("payments").Where(p => p.I("u") == user && p.I("term") == f.I("term") && p.I("type") == f.I("type")).Sum(p => p.I("amount"));
            return new Fee(f.I("term"), f.I("type"), f.I("amount"), Math.Min(paid, f.I("amount")), f.Dt());
        });

    static string TermName(int id) => T("feeTerms").FirstOrDefault(t => t.I("id") == id).S("name");
    static string FeeTypeName(int id) => T("feeTypes").FirstOrDefault(t => t.I("id") == id).S("name");
    static string Color(Fee f) => f.Due == 0 ? "#008000" : f.DueDate < Today ? "#FF0000" : "#FFA500";

    static object FeeTermsForUser(Rq r) => User(r.I("UserId")) == null ? Fail("User not found.") : Ok(T("feeTerms").Select(t => new { FeeTerm = t.S("name"),
        FeeTermId = t.I("id"), Selected = 0, FeeType = T("feeTypes").Select(x => new { FeeTypeId = x.I("id"), FeeTypeName = x.S("name"), Selected = 0 }) }));

    static object FeeCalendar(Rq r) => Ok(FeesOf(r.I("UserId"), r.I("TermId"), r.I("TypeId")).OrderBy(f => f.DueDate).Select(f => new { UserId = r.I("UserId"),
        FeeType = FeeTypeName(f.Type), FeeTerm = TermName(f.Term), FeeAmount = f.Total.ToString(), Paid = f.Paid.ToString(), Due = f.Due.ToString(),
        DueDate = Dmy(f.DueDate), Color = Color(f) }), "No fee details found.");

    static object FeePayment(Rq r) => User(r.I("UID")) == null ? Fail("User not found.")
        : Env(200, "Success", new[] { new { InstanceId = InstId.ToString(), UserId = r.S("UID"), PaymentURL = r.Url($"~/pay/{r.I("UID")}") } });

    static object AcademicYears(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : User(r.I("UID")) == null ? Fail("User not found.")
        : Ok(T("academicYears").Select(y => new { Years = y.S("name"), AcademicYearId = y.I("id"), UserId = r.I("UID"), InstanceId = InstId,
        Term = T("feeTerms").Select(t => new { TermName = t.S("name"), FeeTermId = t.I("id"), Type = T("feeTypes").Select(x => new { FeeTypeId = x.I("id"), FeeTypeName = x.S("name") }) }) }));

    static object FeeClasses(Rq r) => Ok(ClassTree(r, null));

    // Totals over a group of students, as the strings the fee reports show.
    static (string Total, string Paid, string Due) Sum(IEnumerable<JsonObject> students, Rq r)
    {
        var fees = students.SelectMany(u => FeesOf(u.I("id"), r.I("TermId"), r.I("TypeId"))).ToList();
        return (fees.Sum(f => f.Total).ToString(), fees.Sum(f => f.Paid).ToString(), fees.Sum(f => f.Due).ToString());
    }
    static object Sums<TRow>(string name, List<TRow> rows, IEnumerable<JsonObject> students, Rq r)
    {
        var (t, p, d) = Sum(students, r);
        var o = new JsonObject { [name] = System.Text.Json.JsonSerializer.SerializeToNode(rows, Json), ["SumTotal"] = t, ["SumPaid"] = p, ["SumDue"] = d };
        return rows.Count == 0 ? Fail() : Env(200, "Success", new[] { o });
    }

    static IEnumerable<JsonObject> FeeStudentsOf(int cls, int sec) => Students().Where(u => (sec == 0 || u.I("sec") == sec) && (cls == 0 || Sec(u.I("sec")).cls.I("id") == cls));

    static object FeeByClass(Rq r)
    {
        var classes = T("classes").Where(c => r.I("ClassId") == 0 || c.I("id") == r.I("ClassId")).ToList();
        var rows = classes.Select(c => { var (t, p, d) = Sum(FeeStudentsOf(c.I("id"), r.I("SecId")), r);
            return new { InstanceClassificationId = c.I("id"), ClassificationName = c.S("name"), Total = t, Paid = p, Due = d }; }).ToList();
        return Sums("ClassFee", rows, classes.SelectMany(c => FeeStudentsOf(c.I("id"), r.I("SecId"))), r);
    }

    static object FeeBySection(Rq r)
    {
        var c = T("classes").FirstOrDefault(x => x.I("id") == r.I("ClassId"));
        if (c == null) return Fail("Class not found.");
        var secs = Sections(c).Where(s => r.I("SecId") == 0 || s.I("id") == r.I("SecId")).ToList();
        var rows = secs.Select(s => { var (t, p, d) = Sum(Students(s.I("id")), r);
            return new { InstanceSubClassificationId = s.S("id"), ClassificationName = c.S("name"), SubClassificationName = s.S("name"), Total = t, Paid = p, Due = d }; }).ToList();
        return Sums("SectionFee", rows, secs.SelectMany(s => Students(s.I("id"))), r);
    }

    static object FeeStudents(Rq r)
    {
        var kids = FeeStudentsOf(r.I("secId") == 0 ? r.I("classId") : 0, r.I("secId")).OrderBy(Name).ToList();
        var rows = kids.Select(u => { var (t, p, d) = Sum([u], r);
            return new { UserId = u.I("id"), FirstName = Name(u), RollNo = u.S("roll"), Total = t, Paid = p, Due = d, MobilePhone = u.S("mobile"), ClassificationName = SecName(u.I("sec")) }; }).ToList();
        return Sums("StudentFee", rows, kids, r);
    }

    static object FeeOfStudent(Rq r)
    {
        var u = User(r.I("uId"));
        if (u == null) return Fail("Student not found.");
        var rows = FeesOf(u.I("id"), r.I("TermId"), r.I("TypeId")).OrderBy(f => f.DueDate).Select(f => new { FeeType = $"{FeeTypeName(f.Type)} ({TermName(f.Term)})",
            FirstName = Name(u), Total = f.Total, Paid = f.Paid, Due = f.Due, DueDate = Dmy(f.DueDate), Display = f.Due == 0 ? 1 : 0, DueDateTextColor = Color(f) }).ToList();
        return Sums("StudentFee", rows, [u], r);
    }

    // ------------------------------------------------------------------ timetable (built from sections, subjects and periods)

    static readonly string[] Days = ["Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"];

    static IEnumerable<(int day, int sec, string period, string time, JsonObject subj)> Timetable()
    {
        var subjects = T("subjects").ToList();
        var periods = Arr("periods").OfType<JsonArray>().ToList();
        foreach (var s in T("classes").SelectMany(Sections))
            for (int day = 1; day <= 7; day++)
                for (int p = 0; p < periods.Count; p++)
                    yield return (day, s.I("id"), periods[p][0].ToString(), periods[p][1].ToString(), subjects[(p + day + s.I("id")) % subjects.Count]);
    }

    static object Week(Func<(int day, int sec, string period, string time, JsonObject subj), bool> match, bool withDay)
    {
        var all = Timetable().Where(match).ToList();
        if (all.Count == 0) return Fail("No time table available");
        return Env(200, "Success", Enumerable.Range(1, 7).Select(d => new { dayid = d, Day = Days[d - 1], Periods = all.Where(x => x.day == d).Select(x => withDay
            ? (object)new { dayid = d, Day = Days[d - 1], PeriodName = x.period, Time = x.time, SubjectCode = x.subj.S("code"), ClassificationName = SecName(x.sec), MentorName = Name(User(x.subj.I("teacher"))) }
            : new { PeriodName = x.period, Time = x.time, SubjectCode = x.subj.S("code"), ClassificationName = SecName(x.sec), MentorName = Name(User(x.subj.I("teacher"))) }) }).ToList());
    }

    static object Mentors(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Teachers.Select(u => new { UserId = u.I("id"), MentorName = Name(u) }), "No staff found.");
    static object TeacherWeek(Rq r) => Week(x => x.subj.I("teacher") == r.I("FacultyId"), false);
    static object StudentWeek(Rq r) => Week(x => x.sec == User(r.I("UserId")).I("sec"), false);
    static object SectionWeek(Rq r) => Week(x => x.sec == r.I("SecId"), true);

    // ------------------------------------------------------------------ daily activity (class-wide entries and per-student entries with "u")

    static IEnumerable<JsonObject> Work(int sec, int subj, int act, DateTime day) => T("work").Where(w => w.I("sec") == sec && w.Dt() == day
        && (subj == 0 || w.I("subj") == subj % 10) && (act == 0 || w.I("act") == act));
    static string ActivityName(int id) => T("activities").FirstOrDefault(a => a.I("id") == id).S("name");

    static object StudentWork(Rq r)
    {
        var u = User(r.I("UserID"));
        var day = Date(r.S("WorkDate")) ?? Today;
        if (u?.S("role") != "Student") return Fail("No Daily Activity found.");
        return Ok(Work(u.I("sec"), 0, 0, day).Where(w => w["u"] == null || w.I("u") == u.I("id"))
            .Select(w => new { InstanceId = InstId, UserID = u.I("id"), WorkDate = Iso(w.Dt()), Subject = Subj(w.I("subj")).S("name"), Activity = ActivityName(w.I("act")),
                Details = w.S("text"), Comments = w.S("comments") }), "No Daily Activity found.");
    }

    static object WorkTree(Rq r)
    {
        var day = Date(r.S("WorkDate")) ?? Today;
        return Ok(T("classes").Select(c => new { ClassificationName = c.S("name"), InstanceClassificationId = c.I("id"), InstanceId = InstId, UserId = 0,
            Section = Sections(c).Select(s => new { SubClassficationName = s.S("name"), InstanceSubClassificationId = s.I("id"),
                Subject = T("subjects").Select(x => new { SubjectId = SecSubj(s.I("id"), x.I("id")), SubjectName = x.S("name"), Date = Dmy(day),
                    Description = Work(s.I("id"), x.I("id"), 0, day).FirstOrDefault(w => w["u"] == null).S("text"),
                    Activity = T("activities").Select(a => new { ActivityId = a.I("id"), ActivityName = a.S("name"),
                        Description = Work(s.I("id"), x.I("id"), a.I("id"), day).FirstOrDefault(w => w["u"] == null)?.S("text") ?? a.S("desc") }) }) }) }));
    }

    static object WorkStudents(Rq r)
    {
        var day = Date(r.S("WorkDate")) ?? Today;
        var entries = Work(r.I("SectionId"), r.I("SubjectId"), r.I("ActivityID"), day).ToList();
        return Ok(Students(r.I("SectionId")).OrderBy(Name).Select((u, i) =>
        {
            var own = entries.FirstOrDefault(w => w["u"] != null && w.I("u") == u.I("id"));
            return new { UserId = u.I("id"), Name = Name(u), Number = i + 1, ActivityID = r.I("ActivityID"),
                Details = own?.S("text") ?? entries.FirstOrDefault(w => w["u"] == null).S("text"), Comments = own.S("comments"), WorkDate = Iso(day) };
        }), "No students found in this section.");
    }

    static object PostWork(Rq r, bool student)
    {
        int sec = r.I("SectionId"), subj = r.I("SubjectId") % 10, act = r.I("ActivityID"), u = student ? r.I("StudentID") : 0;
        var day = Date(r.S("WorkDate")) ?? Today;
        if (Sec(sec).cls == null || Subj(subj) == null || ActivityName(act) == "") return Fail("Please select the section, subject and activity.");
        if (student && User(u)?.I("sec") != sec) return Fail("Student not found in this section.");
        if (!student && r.S("Details") == "") return Fail("Please enter the details.");
        var w = Work(sec, subj, act, day).FirstOrDefault(x => student ? x.I("u") == u : x["u"] == null)
             ?? Add("work", new JsonObject { ["sec"] = sec, ["subj"] = subj, ["act"] = act, ["date"] = Ymd(day) });
        if (student) { w["u"] = u; w["comments"] = r.S("Comments"); }
        w["text"] = r.S("Details"); w["by"] = student ? r.I("CreatedBy") : r.I("UserId");
        return Done(student ? "Daily activity saved for " + Name(User(u)) + "." : "Daily activity created successfully");
    }

    // ------------------------------------------------------------------ bus tracking (trips are kept as the driver posts them)

    static JsonObject Route(int id) => T("routes").FirstOrDefault(x => x.I("id") == id);
    static IEnumerable<JsonObject> Stops(JsonObject route) => route["stops"].AsArray().OfType<JsonObject>();
    static JsonObject Running(Func<JsonObject, bool> match) => T("trips").LastOrDefault(t => t.I("on") == 1 && match(t));
    static string Coord(double v) => v.ToString("0.######", CultureInfo.InvariantCulture);
    static string TripName(int type) => type == 2 ? "Drop" : "PickUp";

    static object DriverTrip(Rq r)
    {
        var d = User(r.I("DriverId"));
        if (d?.S("role") != "Driver") return Fail("Driver not found.");
        var trip = Running(t => t.I("driver") == d.I("id"));
        var route = Route(trip?.I("route") ?? 0) ?? T("routes").FirstOrDefault(x => x.I("driver") == d.I("id"));
        int bus = trip?.I("bus") ?? route.I("bus");
        return Env(200, "Success", new[] { new { InstanceId = InstId, DriverId = d.I("id"), DriverName = Name(d), ShowStartTrip = trip == null ? 1 : 0, ShowEndTrip = trip == null ? 0 : 1,
            RouteDetailsForDriver = T("routes").Select(x => new { RouteID = x.I("id"), RouteName = x.S("name"), Selected = x == route ? 1 : 0 }),
            BusDetailsForDriver = T("buses").Select(b => new { BusId = b.I("id"), BusNumber = b.S("number"), Selected = b.I("id") == bus ? 1 : 0 }) } });
    }

    // TripStatus 1: start the trip (or, while it runs, report the position); 2: end it. An empty Message means accepted.
    static object PostTrip(Rq r)
    {
        int driver = r.I("DriverId"), routeId = r.I("RouteId"), type = r.I("TripType"), status = r.I("TripStatus");
        double lat = Dbl(r.S("Latitude")), lng = Dbl(r.S("Longitude"));
        var trip = Running(t => t.I("driver") == driver);
        var other = Running(t => t.I("route") == routeId && t.I("driver") != driver);
        string message = User(driver)?.S("role") != "Driver" ? "Driver not found." : Route(routeId) == null ? "Please select route."
            : !T("buses").Any(b => b.I("id") == r.I("BusId")) ? "Please select Bus Name."
            : status == 1 && other != null ? $"{Route(routeId).S("name")} is already on a trip with {Name(User(other.I("driver")))}."
            : status == 2 && trip == null ? "No trip is running." : status is not (1 or 2) ? "Unknown trip status." : "";
        if (message == "")
        {
            trip ??= Add("trips", new JsonObject { ["driver"] = driver, ["on"] = 1, ["started"] = Iso(DateTime.Now) });
            trip["route"] = routeId; trip["type"] = type; trip["bus"] = r.I("BusId"); trip["lat"] = lat; trip["lng"] = lng; trip["time"] = Iso(DateTime.Now);
            if (status == 2) trip["on"] = 0;
        }
        return Env(200, "Success", new[] { new { Message = message, RouteID = routeId, TripType = type.ToString(), DriverId = driver, BusId = r.I("BusId"),
            Description = message != "" ? message : status == 2 ? "Trip ended." : "Trip is running." } });
    }

    static string TripStatus(JsonObject trip, int type) => trip == null ? $"The {TripName(type)} trip has not started yet."
        : trip.I("type") == type ? "On Trip" : $"The bus is on its {TripName(trip.I("type"))} trip.";

    static object ParentBus(Rq r)
    {
        var u = User(r.I("UserId"));
        var route = T("routes").FirstOrDefault(x => Stops(x).Any(s => s.I("id") == u.I("stop")));
        if (route == null) return Fail("No bus route is assigned to this student.");
        var stop = Stops(route).First(s => s.I("id") == u.I("stop"));
        var trip = Running(t => t.I("route") == route.I("id"));
        var driver = User(trip?.I("driver") ?? route.I("driver"));
        var bus = T("buses").FirstOrDefault(b => b.I("id") == (trip?.I("bus") ?? route.I("bus")));
        var (blat, blng) = trip == null ? (Stops(route).First().F("lat"), Stops(route).First().F("lng")) : (trip.F("lat"), trip.F("lng"));
        return Env(200, "Success", new[] { new { UserId = u.I("id"), Name = Name(u), RouteID = route.I("id"), RouteName = route.S("name"), RouteType = TripName(r.I("Type")),
            StopID = stop.I("id"), StopName = stop.S("name"), GPSCoordinates = Coord(stop.F("lat")) + "," + Coord(stop.F("lng")), Latitude = stop.F("lat"), Longitude = stop.F("lng"),
            DriverId = driver.I("id"), DriverName = Name(driver), BusId = bus.I("id"), BusNumber = bus.S("number"), BusTypeName = "Bus",
            BusGPSCoordinates = Coord(blat) + "," + Coord(blng), BusLatitude = Coord(blat), BusLongitude = Coord(blng), MobilePhone = driver.S("mobile"),
            TripStatus = TripStatus(trip, r.I("Type")) } });
    }

    static object Fleet(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(T("routes").Select(x =>
    {
        var trip = Running(t => t.I("route") == x.I("id"));
        bool on = trip?.I("type") == r.I("Type");
        return new { RouteID = x.I("id"), RouteName = x.S("name"), BusNumber = T("buses").FirstOrDefault(b => b.I("id") == (trip?.I("bus") ?? x.I("bus"))).S("number"),
            MobilePhone = User(trip?.I("driver") ?? x.I("driver")).S("mobile"), TripStatus = on ? "On Trip" : TripStatus(trip, r.I("Type")), TripColour = on ? 1 : 0, TripType = TripName(r.I("Type")) };
    }), "No routes found.");

    static object RouteDetail(Rq r)
    {
        var route = Route(r.I("RouteId"));
        if (route == null) return Fail("Route not found.");
        var trip = Running(t => t.I("route") == route.I("id"));
        var driver = User(trip?.I("driver") ?? route.I("driver"));
        var bus = T("buses").FirstOrDefault(b => b.I("id") == (trip?.I("bus") ?? route.I("bus")));
        var i = Db["institute"];
        string blat = trip == null ? "" : Coord(trip.F("lat")), blng = trip == null ? "" : Coord(trip.F("lng"));
        return Env(200, "Success", new[] { new { InstanceId = InstId, RouteID = route.I("id"), RouteName = route.S("name"), StartPoint = Stops(route).First().S("name"),
            EndPoint = i.S("InstanceName"), DriverId = driver.I("id"), DriverName = Name(driver), BusId = bus.I("id"), BusNumber = bus.S("number"), BusTypeName = "Bus",
            BusGPSCoordinates = trip == null ? "" : blat + "," + blng, BusLatitude = blat, BusLongitude = blng, MobilePhone = driver.S("mobile"),
            TripStatus = trip?.I("type") == r.I("Type") ? "On Trip" : TripStatus(trip, r.I("Type")), TripColour = trip?.I("type") == r.I("Type") ? 1 : 0, Subject = "",
            SchoolGPSCoordinates = Coord(i.F("lat")) + "," + Coord(i.F("lng")), SchoolLatitude = Coord(i.F("lat")), SchoolLongitude = Coord(i.F("lng")),
            RouteStops = Stops(route).Select((s, n) => new { StopID = s.I("id"), StopName = s.S("name"), StopOrder = n + 1,
                GPSCoordinates = Coord(s.F("lat")) + "," + Coord(s.F("lng")), Latitude = Coord(s.F("lat")), Longitude = Coord(s.F("lng")) }) } });
    }

    // ------------------------------------------------------------------ menu-linked pages and documents

    static object WebModule(Rq r)
    {
        var u = User(r.I("UserID"));
        int menu = r.I("MenuID");
        if (u == null || !(Db["roles"][u.S("role")] as JsonArray ?? []).Any(m => Num(m.ToString()) == menu)) return Fail("This module is not available.");
        var url = r.Url($"~/web/menu-{menu}-{u.I("id")}");
        return Env(200, "Success", new[] { new { InstanceId = InstId, InstanceName = Db["institute"].S("InstanceName"), UserId = u.I("id"), InstanceMobileMenuId = menu,
            MenuTypeID = menu, MenuName = Db["menus"].S(menu.ToString()), MenuURL = url, BaseURL = r.Base, RedirectURL = url, RedirectURLWithHash = url } });
    }

    static object WebPortal(Rq r)
    {
        var u = User(r.I("id"));
        if (u == null) return Fail("User not found.");
        var (c, s) = Sec(u.I("sec"));
        return Env(200, "Success", new[] { new { UserId = u.I("id"), InstanceId = InstId, Name = Name(u), InstituteName = Db["institute"].S("InstanceName"), RoleName = u.S("role"),
            Class = c.S("name"), Section = s.S("name"), DOB = u.S("dob"), MobilePhone = u.S("mobile"), Email = "", RoleNumber = u.S("roll"), baseURL = r.Url($"~/web/portal-{u.I("id")}") } });
    }

    static object Comments(Rq r) => Ok(T("comments").Where(c => c.I("u") == r.I("UserId")).OrderByDescending(c => c.Dt()).Select(c => new { Comments = c.S("text"),
        Date = Dmy(c.Dt()), CommentsBy = Name(User(c.I("by"))), FirstName = User(c.I("u")).S("fn") }), "No comments found.");

    // Notes and question banks: for every student (or, with "sec", one section).
    static object Docs(Rq r, string kind)
    {
        var u = User(r.I("UserId"));
        return Ok(T("docs").Where(d => d.S("kind") == kind && (d["sec"] == null || d.I("sec") == u.I("sec"))).Select((d, i) => new { NotesId = i + 1, NotesName = d.S("title"),
            NotesDocument = r.Url(d.S("file")), QuestionBankTitle = d.S("title"), QuestionBankDocument = r.Url(d.S("file")), Description = d.S("title"),
            Firstname = Name(User(d.I("by"))), createdBy = d.I("by") }), "No documents found.");
    }

    // Report cards: one per exam with published marks; the document is made from the marks.
    static object ReportCards(Rq r)
    {
        var u = User(r.I("UserId"));
        if (u == null) return Fail("User not found.");
        return Ok(T("exams").Where(e => MarksOf(e.I("id"), u.I("id"), true).Any()).Select(e => new { QuestionBankTitle = $"{e.S("name")} report card",
            QuestionBankDocument = r.Url($"~/doc/reportcard-{u.I("id")}-{e.I("id")}.txt"), Description = $"{Name(u)}, {SecName(u.I("sec"))}", Firstname = u.S("fn"), createdBy = 0 }),
            "No report cards found.");
    }

    // Payment advice: one per fee term, made from the fees and payments.
    static object PaymentAdvices(Rq r)
    {
        var u = User(r.I("UserId"));
        if (u == null) return Fail("User not found.");
        return Ok(T("feeTerms").Select(t => new { QuestionBankTitle = $"{t.S("name")} payment advice", QuestionBankDocument = r.Url($"~/doc/advice-{u.I("id")}-{t.I("id")}.txt"),
            Description = $"Due: {FeesOf(u.I("id"), t.I("id")).Sum(f => f.Due)}", Firstname = u.S("fn"), createdBy = 0 }));
    }

    static object Faq(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(T("faq").Select(f => new { InstanceId = InstId, Question = f.S("q"), Answer = f.S("a") }));

    static object CoolLinks(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(T("links").Select(l => new { CoollinkId = l.I("id"), LinkName = l.S("name"), LinkURL = r.Url("~/web/" + l.S("page")),
        Description = l.S("text"), StartDate = Dmy(l.Dt()), DisplayUntil = Dmy(l.Dt().AddDays(60)), CreatedDate = Dmy(l.Dt()), Subject = l.S("name") }));

    static object PostVisit(Rq r)
    {
        if (User(r.I("UserId")) == null) return Fail("User not found.");
        if (r.S("place") == "" || r.S("Purpose") == "") return Fail("Please enter the place and purpose.");
        double lat = Dbl(r.S("Latitude")), lng = Dbl(r.S("Longitude"));
        if (lat == 0 && lng == 0) return Fail("We can't submit your Visiting request without current location");
        var where = r.S("Location") != "" ? r.S("Location") : Address(lat, lng);
        Add("visits", new JsonObject { ["u"] = r.I("UserId"), ["place"] = r.S("place"), ["purpose"] = r.S("Purpose"), ["text"] = r.S("Description"),
            ["lat"] = lat, ["lng"] = lng, ["location"] = where, ["device"] = r.S("DeviceID"), ["date"] = Iso(DateTime.Now) });
        return Done($"Your visit to {r.S("place")} is recorded ({where}).");
    }

    // Virtual classes recur every day; one can be joined from 10 minutes before it starts until it ends.
    static object VirtualClasses(Rq r)
    {
        var u = User(r.I("id"));
        if (u == null) return Fail("No virtual class details found.");
        var day = Date(r.S("ToDate")) ?? Today;
        return Ok(T("virtualClasses").Select(v =>
        {
            DateTime from = day + TimeSpan.Parse(v.S("from"), CultureInfo.InvariantCulture), to = day + TimeSpan.Parse(v.S("to"), CultureInfo.InvariantCulture);
            var now = DateTime.Now;
            return new { VirtualClassId = v.I("id"), TimetabledetailsId = u.I("sec") * 100 + v.I("id"), LinkURL = r.Url($"~/web/class-{v.I("id")}"),
                TimeCheck = now >= from.AddMinutes(-10) && now <= to ? 1 : 0, LinkName = v.S("title"), StartDate = $"{Dmy(day)} {v.S("from")} - {v.S("to")}",
                SubjectName = Subj(v.I("subj")).S("name"), Description = v.S("title"), Status = now < from ? "Upcoming" : now > to ? "Completed" : "Live", UserId = u.I("id") };
        }), "No virtual class details found.");
    }

    static object JoinVirtualClass(Rq r)
    {
        if (!T("virtualClasses").Any(v => v.I("id") == r.I("VirtualClassId")) || User(r.I("UserId")) == null) return Fail("Virtual class not found.");
        Add("joins", new JsonObject { ["vc"] = r.I("VirtualClassId"), ["u"] = r.I("UserId"), ["detail"] = r.I("TimetabledetailsId"), ["date"] = Iso(DateTime.Now) });
        return Done("Attendance recorded.");
    }

    static object Webinars(Rq r) => Ok(T("webinars").OrderByDescending(w => w.Dt()).Select(w => new { VideoId = w.I("id"), VideoTypeID = w.S("type") == "EXTERNAL" ? 2 : 1,
        VideoCodeplay = r.Url(w.S("file")), VideoCodechat = r.Url($"~/web/chat-{w.I("id")}"), Title = w.S("title"), SubjectName = Subj(w.I("subj")).S("name"),
        SubjectId = w.I("subj"), MonthName = w.Dt().ToString("MMMM", CultureInfo.InvariantCulture), VideoTypename = w.S("type") == "EXTERNAL" ? "EXTERNAL" : "OWN" }), "No webinars found.");
}
