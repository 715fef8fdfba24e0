// Stand-in for the school's web API: the endpoint table and the endpoints for
// login, notices, homework, attendance and results. Each answers from the store, filtered by the
// ids in the query, and what is posted is kept so a later read shows it.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Cydanor.Stubs;

public static partial class CampusServer
{
    // "name" = /api/name, "name/#" = /api/name/{id}, "name/action" = /api/name/action (all case-insensitive)
    static readonly Dictionary<string, Func<Rq, object>> Routes = new()
    {
        ["instancemaster"] = Institute, ["validateuser"] = ValidateUser, ["otp"] = Otp,
        ["user/insertmobiledetails"] = Device, ["user"] = UserDetail, ["userinstitute"] = UserInstitute,
        ["enotices/#"] = r => Notices(r, false), ["ecirculars/#"] = r => Notices(r, true), ["ecirculars"] = r => Notices(r, true),
        ["enotices"] = r => r.Is("Data", "True") ? NoticeSetup(r) : r.Is("List", "True") ? MyNotices(r) : Notices(r, false),
        ["enotices/ackenotice"] = r => Ack(r, "notice"), ["ecirculars/ackcircular"] = r => Ack(r, "notice"), ["postresult/ackresult"] = r => Ack(r, "exam"),
        ["webinar/ackwebinar"] = r => Ack(r, "webinar"), ["enotice/postnotices"] = PostNotice, ["enotices/postnoticetarget"] = PostNoticeTarget,
        ["homework/#"] = Homework, ["homework"] = Homework, ["facultyhw/#"] = StaffClasses, ["facultyhw/posthomework"] = PostHomework,
        ["attendance/#"] = r => StudentAttendance(r), ["attendance"] = r => r.Is("Type", "Report") ? AttendanceSummary(r) : Absentees(r),
        ["attendance/postattendance"] = PostAttendance, ["facultyattendance/#"] = StaffAttendanceClasses,
        ["facultyattendance"] = r => r.Has("ClassID") ? AttendanceStudents(r) : AttendanceTypes(r),
        ["report"] = r => ClassReport(r, false), ["report/#"] = r => ClassReport(r, true),
        ["exams"] = r => ExamResults(r, r.Is("Results", "Exam")), ["postresult"] = r => r.Has("ExamId") || r.Has("ClassId") ? MarkSheet(r) : ExamsForSubject(r),
        ["postresult/insertmaxmarks"] = SaveExamSetting, ["postresult/postresults"] = PostMarks,
        ["album"] = Albums, ["gallery"] = Gallery, ["video"] = Videos,
        ["category/#"] = FeedbackCategories, ["feedback"] = FeedbackList, ["feedback/postfeedback"] = PostFeedback,
        ["reply"] = Thread, ["feedback/postfeedbackreply"] = PostReply, ["events"] = Events,
        ["userfee"] = r => r.Has("TypeId") || r.Has("TermId") ? FeeCalendar(r) : FeeTermsForUser(r), ["feepayment"] = FeePayment,
        ["feesummary"] = r => !r.Has("intId") ? AcademicYears(r) : r.I("Type") == 3 ? FeeClasses(r) : r.Has("uId") ? FeeStudents(r) : FeeByClass(r),
        ["studentfee"] = FeeBySection, ["studentfeesummary"] = FeeOfStudent,
        ["timetable"] = r => r.Has("FacultyId") ? TeacherWeek(r) : Mentors(r), ["studenttimetable"] = r => r.Has("ClassId") ? SectionWeek(r) : StudentWeek(r),
        ["timetableclass"] = r => Ok(ClassTree(r, null)), ["workdetails"] = StudentWork,
        ["workschedule"] = r => r.Has("ClassID") ? WorkStudents(r) : WorkTree(r),
        ["workschedule/insertdailyworkschedule"] = r => PostWork(r, false), ["workschedule/insertdailyworkstudentschedule"] = r => PostWork(r, true),
        ["bustracking"] = r => r.Is("Status", "Driver") ? DriverTrip(r) : r.Has("RouteId") ? RouteDetail(r) : r.Has("UserId") ? ParentBus(r) : Fleet(r),
        ["bustracking/postbuslocationtripstatus"] = PostTrip,
        ["menubaseurl"] = WebModule, ["userbaseurl"] = WebPortal, ["usercomments"] = Comments, ["notes"] = r => Docs(r, "notes"),
        ["questionbank"] = r => Docs(r, "qbank"), ["reportcard"] = ReportCards, ["paymentadvice"] = PaymentAdvices, ["faq"] = Faq,
        ["coollink"] = CoolLinks, ["visitdetails/insertvisitdetails"] = PostVisit, ["virtualclass"] = VirtualClasses,
        ["virtualclass/postvirtualclassattendance"] = JoinVirtualClass, ["webinar"] = Webinars,
    };

    static int InstId => Db["institute"].I("InstanceId");
    // for the endpoints that take the institute as "id" (any case)
    static bool OtherInstitute(Rq r) => r.I("id") != InstId;
    static void Del(string table, Func<JsonObject, bool> match) { var a = Arr(table); foreach (var o in T(table).Where(match).ToList()) a.Remove(o); }

    // ------------------------------------------------------------------ institute, login, OTP, profile

    static object Institute(Rq r)
    {
        var code = Regex.Replace(r.S("Name"), @"-driver\s*$", "", RegexOptions.IgnoreCase).Trim();
        return code.Equals(Db["institute"].S("InstanceCode"), StringComparison.OrdinalIgnoreCase) ? Env(200, "Success", new[] { InstituteInfo(r) }) : Fail("Invalid institute code.");
    }
    static object InstituteInfo(Rq r)
    {
        var i = Db["institute"];
        return new { InstanceId = InstId, InstanceName = i.S("InstanceName"), InstanceLogoURL = r.Url(i.S("InstanceLogoURL")), InstanceCode = i.S("InstanceCode"),
            InstanceType = i.S("InstanceType"), BaseURL = i.S("BaseURL"), Country = i.S("Country") };
    }

    static IEnumerable<JsonObject> ByMobile(string mobile) { var m = Digits(mobile); return T("users").Where(u => m.Length > 0 && Digits(u.S("mobile")) == m); }

    static object ValidateUser(Rq r) => Ok(ByMobile(r.S("Mobile")).Select(u => new { UserId = u.I("id"), InstanceId = InstId, FirstName = u.S("fn"), LastName = u.S("ln"),
        RoleName = u.S("role"), InstanceClassificationId = Sec(u.I("sec")).cls.I("id"), InstanceSubClassificationId = u.I("sec") }), "No user found.");

    static object Otp(Rq r)
    {
        if (!ByMobile(r.S("Mobile")).Any()) return Fail("Mobile number is not registered.");
        var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        Log($"SMS to {r.S("Mobile")}: your OTP is {code}");
        return Env(200, "OTP sent to " + r.S("Mobile") + ".", new[] { code });
    }

    static object Device(Rq r)
    {
        var u = User(r.I("UserId"));
        if (u == null) return Fail("Selected user not found.");
        Del("devices", d => d.I("u") == u.I("id") && d.S("sim") == r.S("SIMID"));
        if (r.I("Type") != 1) return Done("Device removed.");
        Add("devices", new JsonObject { ["u"] = u.I("id"), ["device"] = r.S("DeviceID"), ["sim"] = r.S("SIMID"), ["type"] = r.S("DeviceType"), ["version"] = r.S("Version") });
        return Done("Device registered.");
    }

    static object UserDetail(Rq r)
    {
        var u = User(r.I("UserId"));
        if (u == null) return Fail("User not found.");
        string role = u.S("role"); int id = u.I("id"), sec = u.I("sec");
        var (c, s) = Sec(sec);
        var dob = DateTime.TryParse(u.S("dob"), out var b) ? b : u["date"] != null ? u.Dt() : (DateTime?)null;
        var family = ByMobile(u.S("mobile")).ToList();
        // menu names in the request's LanguageCode ("menusHIN"), English where none is given
        string MenuName(int m) => (Db["menus" + r.S("LanguageCode").ToUpperInvariant()]?[m.ToString()] ?? Db["menus"][m.ToString()])?.ToString() ?? "";
        var menu = (Db["roles"][role] as JsonArray ?? []).Select((m, i) => Num(m.ToString())).Select((m, i) => new { InstanceMobileMenuId = m, RoleId = id,
            MenuTypeID = m, MenuName = MenuName(m), MenuDescription = MenuName(m), MenuURL = "", ImageURL = r.Url("~/files/logo.png"),
            DisplayOrder = i + 1, RoleName = role, Batch = m == 1 || m == 3 ? Visible(u, m == 3).Count(n => !Read(u, n)) : 0, MenuTextColor = "#1B5E20" });
        return Env(200, "Success", new[] { new {
            UserList = family.Select(x => new { UserId = x.I("id"), Name = Name(x) }), MenuDetails = menu,
            // the request's LanguageCode is the selected one, the first where none is given
            LanguageList = T("languages").Select((l, i) => new { InstanceLanguageId = l.I("id"), LanguageName = l.S("name"), LanguageCode = l.S("code"), DisplayOrder = i + 1,
                Selected = (r.Has("LanguageCode") ? l.S("code").Equals(r.S("LanguageCode"), StringComparison.OrdinalIgnoreCase) : i == 0) ? 1 : 0 }),
            UserId = id, InstanceId = InstId, Name = Name(u), InstituteName = Db["institute"].S("InstanceName"), RoleName = role.ToUpperInvariant(), Class = c.S("name"),
            Section = c == null ? "" : SecName(sec), MobilePhone = u.S("mobile"), Email = u.S("fn").ToLowerInvariant() + "@" + Db["institute"].S("BaseURL"),
            RoleNumber = u.S("roll"), Photo = r.Url("~/files/prize.png"), Address = u.S("address"), DOB = dob.HasValue ? Dmy(dob.Value) : "", LogOut = 1, ForceLogOut = u.I("forceLogout"),
            MenuBackground = "", FrontPageText = "Welcome to " + Db["institute"].S("InstanceName"), ClassificationName = "Class", SubClassificationName = "Section",
            ShowMultipleProfile = family.Count > 1 ? 1 : 0, ShowInstituteFlag = Db["institute"].S("ShowInstituteFlag") == "true", LogoURL = r.Url(Db["institute"].S("InstanceLogoURL")), BloodGroup = u.S("blood"),
            showbirthdayflag = dob?.Month == Today.Month && dob?.Day == Today.Day ? 1 : 0, BirthdayURL = r.Url($"~/web/birthday-{id}"),
            EditProfileLinkName = "Edit Profile", EditProfileURL = r.Url($"~/web/profile-{id}"), EnableeditProfile = 1, AlertMessage = u.S("alert"), ShowMessage = u["alert"] != null ? 1 : 0 } });
    }

    static object UserInstitute(Rq r)
    {
        var u = User(r.I("UserId"));
        if (u == null) return Fail("User not found.");
        var (c, s) = Sec(u.I("sec"));
        return Env(200, "Success", new[] { new { InstanceId = InstId, InstituteName = Db["institute"].S("InstanceName"), SelectedInstitute = 1, LocationId = 1,
            LocationName = Db["institute"].S("Location"), ClassificationName = c.S("name"), SubClassificationName = s.S("name") } });
    }

    // ------------------------------------------------------------------ notices and circulars

    static string TypeName(int type) => T("noticeTypes").FirstOrDefault(t => t.I("id") == type).S("name");
    static bool IsCircular(JsonObject n) => TypeName(n.I("type")) == "Circular";
    static DateTime Until(JsonObject n) => DateTime.TryParse(n.S("until"), out var d) ? d : n.Dt().AddDays(60);

    // Who a notice is for: everyone, or the classes / sections / staff it was posted to.
    static bool Sees(JsonObject n, JsonObject u)
    {
        if (n.S("all") == "true") return true;
        var ids = (n["ids"] as JsonArray ?? []).Select(x => Num(x.ToString())).ToList();
        return n.I("post") switch
        {
            1 => true,
            2 => ids.Contains(Sec(u.I("sec")).cls.I("id")),
            3 => ids.Contains(u.I("sec")),
            4 => ids.Contains(u.I("id")),
            _ => false,
        };
    }
    static IEnumerable<JsonObject> Visible(JsonObject u, bool circulars) => T("notices")
        .Where(n => IsCircular(n) == circulars && Sees(n, u) && n.Dt() <= Today && Until(n) >= Today).OrderByDescending(n => n.Dt()).ThenByDescending(n => n.I("id"));
    static bool Read(JsonObject u, JsonObject n) => T("acks").Any(a => a.S("kind") == "notice" && a.I("u") == u.I("id") && a.I("id") == n.I("id"));

    static string Ext(string url) { var e = Path.GetExtension(url ?? ""); return e.Length > 1 ? e[1..].ToLowerInvariant() : ""; }
    static int FileType(string url) => Ext(url) switch
    {
        "" => 0, "png" or "jpg" or "jpeg" or "gif" or "bmp" or "webp" => 1, "mp3" or "wav" or "m4a" or "aac" or "amr" => 3, "mp4" or "3gp" or "mov" or "avi" or "mkv" => 4, _ => 2,
    };

    static object NoticeItem(Rq r, JsonObject n, JsonObject u)
    {
        var file = r.Url(n.S("file"));
        return new { InstanceId = InstId, UserId = u?.I("id") ?? 0, ENoticeId = n.I("id"), Subject = n.S("subject"), Description = n.S("text"), CategoryName = TypeName(n.I("type")),
            CreatedDate = Dmy(n.Dt()), StartDate = Dmy(n.Dt()), ExpiryDate = Dmy(Until(n)), Document = file, Document1 = "", Document2 = "", FileType = FileType(file),
            FileType1 = 0, FileType2 = 0, FileExtension = Ext(file), FileExtension1 = "", FileExtension2 = "", FileName1 = Path.GetFileName(file), FileName2 = "",
            FileName3 = "", ReadStatus = u != null && Read(u, n) ? "Read" : "Unread", CreatedMonth = n.Dt().ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture),
            EnableMonth = "1", CreatedBy = Name(User(n.I("by"))) };
    }

    // Enotices/{UserId}, ECirculars/{UserId}, and the (unused) Enotices?ID=&UserId= / ECirculars?ID=&UserId=
    static object Notices(Rq r, bool circulars)
    {
        var u = User(r.Id.Length > 0 ? Num(r.Id) : r.I("UserId"));
        if (u == null) return Fail("User not found.");
        return Ok(Visible(u, circulars).Where(n => r.Id.Length > 0 || n.I("id") == r.I("ID")).Select(n => NoticeItem(r, n, u)), circulars ? "No circulars found." : "No news found.");
    }

    static object Ack(Rq r, string kind)
    {
        int u = r.I("UserId"), id = r.I("ID");
        if (User(u) == null) return Fail("User not found.");
        if (!T(kind switch { "exam" => "exams", "webinar" => "webinars", _ => "notices" }).Any(x => x.I("id") == id)) return Fail("Record not found.");
        if (!T("acks").Any(a => a.S("kind") == kind && a.I("u") == u && a.I("id") == id))
            Add("acks", new JsonObject { ["kind"] = kind, ["u"] = u, ["id"] = id, ["date"] = Iso(DateTime.Now) });
        return Done("Acknowledged.");
    }

    static object NoticeSetup(Rq r)
    {
        object Target(string id, string name, IEnumerable<(int, string)> data) => new { PostTypeID = id, PostTypeName = name,
            PostData = data.Select(d => new { DataID = d.Item1.ToString(), DataName = d.Item2, IsSelected = false }) };
        return Env(200, "Success", new[] { new {
            NoticeType = T("noticeTypes").Select(t => new { NoticeTypeID = t.S("id"), NoticeTypeName = t.S("name") }),
            PostFor = new[] { Target("1", "All", []),
                Target("2", "Class", T("classes").Select(c => (c.I("id"), c.S("name")))),
                Target("3", "Section", T("classes").SelectMany(Sections).Select(s => (s.I("id"), SecName(s.I("id"))))),
                Target("4", "Staff", T("users").Where(u => u.S("role") is "Teacher" or "Management").Select(u => (u.I("id"), Name(u)))) },
            InstanceId = InstId.ToString() } });
    }

    static object MyNotices(Rq r) => Ok(T("notices").Where(n => n.I("by") == r.I("ID")).OrderByDescending(n => n.Dt()).ThenByDescending(n => n.I("id"))
        .Select(n => NoticeItem(r, n, null)), "No notices posted yet.");

    static object PostNotice(Rq r)
    {
        string subject = r.Has("Subject") ? r.S("Subject") : r.S("Sub"), text = r.Has("Description") ? r.S("Description") : r.S("Desc");
        int type = r.Has("NoticeTypeId") ? r.I("NoticeTypeId") : r.I("TypeId"), id = r.I("ENoticeId"), by = r.I("UserID");
        if (subject == "" || TypeName(type) == "") return Fail("Please enter the notice type and subject.");
        var start = Date(r.S("SDate")) ?? Today;
        var end = Date(r.S("EDate")) ?? start.AddDays(30);
        if (end < start) return Fail("The end date is before the start date.");
        if (T("notices").Any(n => n.I("id") != id && n.I("by") == by && n.S("subject").Equals(subject, StringComparison.OrdinalIgnoreCase) && n.Dt() == start))
            return Env(200, "Success", new[] { new { ENoticeId = id, Description = "A notice with this subject is already posted for that day." } });
        var notice = T("notices").FirstOrDefault(n => id > 0 && n.I("id") == id && n.I("by") == by);
        if (id > 0 && notice == null) return Fail("Notice not found.");
        notice ??= Add("notices", new JsonObject { ["id"] = NextId("notices", 501) });
        notice["type"] = type; notice["subject"] = subject; notice["text"] = text; notice["date"] = Ymd(start); notice["until"] = Ymd(end); notice["by"] = by;
        if (r.S("Doc").Length > 0 && r.S("Doc") != "null")
        {
            try
            {
                var name = $"n{notice.I("id")}-" + Regex.Replace(Path.GetFileName(r.S("FileName")), "[^A-Za-z0-9._-]", "_");
                Uploads[name] = Convert.FromBase64String(r.S("Doc"));
                notice["file"] = "~/files/" + name;
            }
            catch (FormatException) { return Fail("The attachment could not be read."); }
        }
        return Env(200, "Success", new[] { new { ENoticeId = notice.I("id"), Description = id > 0 ? "Notice updated successfully." : "Notice saved successfully." } });
    }

    static object PostNoticeTarget(Rq r)
    {
        var n = T("notices").FirstOrDefault(x => x.I("id") == r.I("NoticeID"));
        if (n == null) return Fail("Notice not found.");
        var ids = r.S("PostTypeIds").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Num).Where(x => x > 0).ToList();
        bool all = r.Is("ForAll", "True") || r.I("PostType") == 1;
        if (!all && ids.Count == 0) return Fail("Please select a notice target.");
        n["post"] = r.I("PostType"); n["all"] = all; n["ids"] = new JsonArray(ids.Select(x => (JsonNode)x).ToArray());
        var audience = T("users").Where(u => Sees(n, u)).ToList();
        if (r.Is("SMS", "True"))
            foreach (var m in audience.Select(u => u.S("mobile")).Distinct()) Log($"SMS to {m}: {n.S("subject")}");
        return Env(200, "Success", new[] { new { ENoticeId = n.I("id"), Description = $"Notice posted to {audience.Count} users." } });
    }

    // ------------------------------------------------------------------ homework

    static object HomeworkItem(Rq r, JsonObject h, int user)
    {
        var (c, s) = Sec(h.I("sec"));
        var subject = Subj(h.I("subj")).S("name");
        return new { InstanceId = InstId, Details = h.S("text"), Homework = h.S("text"), SubjectId = SecSubj(h.I("sec"), h.I("subj")), SubjectName = subject, Subject = subject,
            UserId = user, InstanceClassificationId = c.I("id"), InstanceSubClassificationId = h.I("sec"), ClassificationName = c.S("name"), SubClassificationName = s.S("name"),
            Date = Iso(h.Dt()), DocumentName = r.Url(h.S("file")) };
    }

    // HomeWork/{UserId} (all) and HomeWork?id={UserId}&HomeWorkDate=MM/dd/yyyy (one day)
    static object Homework(Rq r)
    {
        var u = User(r.Id.Length > 0 ? Num(r.Id) : r.I("id"));
        if (u == null || u.I("sec") == 0) return Fail("No homework found.");
        var day = r.Id.Length > 0 ? null : Date(r.S("HomeWorkDate"));
        return Ok(T("homework").Where(h => h.I("sec") == u.I("sec") && (day == null || h.Dt() == day)).OrderByDescending(h => h.Dt()).ThenBy(h => h.I("subj"))
            .Select(h => HomeworkItem(r, h, u.I("id"))), "No homework found.");
    }

    // The subjects a teacher teaches (management: all), by class and section.
    static IEnumerable<JsonObject> TaughtBy(JsonObject u) => T("subjects").Where(s => u?.S("role") != "Teacher" || s.I("teacher") == u.I("id"));

    static object StaffClasses(Rq r)
    {
        var u = User(Num(r.Id));
        if (u == null || u.S("role") is "Student" or "Driver") return Fail("No classes found.");
        return Ok(T("classes").Select(c => new { ClassificationName = c.S("name"), InstanceClassificationId = c.I("id"), InstanceId = InstId, UserId = u.I("id"),
            Section = Sections(c).Select(s => new { SubClassficationName = s.S("name"), InstanceSubClassificationId = s.I("id"),
                Subject = TaughtBy(u).Select(sub =>
                {
                    var last = T("homework").Where(h => h.I("sec") == s.I("id") && h.I("subj") == sub.I("id")).OrderBy(h => h.Dt()).LastOrDefault();
                    return new { SubjectId = SecSubj(s.I("id"), sub.I("id")), SubjectName = sub.S("name"), Date = last == null ? "" : Dmy(last.Dt()), Description = last.S("text") };
                }) }) }), "No classes found.");
    }

    static object PostHomework(Rq r)
    {
        int sid = r.I("SubjectId"), sec = sid / 10;
        if (Sec(sec).cls == null || Subj(sid) == null) return Fail("Subject not found.");
        if (r.S("Msg") == "") return Fail("Please enter the homework.");
        var hw = T("homework").FirstOrDefault(h => h.I("sec") == sec && h.I("subj") == sid % 10 && h.Dt() == Today)
              ?? Add("homework", new JsonObject { ["sec"] = sec, ["subj"] = sid % 10, ["date"] = Ymd(Today) });
        hw["text"] = r.S("Msg"); hw["by"] = r.I("UserId");
        return Done("Homework posted successfully");
    }

    // ------------------------------------------------------------------ attendance

    static object AttendanceOf(JsonObject u)
    {
        var days = T("attendance").Where(a => a.I("u") == u.I("id")).GroupBy(a => a.S("date")).ToList();
        double present = days.Sum(d => d.Average(a => a.I("p")));
        var today = days.FirstOrDefault(d => d.Key == Ymd(Today));
        var reason = today?.Where(a => a.I("p") == 0).Select(a => T("attendanceTypes").FirstOrDefault(t => t.I("id") == a.I("t")).S("desc")).FirstOrDefault(x => x != "");
        var status = today == null ? "Not marked" : today.All(a => a.I("p") == 1) ? "Present" : today.All(a => a.I("p") == 0) ? "Absent" : "Half day";
        var (c, s) = Sec(u.I("sec"));
        return new { InstanceId = InstId, UserId = u.I("id"), Name = Name(u), Subject = "", ClassificationName = c.S("name"), SubClassificationName = s.S("name"),
            TotalWorkingDay = days.Count.ToString(), TotalPresentDays = Fmt(present), Percentage = (days.Count == 0 ? 0 : present * 100 / days.Count).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
            TodayDate = Dmy(Today), TodayStatus = reason == null ? status : $"{status} ({reason})" };
    }

    static object StudentAttendance(Rq r)
    {
        var u = User(Num(r.Id));
        return u?.S("role") == "Student" ? Env(200, "Success", new[] { AttendanceOf(u) }) : Fail("No attendance found for this student.");
    }

    static object Absentees(Rq r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Students().Where(u => T("attendance").Any(a => a.I("u") == u.I("id") && a.S("date") == Ymd(Today) && a.I("p") == 0))
        .Select(AttendanceOf), "No absentees today.");

    static object AttendanceSummary(Rq r) => Ok(T("classes").SelectMany(c => Sections(c).Select(s =>
    {
        var kids = Students(s.I("id")).Select(u => u.I("id")).ToHashSet();
        var recs = T("attendance").Where(a => kids.Contains(a.I("u"))).GroupBy(a => (a.I("u"), a.S("date"))).Select(g => g.Average(a => a.I("p"))).ToList();
        int working = T("attendance").Where(a => kids.Contains(a.I("u"))).Select(a => a.S("date")).Distinct().Count();
        return new { InstanceId = InstId.ToString(), UserId = 0, Name = SecName(s.I("id")), ClassificationName = c.S("name"), SubClassificationName = s.S("name"),
            TotalWorkingDay = working.ToString(), TotalPresentDays = Fmt(kids.Count == 0 ? 0 : recs.Sum() / kids.Count),
            Percentage = (recs.Count == 0 ? 0 : recs.Average() * 100).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), TodayDate = Dmy(Today), TodayStatus = "" };
    })), "No attendance found.");

    static object StaffAttendanceClasses(Rq r)
    {
        var u = User(Num(r.Id));
        if (u == null || u.S("role") is "Student" or "Driver") return Fail("No classes found.");
        return Ok(T("classes").Select(c => new { ClassficationName = c.S("name"), Date = Dmy(Today), IsHoliday = T("holidays").Any(h => h.I("cls") == c.I("id") && h.Dt() == Today) ? 1 : 0,
            Section = Sections(c).Select(s => new { SubClassficationName = s.S("name"), InstanceSubClassificationId = s.I("id"),
                Subject = TaughtBy(u).Select(x => new { SubjectId = SecSubj(s.I("id"), x.I("id")), SubjectName = x.S("name"), Date = Dmy(Today), Description = "" }) }),
            Slot = T("slots").Select(x => new { SlotID = x.I("id"), SlotName = x.S("name") }), UserId = u.I("id"), InstanceId = InstId,
            InstanceClassificationId = c.I("id"), AttendanceType = T("attendanceTypes").Select(t => t.S("desc")) }), "No classes found.");
    }

    static object AttendanceTypes(Rq r) => User(r.I("UserId")) == null ? Fail("User not found.") : Ok(T("attendanceTypes").Select(t => new { AttendanceTypeId = t.I("id"), AttendanceType = t.S("name"), Description = t.S("desc"), Ispresent = 0 }), "No records found.");

    static object AttendanceStudents(Rq r) => Ok(Students(r.I("ClassID")).OrderBy(Name).Select(u =>
    {
        var rec = T("attendance").Where(a => a.I("u") == u.I("id") && a.S("date") == Ymd(Today) && (a.I("slot") == r.I("SlotID") || a.I("slot") == 0)).LastOrDefault();
        return new { UserId = u.I("id"), Name = Name(u), AdmissionNumber = u.S("roll"), AttendanceDate = Dmy(Today), IsPresent = rec == null ? 1 : rec.I("p"),
            AttendanceID = rec?.I("id") ?? 0, Attendancetype = rec?.I("t") ?? 0 };
    }), "No students found in this section.");

    static object PostAttendance(Rq r)
    {
        JsonArray rows;
        try { rows = JsonNode.Parse(r.S("JSONString")) as JsonArray; } catch (JsonException) { rows = null; }
        if (rows == null) return Fail("The attendance list could not be read.");
        int slot = r.I("Slot"), n = 0;
        foreach (var row in rows.OfType<JsonObject>())
        {
            int id = row.I("ID");
            if (User(id)?.S("role") != "Student") continue;
            Del("attendance", a => a.I("u") == id && a.S("date") == Ymd(Today) && (a.I("slot") == slot || a.I("slot") == 0));
            Add("attendance", new JsonObject { ["id"] = NextId("attendance", 1), ["u"] = id, ["date"] = Ymd(Today), ["slot"] = slot, ["p"] = row.I("P") == 1 ? 1 : 0,
                ["t"] = row.I("P") == 1 ? 0 : row.I("TId"), ["by"] = r.I("UserId") });
            n++;
        }
        return n == 0 ? Fail("No students in the attendance list.") : Done($"Attendance posted for {n} students.");
    }

    // Classes with their sections (and, for the report trees, students and exams).
    static IEnumerable<object> ClassTree(Rq r, Func<JsonObject, object> extra) => T("classes").Select(c => new { ClassificationName = c.S("name"),
        InstanceClassificationId = c.I("id"), InstanceId = InstId, UserId = 0, Section = Sections(c).Select(s => extra?.Invoke(s)
            ?? new { InstanceSubClassificationId = s.I("id"), SubClassficationName = s.S("name") }) });

    // Report?ID=&Attendance=True (attendance report tree) and Report/{UserId} (result report tree)
    static object ClassReport(Rq r, bool results) => Ok(ClassTree(r, s => new { SubClassficationName = s.S("name"), InstanceSubClassificationId = s.I("id"),
        Student = Students(s.I("id")).OrderBy(Name).Select(u => new { UserId = u.I("id"), Name = Name(u) }),
        Exams = results ? T("exams").Select(e => (object)new { ExamId = e.S("id"), ExamName = e.S("name") }) : [] }), "No classes found.");

    // ------------------------------------------------------------------ exams, marks, results

    static JsonObject Exam(int id) => T("exams").FirstOrDefault(e => e.I("id") == id);
    static JsonObject Setting(int exam, int sid) => T("examSettings").LastOrDefault(x => x.I("e") == exam && x.I("sid") == sid);
    static int MaxMarks(int exam, int sid) => Setting(exam, sid)?.I("max") ?? Exam(exam).I("max");
    static (string, string) Grade(double pct) => pct >= 91 ? ("A1", "10") : pct >= 81 ? ("A2", "9") : pct >= 71 ? ("B1", "8") : pct >= 61 ? ("B2", "7")
        : pct >= 51 ? ("C1", "6") : pct >= 41 ? ("C2", "5") : pct >= 33 ? ("D", "4") : ("E", "0");
    static IEnumerable<JsonObject> MarksOf(int exam, int user, bool published) => T("marks").Where(m => m.I("e") == exam && m.I("u") == user && (!published || m.I("pub") == 1)).OrderBy(m => m.I("subj"));

    static object ExamResults(Rq r, bool own)
    {
        var u = User(r.I("UserId"));
        if (u == null) return Fail("No records found.");
        return Ok(T("exams").Where(e => MarksOf(e.I("id"), u.I("id"), true).Any()).OrderByDescending(e => e.Dt()).Select((e, i) =>
        {
            int id = e.I("id");
            var rows = MarksOf(id, u.I("id"), true).Select(m =>
            {
                int max = MaxMarks(id, SecSubj(u.I("sec"), m.I("subj")));
                bool numeric = double.TryParse(m.S("m"), out var v);
                var (grade, points) = numeric ? Grade(v * 100 / Math.Max(1, max)) : ("-", "0");
                return (pct: numeric ? v * 100 / Math.Max(1, max) : 0, row: new { ExamID = id, Subject = Subj(m.I("subj")).S("name"), Marks = m.S("m"), Grade = grade, Points = points });
            }).ToList();
            double avg = rows.Average(x => x.pct);
            var comments = avg >= 80 ? "Excellent work." : avg >= 60 ? "Good, keep it up." : avg >= 40 ? "Satisfactory; more practice needed." : "Needs improvement.";
            int ack = T("acks").Any(a => a.S("kind") == "exam" && a.I("u") == u.I("id") && a.I("id") == id) ? 1 : 0;
            return own ? (object)new { ExamName = e.S("name"), ExamID = id, Comments = comments, AckFlag = 1, showflag = ack, Results = rows.Select(x => x.row),
                    InstanceId = InstId, UserID = u.I("id"), DisplayOrder = i + 1, ShowGrade = 1 }
                : new { ExamID = id.ToString(), ExamName = e.S("name"), Comments = comments, Results = rows.Select(x => x.row), InstanceId = InstId.ToString(),
                    UserID = u.I("id").ToString(), DisplayOrder = i + 1 };
        }), "No records found.");
    }

    static object ExamsForSubject(Rq r)
    {
        int sid = r.I("SubjectId"), sec = sid / 10;
        if (Sec(sec).cls == null || Subj(sid) == null) return Fail("Subject not found.");
        var kids = Students(sec).Select(u => u.I("id")).ToHashSet();
        return Ok(T("exams").OrderBy(e => e.Dt()).Select(e =>
        {
            var set = Setting(e.I("id"), sid);
            bool published = T("marks").Any(m => m.I("e") == e.I("id") && m.I("subj") == sid % 10 && kids.Contains(m.I("u")) && m.I("pub") == 1);
            var held = set != null && DateTime.TryParse(set.S("date"), out var d) ? d : e.Dt();
            return new { ExamId = e.I("id"), ExamName = e.S("name"), MaxMarks = MaxMarks(e.I("id"), sid).ToString(), PassMarks = (set?.I("pass") ?? e.I("pass")).ToString(),
                DateConducted = Ymd(held), ShowConductedDetails = published ? 2 : 1, EnableNext = 1,
                Message = e.Dt() > Today ? $"{e.S("name")} is scheduled for {Dmy(e.Dt())}." : "" };
        }), "No exams found.");
    }

    static object SaveExamSetting(Rq r)
    {
        int exam = r.I("ExamId"), sid = r.I("SubId"), max = r.I("mMarks"), pass = r.I("pMarks");
        if (Exam(exam) == null || Subj(sid) == null || Sec(sid / 10).cls == null) return Fail("Exam or subject not found.");
        if (max <= 0 || pass < 0 || pass > max) return Fail("Maximum Marks should be greater than Pass Marks.");
        var kids = Students(sid / 10).Select(u => u.I("id")).ToHashSet();
        if (T("marks").Any(m => m.I("e") == exam && m.I("subj") == sid % 10 && kids.Contains(m.I("u")) && Num(m.S("m")) > max))
            return Fail($"Marks already entered are more than {max}.");
        Del("examSettings", x => x.I("e") == exam && x.I("sid") == sid);
        Add("examSettings", new JsonObject { ["e"] = exam, ["sid"] = sid, ["max"] = max, ["pass"] = pass, ["date"] = Ymd(Date(r.S("Date")) ?? Today), ["by"] = r.I("creBy") });
        return Done("Exam settings saved.");
    }

    static object MarkSheet(Rq r)
    {
        int sid = r.I("SubjectId"), exam = r.I("ExamId"), sec = r.Has("SectionId") ? r.I("SectionId") : sid / 10;
        if (Exam(exam) == null) return Fail("Exam not found.");
        return Ok(Students(sec).OrderBy(Name).Select(u => new { UserId = u.I("id"), FirstName = Name(u), InstanceUserCode = u.S("roll"), AdmissionNumber = u.S("roll"),
            InstanceSubjectId = sid, SecuredMarks = T("marks").FirstOrDefault(m => m.I("e") == exam && m.I("u") == u.I("id") && m.I("subj") == sid % 10).S("m") }),
            "No students found in this section.");
    }

    static object PostMarks(Rq r)
    {
        int sid = r.I("SubjectId"), exam = r.I("ExamId"), max = Exam(exam) == null ? 0 : MaxMarks(exam, sid);
        if (max == 0 || Subj(sid) == null) return Fail("Please save the exam settings first.", 303);
        JsonArray rows;
        try { rows = JsonNode.Parse(r.S("JSONString")) as JsonArray; } catch (JsonException) { rows = null; }
        if (rows == null) return Fail("The marks list could not be read.", 303);
        var marks = rows.OfType<JsonObject>().Select(x => (u: User(x.I("Id")), m: x.S("SM").Trim())).Where(x => x.u != null).ToList();
        foreach (var (u, m) in marks)
            if (m != "" && !m.Equals("AB", StringComparison.OrdinalIgnoreCase) && (!double.TryParse(m, out var v) || v < 0 || v > max))
                return Fail($"Marks for {Name(u)} should be between 0 and {max}.", 303);
        int pub = r.I("IsPublished") == 1 ? 1 : 0;
        foreach (var (u, m) in marks)
        {
            Del("marks", x => x.I("e") == exam && x.I("u") == u.I("id") && x.I("subj") == sid % 10);
            if (m != "") Add("marks", new JsonObject { ["e"] = exam, ["u"] = u.I("id"), ["subj"] = sid % 10, ["m"] = m.ToUpperInvariant(), ["pub"] = pub, ["by"] = r.I("UserId") });
        }
        return Done(pub == 1 ? $"Marks posted for {marks.Count(x => x.m != "")} students." : "Marks saved as draft.");
    }
}
