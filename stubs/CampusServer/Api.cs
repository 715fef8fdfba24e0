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
    static readonly Dictionary<string, Func<ApiRequest, object>> Routes = new()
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
        ["feesummary"] = r => !r.Has("intId") ? AcademicYears(r) : r.Int("Type") == 3 ? FeeClasses(r) : r.Has("uId") ? FeeStudents(r) : FeeByClass(r),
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

    static int InstId => Db["institute"].Int("InstanceId");
    // for the endpoints that take the institute as "id" (any case)
    static bool OtherInstitute(ApiRequest r) => r.Int("id") != InstId;
    static void Del(string table, Func<JsonObject, bool> match) { var a = Arr(table); foreach (var o in Table(table).Where(match).ToList()) a.Remove(o); }

    // ------------------------------------------------------------------ institute, login, OTP, profile

    static object Institute(ApiRequest r)
    {
        var code = Regex.Replace(r.Text("Name"), @"-driver\s*$", "", RegexOptions.IgnoreCase).Trim();
        return code.Equals(Db["institute"].Text("InstanceCode"), StringComparison.OrdinalIgnoreCase) ? Env(200, "Success", new[] { InstituteInfo(r) }) : Fail("Invalid institute code.");
    }
    static object InstituteInfo(ApiRequest r)
    {
        var i = Db["institute"];
        return new { InstanceId = InstId, InstanceName = i.Text("InstanceName"), InstanceLogoURL = r.Url(i.Text("InstanceLogoURL")), InstanceCode = i.Text("InstanceCode"),
            InstanceType = i.Text("InstanceType"), BaseURL = i.Text("BaseURL"), Country = i.Text("Country") };
    }

    static IEnumerable<JsonObject> ByMobile(string mobile) { var m = Digits(mobile); return Table("users").Where(u => m.Length > 0 && Digits(u.Text("mobile")) == m); }

    static object ValidateUser(ApiRequest r) => Ok(ByMobile(r.Text("Mobile")).Select(u => new { UserId = u.Int("id"), InstanceId = InstId, FirstName = u.Text("fn"), LastName = u.Text("ln"),
        RoleName = u.Text("role"), InstanceClassificationId = Sec(u.Int("sec")).cls.Int("id"), InstanceSubClassificationId = u.Int("sec") }), "No user found.");

    static object Otp(ApiRequest r)
    {
        if (!ByMobile(r.Text("Mobile")).Any()) return Fail("Mobile number is not registered.");
        var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        Log($"SMS to {r.Text("Mobile")}: your OTP is {code}");
        return Env(200, "OTP sent to " + r.Text("Mobile") + ".", new[] { code });
    }

    static object Device(ApiRequest r)
    {
        var u = User(r.Int("UserId"));
        if (u == null) return Fail("Selected user not found.");
        Del("devices", d => d.Int("u") == u.Int("id") && d.Text("sim") == r.Text("SIMID"));
        if (r.Int("Type") != 1) return Done("Device removed.");
        Add("devices", new JsonObject { ["u"] = u.Int("id"), ["device"] = r.Text("DeviceID"), ["sim"] = r.Text("SIMID"), ["type"] = r.Text("DeviceType"), ["version"] = r.Text("Version") });
        return Done("Device registered.");
    }

    static object UserDetail(ApiRequest r)
    {
        var u = User(r.Int("UserId"));
        if (u == null) return Fail("User not found.");
        string role = u.Text("role"); int id = u.Int("id"), sec = u.Int("sec");
        var (c, s) = Sec(sec);
        var dob = DateTime.TryParse(u.Text("dob"), out var b) ? b : u["date"] != null ? u.RowDate() : (DateTime?)null;
        var family = ByMobile(u.Text("mobile")).ToList();
        // menu names in the request's LanguageCode ("menusHIN"), English where none is given
        string MenuName(int m) => (Db["menus" + r.Text("LanguageCode").ToUpperInvariant()]?[m.ToString()] ?? Db["menus"][m.ToString()])?.ToString() ?? "";
        var menu = (Db["roles"][role] as JsonArray ?? []).Select((m, i) => Num(m.ToString())).Select((m, i) => new { InstanceMobileMenuId = m, RoleId = id,
            MenuTypeID = m, MenuName = MenuName(m), MenuDescription = MenuName(m), MenuURL = "", ImageURL = r.Url("~/files/logo.png"),
            DisplayOrder = i + 1, RoleName = role, Batch = m == 1 || m == 3 ? Visible(u, m == 3).Count(n => !Read(u, n)) : 0, MenuTextColor = "#1B5E20" });
        return Env(200, "Success", new[] { new {
            UserList = family.Select(x => new { UserId = x.Int("id"), Name = Name(x) }), MenuDetails = menu,
            // the request's LanguageCode is the selected one, the first where none is given
            LanguageList = Table("languages").Select((l, i) => new { InstanceLanguageId = l.Int("id"), LanguageName = l.Text("name"), LanguageCode = l.Text("code"), DisplayOrder = i + 1,
                Selected = (r.Has("LanguageCode") ? l.Text("code").Equals(r.Text("LanguageCode"), StringComparison.OrdinalIgnoreCase) : i == 0) ? 1 : 0 }),
            UserId = id, InstanceId = InstId, Name = Name(u), InstituteName = Db["institute"].Text("InstanceName"), RoleName = role.ToUpperInvariant(), Class = c.Text("name"),
            Section = c == null ? "" : SecName(sec), MobilePhone = u.Text("mobile"), Email = u.Text("fn").ToLowerInvariant() + "@" + Db["institute"].Text("BaseURL"),
            RoleNumber = u.Text("roll"), Photo = r.Url("~/files/prize.png"), Address = u.Text("address"), DOB = dob.HasValue ? Dmy(dob.Value) : "", LogOut = 1, ForceLogOut = u.Int("forceLogout"),
            MenuBackground = "", FrontPageText = "Welcome to " + Db["institute"].Text("InstanceName"), ClassificationName = "Class", SubClassificationName = "Section",
            ShowMultipleProfile = family.Count > 1 ? 1 : 0, ShowInstituteFlag = Db["institute"].Text("ShowInstituteFlag") == "true", LogoURL = r.Url(Db["institute"].Text("InstanceLogoURL")), BloodGroup = u.Text("blood"),
            showbirthdayflag = dob?.Month == Today.Month && dob?.Day == Today.Day ? 1 : 0, BirthdayURL = r.Url($"~/web/birthday-{id}"),
            EditProfileLinkName = "Edit Profile", EditProfileURL = r.Url($"~/web/profile-{id}"), EnableeditProfile = 1, AlertMessage = u.Text("alert"), ShowMessage = u["alert"] != null ? 1 : 0 } });
    }

    static object UserInstitute(ApiRequest r)
    {
        var u = User(r.Int("UserId"));
        if (u == null) return Fail("User not found.");
        var (c, s) = Sec(u.Int("sec"));
        return Env(200, "Success", new[] { new { InstanceId = InstId, InstituteName = Db["institute"].Text("InstanceName"), SelectedInstitute = 1, LocationId = 1,
            LocationName = Db["institute"].Text("Location"), ClassificationName = c.Text("name"), SubClassificationName = s.Text("name") } });
    }

    // ------------------------------------------------------------------ notices and circulars

    static string TypeName(int type) => Table("noticeTypes").FirstOrDefault(t => t.Int("id") == type).Text("name");
    static bool IsCircular(JsonObject n) => TypeName(n.Int("type")) == "Circular";
    static DateTime Until(JsonObject n) => DateTime.TryParse(n.Text("until"), out var d) ? d : n.RowDate().AddDays(60);

    // Who a notice is for: everyone, or the classes / sections / staff it was posted to.
    static bool Sees(JsonObject n, JsonObject u)
    {
        if (n.Text("all") == "true") return true;
        var ids = (n["ids"] as JsonArray ?? []).Select(x => Num(x.ToString())).ToList();
        return n.Int("post") switch
        {
            1 => true,
            2 => ids.Contains(Sec(u.Int("sec")).cls.Int("id")),
            3 => ids.Contains(u.Int("sec")),
            4 => ids.Contains(u.Int("id")),
            _ => false,
        };
    }
    static IEnumerable<JsonObject> Visible(JsonObject u, bool circulars) => Table("notices")
        .Where(n => IsCircular(n) == circulars && Sees(n, u) && n.RowDate() <= Today && Until(n) >= Today).OrderByDescending(n => n.RowDate()).ThenByDescending(n => n.Int("id"));
    static bool Read(JsonObject u, JsonObject n) => Table("acks").Any(a => a.Text("kind") == "notice" && a.Int("u") == u.Int("id") && a.Int("id") == n.Int("id"));

    static string Ext(string url) { var e = Path.GetExtension(url ?? ""); return e.Length > 1 ? e[1..].ToLowerInvariant() : ""; }
    static int FileType(string url) => Ext(url) switch
    {
        "" => 0, "png" or "jpg" or "jpeg" or "gif" or "bmp" or "webp" => 1, "mp3" or "wav" or "m4a" or "aac" or "amr" => 3, "mp4" or "3gp" or "mov" or "avi" or "mkv" => 4, _ => 2,
    };

    static object NoticeItem(ApiRequest r, JsonObject n, JsonObject u)
    {
        var file = r.Url(n.Text("file"));
        return new { InstanceId = InstId, UserId = u?.Int("id") ?? 0, ENoticeId = n.Int("id"), Subject = n.Text("subject"), Description = n.Text("text"), CategoryName = TypeName(n.Int("type")),
            CreatedDate = Dmy(n.RowDate()), StartDate = Dmy(n.RowDate()), ExpiryDate = Dmy(Until(n)), Document = file, Document1 = "", Document2 = "", FileType = FileType(file),
            FileType1 = 0, FileType2 = 0, FileExtension = Ext(file), FileExtension1 = "", FileExtension2 = "", FileName1 = Path.GetFileName(file), FileName2 = "",
            FileName3 = "", ReadStatus = u != null && Read(u, n) ? "Read" : "Unread", CreatedMonth = n.RowDate().ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture),
            EnableMonth = "1", CreatedBy = Name(User(n.Int("by"))) };
    }

    // Enotices/{UserId}, ECirculars/{UserId}, and the (unused) Enotices?ID=&UserId= / ECirculars?ID=&UserId=
    static object Notices(ApiRequest r, bool circulars)
    {
        var u = User(r.Id.Length > 0 ? Num(r.Id) : r.Int("UserId"));
        if (u == null) return Fail("User not found.");
        return Ok(Visible(u, circulars).Where(n => r.Id.Length > 0 || n.Int("id") == r.Int("ID")).Select(n => NoticeItem(r, n, u)), circulars ? "No circulars found." : "No news found.");
    }

    static object Ack(ApiRequest r, string kind)
    {
        int u = r.Int("UserId"), id = r.Int("ID");
        if (User(u) == null) return Fail("User not found.");
        if (!Table(kind switch { "exam" => "exams", "webinar" => "webinars", _ => "notices" }).Any(x => x.Int("id") == id)) return Fail("Record not found.");
        if (!Table("acks").Any(a => a.Text("kind") == kind && a.Int("u") == u && a.Int("id") == id))
            Add("acks", new JsonObject { ["kind"] = kind, ["u"] = u, ["id"] = id, ["date"] = Iso(DateTime.Now) });
        return Done("Acknowledged.");
    }

    static object NoticeSetup(ApiRequest r)
    {
        object Target(string id, string name, IEnumerable<(int, string)> data) => new { PostTypeID = id, PostTypeName = name,
            PostData = data.Select(d => new { DataID = d.Item1.ToString(), DataName = d.Item2, IsSelected = false }) };
        return Env(200, "Success", new[] { new {
            NoticeType = Table("noticeTypes").Select(t => new { NoticeTypeID = t.Text("id"), NoticeTypeName = t.Text("name") }),
            PostFor = new[] { Target("1", "All", []),
                Target("2", "Class", Table("classes").Select(c => (c.Int("id"), c.Text("name")))),
                Target("3", "Section", Table("classes").SelectMany(Sections).Select(s => (s.Int("id"), SecName(s.Int("id"))))),
                Target("4", "Staff", Table("users").Where(u => u.Text("role") is "Teacher" or "Management").Select(u => (u.Int("id"), Name(u)))) },
            InstanceId = InstId.ToString() } });
    }

    static object MyNotices(ApiRequest r) => Ok(Table("notices").Where(n => n.Int("by") == r.Int("ID")).OrderByDescending(n => n.RowDate()).ThenByDescending(n => n.Int("id"))
        .Select(n => NoticeItem(r, n, null)), "No notices posted yet.");

    static object PostNotice(ApiRequest r)
    {
        string subject = r.Has("Subject") ? r.Text("Subject") : r.Text("Sub"), text = r.Has("Description") ? r.Text("Description") : r.Text("Desc");
        int type = r.Has("NoticeTypeId") ? r.Int("NoticeTypeId") : r.Int("TypeId"), id = r.Int("ENoticeId"), by = r.Int("UserID");
        if (subject == "" || TypeName(type) == "") return Fail("Please enter the notice type and subject.");
        var start = Date(r.Text("SDate")) ?? Today;
        var end = Date(r.Text("EDate")) ?? start.AddDays(30);
        if (end < start) return Fail("The end date is before the start date.");
        if (Table("notices").Any(n => n.Int("id") != id && n.Int("by") == by && n.Text("subject").Equals(subject, StringComparison.OrdinalIgnoreCase) && n.RowDate() == start))
            return Env(200, "Success", new[] { new { ENoticeId = id, Description = "A notice with this subject is already posted for that day." } });
        var notice = Table("notices").FirstOrDefault(n => id > 0 && n.Int("id") == id && n.Int("by") == by);
        if (id > 0 && notice == null) return Fail("Notice not found.");
        notice ??= Add("notices", new JsonObject { ["id"] = NextId("notices", 501) });
        notice["type"] = type; notice["subject"] = subject; notice["text"] = text; notice["date"] = Ymd(start); notice["until"] = Ymd(end); notice["by"] = by;
        if (r.Text("Doc").Length > 0 && r.Text("Doc") != "null")
        {
            try
            {
                var name = $"n{notice.Int("id")}-" + Regex.Replace(Path.GetFileName(r.Text("FileName")), "[^A-Za-z0-9._-]", "_");
                Uploads[name] = Convert.FromBase64String(r.Text("Doc"));
                notice["file"] = "~/files/" + name;
            }
            catch (FormatException) { return Fail("The attachment could not be read."); }
        }
        return Env(200, "Success", new[] { new { ENoticeId = notice.Int("id"), Description = id > 0 ? "Notice updated successfully." : "Notice saved successfully." } });
    }

    static object PostNoticeTarget(ApiRequest r)
    {
        var n = Table("notices").FirstOrDefault(x => x.Int("id") == r.Int("NoticeID"));
        if (n == null) return Fail("Notice not found.");
        var ids = r.Text("PostTypeIds").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Num).Where(x => x > 0).ToList();
        bool all = r.Is("ForAll", "True") || r.Int("PostType") == 1;
        if (!all && ids.Count == 0) return Fail("Please select a notice target.");
        n["post"] = r.Int("PostType"); n["all"] = all; n["ids"] = new JsonArray(ids.Select(x => (JsonNode)x).ToArray());
        var audience = Table("users").Where(u => Sees(n, u)).ToList();
        if (r.Is("SMS", "True"))
            foreach (var m in audience.Select(u => u.Text("mobile")).Distinct()) Log($"SMS to {m}: {n.Text("subject")}");
        return Env(200, "Success", new[] { new { ENoticeId = n.Int("id"), Description = $"Notice posted to {audience.Count} users." } });
    }

    // ------------------------------------------------------------------ homework

    static object HomeworkItem(ApiRequest r, JsonObject h, int user)
    {
        var (c, s) = Sec(h.Int("sec"));
        var subject = Subj(h.Int("subj")).Text("name");
        return new { InstanceId = InstId, Details = h.Text("text"), Homework = h.Text("text"), SubjectId = SecSubj(h.Int("sec"), h.Int("subj")), SubjectName = subject, Subject = subject,
            UserId = user, InstanceClassificationId = c.Int("id"), InstanceSubClassificationId = h.Int("sec"), ClassificationName = c.Text("name"), SubClassificationName = s.Text("name"),
            Date = Iso(h.RowDate()), DocumentName = r.Url(h.Text("file")) };
    }

    // HomeWork/{UserId} (all) and HomeWork?id={UserId}&HomeWorkDate=MM/dd/yyyy (one day)
    static object Homework(ApiRequest r)
    {
        var u = User(r.Id.Length > 0 ? Num(r.Id) : r.Int("id"));
        if (u == null || u.Int("sec") == 0) return Fail("No homework found.");
        var day = r.Id.Length > 0 ? null : Date(r.Text("HomeWorkDate"));
        return Ok(Table("homework").Where(h => h.Int("sec") == u.Int("sec") && (day == null || h.RowDate() == day)).OrderByDescending(h => h.RowDate()).ThenBy(h => h.Int("subj"))
            .Select(h => HomeworkItem(r, h, u.Int("id"))), "No homework found.");
    }

    // The subjects a teacher teaches (management: all), by class and section.
    static IEnumerable<JsonObject> TaughtBy(JsonObject u) => Table("subjects").Where(s => u?.Text("role") != "Teacher" || s.Int("teacher") == u.Int("id"));

    static object StaffClasses(ApiRequest r)
    {
        var u = User(Num(r.Id));
        if (u == null || u.Text("role") is "Student" or "Driver") return Fail("No classes found.");
        return Ok(Table("classes").Select(c => new { ClassificationName = c.Text("name"), InstanceClassificationId = c.Int("id"), InstanceId = InstId, UserId = u.Int("id"),
            Section = Sections(c).Select(s => new { SubClassficationName = s.Text("name"), InstanceSubClassificationId = s.Int("id"),
                Subject = TaughtBy(u).Select(sub =>
                {
                    var last = Table("homework").Where(h => h.Int("sec") == s.Int("id") && h.Int("subj") == sub.Int("id")).OrderBy(h => h.RowDate()).LastOrDefault();
                    return new { SubjectId = SecSubj(s.Int("id"), sub.Int("id")), SubjectName = sub.Text("name"), Date = last == null ? "" : Dmy(last.RowDate()), Description = last.Text("text") };
                }) }) }), "No classes found.");
    }

    static object PostHomework(ApiRequest r)
    {
        int sid = r.Int("SubjectId"), sec = sid / 10;
        if (Sec(sec).cls == null || Subj(sid) == null) return Fail("Subject not found.");
        if (r.Text("Msg") == "") return Fail("Please enter the homework.");
        var hw = Table("homework").FirstOrDefault(h => h.Int("sec") == sec && h.Int("subj") == sid % 10 && h.RowDate() == Today)
              ?? Add("homework", new JsonObject { ["sec"] = sec, ["subj"] = sid % 10, ["date"] = Ymd(Today) });
        hw["text"] = r.Text("Msg"); hw["by"] = r.Int("UserId");
        return Done("Homework posted successfully");
    }

    // ------------------------------------------------------------------ attendance

    static object AttendanceOf(JsonObject u)
    {
        var days = Table("attendance").Where(a => a.Int("u") == u.Int("id")).GroupBy(a => a.Text("date")).ToList();
        double present = days.Sum(d => d.Average(a => a.Int("p")));
        var today = days.FirstOrDefault(d => d.Key == Ymd(Today));
        var reason = today?.Where(a => a.Int("p") == 0).Select(a => Table("attendanceTypes").FirstOrDefault(t => t.Int("id") == a.Int("t")).Text("desc")).FirstOrDefault(x => x != "");
        var status = today == null ? "Not marked" : today.All(a => a.Int("p") == 1) ? "Present" : today.All(a => a.Int("p") == 0) ? "Absent" : "Half day";
        var (c, s) = Sec(u.Int("sec"));
        return new { InstanceId = InstId, UserId = u.Int("id"), Name = Name(u), Subject = "", ClassificationName = c.Text("name"), SubClassificationName = s.Text("name"),
            TotalWorkingDay = days.Count.ToString(), TotalPresentDays = Fmt(present), Percentage = (days.Count == 0 ? 0 : present * 100 / days.Count).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
            TodayDate = Dmy(Today), TodayStatus = reason == null ? status : $"{status} ({reason})" };
    }

    static object StudentAttendance(ApiRequest r)
    {
        var u = User(Num(r.Id));
        return u?.Text("role") == "Student" ? Env(200, "Success", new[] { AttendanceOf(u) }) : Fail("No attendance found for this student.");
    }

    static object Absentees(ApiRequest r) => OtherInstitute(r) ? Fail("Institute not found.") : Ok(Students().Where(u => Table("attendance").Any(a => a.Int("u") == u.Int("id") && a.Text("date") == Ymd(Today) && a.Int("p") == 0))
        .Select(AttendanceOf), "No absentees today.");

    static object AttendanceSummary(ApiRequest r) => Ok(Table("classes").SelectMany(c => Sections(c).Select(s =>
    {
        var kids = Students(s.Int("id")).Select(u => u.Int("id")).ToHashSet();
        var recs = Table("attendance").Where(a => kids.Contains(a.Int("u"))).GroupBy(a => (a.Int("u"), a.Text("date"))).Select(g => g.Average(a => a.Int("p"))).ToList();
        int working = Table("attendance").Where(a => kids.Contains(a.Int("u"))).Select(a => a.Text("date")).Distinct().Count();
        return new { InstanceId = InstId.ToString(), UserId = 0, Name = SecName(s.Int("id")), ClassificationName = c.Text("name"), SubClassificationName = s.Text("name"),
            TotalWorkingDay = working.ToString(), TotalPresentDays = Fmt(kids.Count == 0 ? 0 : recs.Sum() / kids.Count),
            Percentage = (recs.Count == 0 ? 0 : recs.Average() * 100).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), TodayDate = Dmy(Today), TodayStatus = "" };
    })), "No attendance found.");

    static object StaffAttendanceClasses(ApiRequest r)
    {
        var u = User(Num(r.Id));
        if (u == null || u.Text("role") is "Student" or "Driver") return Fail("No classes found.");
        return Ok(Table("classes").Select(c => new { ClassficationName = c.Text("name"), Date = Dmy(Today), IsHoliday = Table("holidays").Any(h => h.Int("cls") == c.Int("id") && h.RowDate() == Today) ? 1 : 0,
            Section = Sections(c).Select(s => new { SubClassficationName = s.Text("name"), InstanceSubClassificationId = s.Int("id"),
                Subject = TaughtBy(u).Select(x => new { SubjectId = SecSubj(s.Int("id"), x.Int("id")), SubjectName = x.Text("name"), Date = Dmy(Today), Description = "" }) }),
            Slot = Table("slots").Select(x => new { SlotID = x.Int("id"), SlotName = x.Text("name") }), UserId = u.Int("id"), InstanceId = InstId,
            InstanceClassificationId = c.Int("id"), AttendanceType = Table("attendanceTypes").Select(t => t.Text("desc")) }), "No classes found.");
    }

    static object AttendanceTypes(ApiRequest r) => User(r.Int("UserId")) == null ? Fail("User not found.") : Ok(Table("attendanceTypes").Select(t => new { AttendanceTypeId = t.Int("id"), AttendanceType = t.Text("name"), Description = t.Text("desc"), Ispresent = 0 }), "No records found.");

    static object AttendanceStudents(ApiRequest r) => Ok(Students(r.Int("ClassID")).OrderBy(Name).Select(u =>
    {
        var rec = Table("attendance").Where(a => a.Int("u") == u.Int("id") && a.Text("date") == Ymd(Today) && (a.Int("slot") == r.Int("SlotID") || a.Int("slot") == 0)).LastOrDefault();
        return new { UserId = u.Int("id"), Name = Name(u), AdmissionNumber = u.Text("roll"), AttendanceDate = Dmy(Today), IsPresent = rec == null ? 1 : rec.Int("p"),
            AttendanceID = rec?.Int("id") ?? 0, Attendancetype = rec?.Int("t") ?? 0 };
    }), "No students found in this section.");

    static object PostAttendance(ApiRequest r)
    {
        JsonArray rows;
        try { rows = JsonNode.Parse(r.Text("JSONString")) as JsonArray; } catch (JsonException) { rows = null; }
        if (rows == null) return Fail("The attendance list could not be read.");
        int slot = r.Int("Slot"), n = 0;
        foreach (var row in rows.OfType<JsonObject>())
        {
            int id = row.Int("ID");
            if (User(id)?.Text("role") != "Student") continue;
            Del("attendance", a => a.Int("u") == id && a.Text("date") == Ymd(Today) && (a.Int("slot") == slot || a.Int("slot") == 0));
            Add("attendance", new JsonObject { ["id"] = NextId("attendance", 1), ["u"] = id, ["date"] = Ymd(Today), ["slot"] = slot, ["p"] = row.Int("P") == 1 ? 1 : 0,
                ["t"] = row.Int("P") == 1 ? 0 : row.Int("TId"), ["by"] = r.Int("UserId") });
            n++;
        }
        return n == 0 ? Fail("No students in the attendance list.") : Done($"Attendance posted for {n} students.");
    }

    // Classes with their sections (and, for the report trees, students and exams).
    static IEnumerable<object> ClassTree(ApiRequest r, Func<JsonObject, object> extra) => Table("classes").Select(c => new { ClassificationName = c.Text("name"),
        InstanceClassificationId = c.Int("id"), InstanceId = InstId, UserId = 0, Section = Sections(c).Select(s => extra?.Invoke(s)
            ?? new { InstanceSubClassificationId = s.Int("id"), SubClassficationName = s.Text("name") }) });

    // Report?ID=&Attendance=True (attendance report tree) and Report/{UserId} (result report tree)
    static object ClassReport(ApiRequest r, bool results) => Ok(ClassTree(r, s => new { SubClassficationName = s.Text("name"), InstanceSubClassificationId = s.Int("id"),
        Student = Students(s.Int("id")).OrderBy(Name).Select(u => new { UserId = u.Int("id"), Name = Name(u) }),
        Exams = results ? Table("exams").Select(e => (object)new { ExamId = e.Text("id"), ExamName = e.Text("name") }) : [] }), "No classes found.");

    // ------------------------------------------------------------------ exams, marks, results

    static JsonObject Exam(int id) => Table("exams").FirstOrDefault(e => e.Int("id") == id);
    static JsonObject Setting(int exam, int sid) => Table("examSettings").LastOrDefault(x => x.Int("e") == exam && x.Int("sid") == sid);
    static int MaxMarks(int exam, int sid) => Setting(exam, sid)?.Int("max") ?? Exam(exam).Int("max");
    static (string, string) Grade(double pct) => pct >= 91 ? ("A1", "10") : pct >= 81 ? ("A2", "9") : pct >= 71 ? ("B1", "8") : pct >= 61 ? ("B2", "7")
        : pct >= 51 ? ("C1", "6") : pct >= 41 ? ("C2", "5") : pct >= 33 ? ("D", "4") : ("E", "0");
    static IEnumerable<JsonObject> MarksOf(int exam, int user, bool published) => Table("marks").Where(m => m.Int("e") == exam && m.Int("u") == user && (!published || m.Int("pub") == 1)).OrderBy(m => m.Int("subj"));

    static object ExamResults(ApiRequest r, bool own)
    {
        var u = User(r.Int("UserId"));
        if (u == null) return Fail("No records found.");
        return Ok(Table("exams").Where(e => MarksOf(e.Int("id"), u.Int("id"), true).Any()).OrderByDescending(e => e.RowDate()).Select((e, i) =>
        {
            int id = e.Int("id");
            var rows = MarksOf(id, u.Int("id"), true).Select(m =>
            {
                int max = MaxMarks(id, SecSubj(u.Int("sec"), m.Int("subj")));
                bool numeric = double.TryParse(m.Text("m"), out var v);
                var (grade, points) = numeric ? Grade(v * 100 / Math.Max(1, max)) : ("-", "0");
                return (pct: numeric ? v * 100 / Math.Max(1, max) : 0, row: new { ExamID = id, Subject = Subj(m.Int("subj")).Text("name"), Marks = m.Text("m"), Grade = grade, Points = points });
            }).ToList();
            double avg = rows.Average(x => x.pct);
            var comments = avg >= 80 ? "Excellent work." : avg >= 60 ? "Good, keep it up." : avg >= 40 ? "Satisfactory; more practice needed." : "Needs improvement.";
            int ack = Table("acks").Any(a => a.Text("kind") == "exam" && a.Int("u") == u.Int("id") && a.Int("id") == id) ? 1 : 0;
            return own ? (object)new { ExamName = e.Text("name"), ExamID = id, Comments = comments, AckFlag = 1, showflag = ack, Results = rows.Select(x => x.row),
                    InstanceId = InstId, UserID = u.Int("id"), DisplayOrder = i + 1, ShowGrade = 1 }
                : new { ExamID = id.ToString(), ExamName = e.Text("name"), Comments = comments, Results = rows.Select(x => x.row), InstanceId = InstId.ToString(),
                    UserID = u.Int("id").ToString(), DisplayOrder = i + 1 };
        }), "No records found.");
    }

    static object ExamsForSubject(ApiRequest r)
    {
        int sid = r.Int("SubjectId"), sec = sid / 10;
        if (Sec(sec).cls == null || Subj(sid) == null) return Fail("Subject not found.");
        var kids = Students(sec).Select(u => u.Int("id")).ToHashSet();
        return Ok(Table("exams").OrderBy(e => e.RowDate()).Select(e =>
        {
            var set = Setting(e.Int("id"), sid);
            bool published = Table("marks").Any(m => m.Int("e") == e.Int("id") && m.Int("subj") == sid % 10 && kids.Contains(m.Int("u")) && m.Int("pub") == 1);
            var held = set != null && DateTime.TryParse(set.Text("date"), out var d) ? d : e.RowDate();
            return new { ExamId = e.Int("id"), ExamName = e.Text("name"), MaxMarks = MaxMarks(e.Int("id"), sid).ToString(), PassMarks = (set?.Int("pass") ?? e.Int("pass")).ToString(),
                DateConducted = Ymd(held), ShowConductedDetails = published ? 2 : 1, EnableNext = 1,
                Message = e.RowDate() > Today ? $"{e.Text("name")} is scheduled for {Dmy(e.RowDate())}." : "" };
        }), "No exams found.");
    }

    static object SaveExamSetting(ApiRequest r)
    {
        int exam = r.Int("ExamId"), sid = r.Int("SubId"), max = r.Int("mMarks"), pass = r.Int("pMarks");
        if (Exam(exam) == null || Subj(sid) == null || Sec(sid / 10).cls == null) return Fail("Exam or subject not found.");
        if (max <= 0 || pass < 0 || pass > max) return Fail("Maximum Marks should be greater than Pass Marks.");
        var kids = Students(sid / 10).Select(u => u.Int("id")).ToHashSet();
        if (Table("marks").Any(m => m.Int("e") == exam && m.Int("subj") == sid % 10 && kids.Contains(m.Int("u")) && Num(m.Text("m")) > max))
            return Fail($"Marks already entered are more than {max}.");
        Del("examSettings", x => x.Int("e") == exam && x.Int("sid") == sid);
        Add("examSettings", new JsonObject { ["e"] = exam, ["sid"] = sid, ["max"] = max, ["pass"] = pass, ["date"] = Ymd(Date(r.Text("Date")) ?? Today), ["by"] = r.Int("creBy") });
        return Done("Exam settings saved.");
    }

    static object MarkSheet(ApiRequest r)
    {
        int sid = r.Int("SubjectId"), exam = r.Int("ExamId"), sec = r.Has("SectionId") ? r.Int("SectionId") : sid / 10;
        if (Exam(exam) == null) return Fail("Exam not found.");
        return Ok(Students(sec).OrderBy(Name).Select(u => new { UserId = u.Int("id"), FirstName = Name(u), InstanceUserCode = u.Text("roll"), AdmissionNumber = u.Text("roll"),
            InstanceSubjectId = sid, SecuredMarks = Table("marks").FirstOrDefault(m => m.Int("e") == exam && m.Int("u") == u.Int("id") && m.Int("subj") == sid % 10).Text("m") }),
            "No students found in this section.");
    }

    static object PostMarks(ApiRequest r)
    {
        int sid = r.Int("SubjectId"), exam = r.Int("ExamId"), max = Exam(exam) == null ? 0 : MaxMarks(exam, sid);
        if (max == 0 || Subj(sid) == null) return Fail("Please save the exam settings first.", 303);
        JsonArray rows;
        try { rows = JsonNode.Parse(r.Text("JSONString")) as JsonArray; } catch (JsonException) { rows = null; }
        if (rows == null) return Fail("The marks list could not be read.", 303);
        var marks = rows.OfType<JsonObject>().Select(x => (u: User(x.Int("Id")), m: x.Text("SM").Trim())).Where(x => x.u != null).ToList();
        foreach (var (u, m) in marks)
            if (m != "" && !m.Equals("AB", StringComparison.OrdinalIgnoreCase) && (!double.TryParse(m, out var v) || v < 0 || v > max))
                return Fail($"Marks for {Name(u)} should be between 0 and {max}.", 303);
        int pub = r.Int("IsPublished") == 1 ? 1 : 0;
        foreach (var (u, m) in marks)
        {
            Del("marks", x => x.Int("e") == exam && x.Int("u") == u.Int("id") && x.Int("subj") == sid % 10);
            if (m != "") Add("marks", new JsonObject { ["e"] = exam, ["u"] = u.Int("id"), ["subj"] = sid % 10, ["m"] = m.ToUpperInvariant(), ["pub"] = pub, ["by"] = r.Int("UserId") });
        }
        return Done(pub == 1 ? $"Marks posted for {marks.Count(x => x.m != "")} students." : "Marks saved as draft.");
    }
}
