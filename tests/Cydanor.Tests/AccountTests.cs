/*
 * Drives the app through text commands to Phone.Run and checks the screen text each command
 * returns. It covers the institute and mobile steps, the OTP checks, the menu for each role,
 * profile and language switching, logout, pushes and push-token registration. Every test first
 * calls Phone.Fresh, directly or through ToOtpPage, or Phone.LoginAs. Several tests also read
 * stored preferences through IUserPreferences or the shared Session.Instance, to check what is
 * kept across Phone.Shell.Restart. The helpers at the top carry a test to the OTP page, read a
 * preference and take a screen's title line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using Cydanor.Business;
using Xamarin.Forms;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>Getting in, the menu, the profile and the account, as the shell drives them.</summary>
    public class AccountTests
    {
        /// <summary>
        /// Types the institute code into entry #2 and searches, then types the number into the
        /// element Phone.Number gives for the "Enter Mobile No." placeholder, and submits. It
        /// returns whatever screen follows Submit: the OTP page for a known number, or the "No user
        /// found." alert that LoginMistakesGetTheirMessages expects for an unknown one.
        /// </summary>
        static string ToOtpPage(string mobile)
        {
            Phone.Fresh();
            Phone.Run("type #2 greenfield");
            Phone.Run("tap Search");
            Phone.Run("type " + Phone.Number("Enter Mobile No.") + " " + mobile);
            return Phone.Run("tap Submit");
        }

        /// <summary>
        /// Reads a stored string through the Xamarin.Forms DependencyService, so tests can check
        /// what the app saved, such as UserId being "" after a failed OTP or a logout.
        /// </summary>
        static string Pref(string key) => DependencyService.Get<IUserPreferences>().GetString(key);

        /// <summary>
        /// A screen's first line is its title, written "== Page Title", and the tests compare it
        /// exactly.
        /// </summary>
        static string Title(string screen) => screen.Split(Environment.NewLine)[0];

        // The empty and the valid institute code: GettingInTests
        [Fact]
        public void DriverCodeLogsTheDriverIn()
        {
            // The driver logs in under its own institute code, greenfield-driver, and gets the Bus
            // Trip tile and the DRIVER label; the session's Role is expected to be 5 for this
            // login.
            var menu = Phone.LoginAs("9876500003", institute: "greenfield-driver");
            Assert.Contains("label \"Bus Trip\"", menu);
            Assert.Contains("label \"DRIVER\"", menu);
            Assert.Equal(5, Session.Instance.Role);
        }

        [Fact]
        public void MobileNumberRequestsTheOtp()
        {
            Phone.Fresh();
            Phone.Run("type #2 greenfield");
            Assert.Contains("label \"Greenfield Public School\"", Phone.Run("tap Search"));
            // Submit with the mobile entry still empty gives an alert, which must be answered
            // before the number can be typed.
            Assert.Contains("alert \"Please enter mobile no.\"", Phone.Run("tap Submit"));
            Phone.Run("answer OK");
            Phone.Run("type " + Phone.Number("Enter Mobile No.") + " 9876500001");
            Assert.Contains("== OTP Verification", Phone.Run("tap Submit"));
            // Only the start of Phone.Sms is compared, because the code in it changes with each
            // request.
            Assert.StartsWith("SMS to 9876500001: your OTP is", Phone.Sms);
        }

        // A wrong code forgets the login but keeps the institute
        [Fact]
        public void OtpIsCheckedRegeneratedAndLeadsToTheMenu()
        {
            ToOtpPage("9876500001");
            var first = Phone.Otp;
            Phone.Run("type #2 000000");
            Assert.Contains("alert \"OTP verification failed.\"", Phone.Run("tap VERIFY"));
            Phone.Run("answer OK");
            Assert.Equal("", Pref("UserId"));
            Assert.Equal("http://www.greenfield.example/api", Pref("baseurl"));
            // The regenerate tap comes only after 180 seconds have passed in the shell; the new
            // Phone.Otp must differ from the first, and only the new code is typed to verify.
            Phone.Shell.Wait(TimeSpan.FromSeconds(180));
            Phone.Run("tap Regenerate OTP");
            Assert.NotEqual(first, Phone.Otp);
            Phone.Run("type #2 " + Phone.Otp);
            Assert.Contains("label \"Congratulations\"", Phone.Run("tap VERIFY"));
            var menu = Phone.Run("tap CONTINUE");
            Assert.Contains("label \"Priya Sharma\"", menu);
            // After CONTINUE, the success popup must be gone from the menu screen.
            Assert.DoesNotContain("-- popup", menu);
        }

        // The shell's sms is what SMSBroadcastReceiver does; a second OTP page reads its SMS once
        [Fact]
        public void SmsCodeIsReadOnEachOtpPage()
        {
            ToOtpPage("9876500001");
            Phone.Run("sms Your Cydanor OTP is " + Phone.Otp + ". Do not share it.");
            ToOtpPage("9876500002");
            // The entry must hold the second page's code and not the first one's, and CONTINUE
            // must leave no popup behind, so this SMS pushed exactly one success popup.
            var screen = Phone.Run("sms Your Cydanor OTP is " + Phone.Otp + ". Do not share it.");
            Assert.Contains("entry [Enter OTP] \"" + Phone.Otp + "\"", screen);
            Assert.Contains("-- popup OTPSuccessPopup", screen);
            Assert.DoesNotContain("-- popup", Phone.Run("tap CONTINUE"));
        }

        [Fact]
        public void ParentPicksAProfile()
        {
            // A parent with several children sees a profile picker before the menu, with "Select
            // Profile " first and then each child.
            Assert.Contains("picker [] {Select Profile , Asha Kumar, Ravi Kumar, Tara Kumar}", Phone.LoginAs("9876543210"));
            var menu = Phone.Run("pick #3 Ravi Kumar");
            Assert.Contains("label \"Ravi Kumar\"", menu);
            Assert.Contains("label \"Grade 6 A\"", menu);
        }

        [Fact]
        public void SecondStartOpensTheMenu()
        {
            Phone.LoginAs("9876500001");
            // Restart relaunches the app on its stored data; the first screen afterwards is
            // expected to be the institute's menu, not the institute page.
            Phone.Shell.Restart();
            var menu = Phone.Screen;
            Assert.Equal("== Greenfield Public School", Title(menu));
            Assert.Contains("label \"Priya Sharma\"", menu);
            Assert.Contains("label \"Post Homework\"", menu);
        }

        // Tiles, badge and user card; every tile the four roles get opens its page
        [Fact]
        public void MenuShowsTheUserAndEveryTileOpensItsPage()
        {
            var opened = new HashSet<int>();
            // One login per role, the first of them a parent with a chosen profile; the institute
            // is a third item because the driver number logs in with greenfield-driver.
            var logins = new[] { ("9876543210", "Asha Kumar", "greenfield"), ("9876500001", null, "greenfield"), ("9876500002", null, "greenfield"), ("9876500003", null, "greenfield-driver") };
            foreach (var (mobile, profile, institute) in logins)
            {
                var menu = Phone.LoginAs(mobile, profile, institute);
                if (profile != null)
                {
                    var lines = menu.Split(Environment.NewLine);
                    // The line just before "Latest News" must end in a single-digit badge from 1
                    // to 9; it is found by index because the badge carries no text of its own.
                    Assert.Matches("label \"[1-9]\"$", lines[Array.FindIndex(lines, l => l.EndsWith("label \"Latest News\"")) - 1]);
                    Assert.Contains("label \"STUDENT\"", menu);
                    Assert.Contains("label \"Grade 5 A\"", menu);
                }
                // Keeps only tiles whose MenuTypeID was not opened for an earlier role, since
                // HashSet.Add returns false for a repeat; each role must still add at least one
                // new tile.
                var tiles = ((MenuViewModel)Phone.Shell.VisiblePage.BindingContext).MenuList.Where(t => opened.Add(t.MenuTypeID)).Select(t => t.Name).ToList();
                Assert.NotEmpty(tiles);
                foreach (var tile in tiles)
                {
                    var page = Phone.Run("tap " + tile);
                    // A tap that leaves the menu's title in place counts as a tile that opened
                    // nothing.
                    Assert.True(Title(page) != "== Greenfield Public School", tile + " opened nothing");
                    // Dialogs a page raises on opening are answered No until none are left, so
                    // none is still open when the next tile is tapped.
                    while (Phone.Shell.Dialogs.Count > 0)
                        Phone.Run("answer No");
                    // The pop to the menu is posted to Phone.Shell.Loop rather than called from
                    // the test thread, and "show" is run before the next tile is tapped.
                    Phone.Shell.Loop.Post(_ => Phone.Shell.App.MainPage.Navigation.PopToRootAsync(), null);
                    Phone.Run("show");
                }
            }
        }

        [Fact]
        public void MenuShowsTheServersAlert()
        {
            // This number's login brings a message from the server as an alert over the menu, and
            // the alert must be dismissed.
            Assert.Contains("alert \"Fees for Term 2 are due on Friday.\"", Phone.LoginAs("9000000003"));
            Phone.Run("answer OK");
        }

        [Fact]
        public void BirthdayPopupGreetsAndCloses()
        {
            var menu = Phone.LoginAs("9000000004");
            Assert.Contains("-- popup BirthdayWishPopup", menu);
            // The popup's HTML holds an img tag pointing at the server's birthday page, and
            // tapping close.png must leave no popup.
            Assert.Contains("<img src='http://www.greenfield.example/web/birthday-1004'/>", menu);
            Assert.DoesNotContain("-- popup", Phone.Run("tap close.png"));
        }

        [Fact]
        public void MenuSwitchesProfile()
        {
            Phone.LoginAs("9876543210", "Asha Kumar");
            // The profile button's text starts with two spaces, and Phone.Number finds the button
            // by that text; tapping it lists the other children as rows.
            Assert.Contains("row \"Ravi Kumar\"", Phone.Run("tap " + Phone.Number("button \"  Asha Kumar\"")));
            var menu = Phone.Run("tap Ravi Kumar");
            Assert.Contains("button \"  Ravi Kumar\"", menu);
            Assert.Contains("label \"Grade 6 A\"", menu);
            // The restart checks that the switched profile was stored, and not only shown.
            Phone.Shell.Restart();
            Assert.Contains("label \"Ravi Kumar\"", Phone.Screen);
        }

        [Fact]
        public void LanguageSwitchIsStoredAndSentWithLaterRequests()
        {
            Phone.LoginAs("9876543210", "Asha Kumar");
            // ENGLISH is tapped first; HINDI then asks for confirmation, and answering No must
            // keep ENGLISH.
            Phone.Run("tap ENGLISH");
            Assert.Contains("alert \"Do you want to change the language?\" [Yes|No]", Phone.Run("tap HINDI"));
            Assert.Contains("label \"ENGLISH\"", Phone.Run("answer No"));
            Phone.Run("tap HINDI");
            var menu = Phone.Run("answer Yes");
            Assert.Contains("label \"HINDI\"", menu);
            // Yes relabels the menu in Hindi at once, and after a restart the session's language
            // is HIN.
            Assert.Contains("label \"ताज़ा समाचार\"", menu);
            Phone.Shell.Restart();
            Assert.Contains("label \"HINDI\"", Phone.Screen);
            Assert.Equal("HIN", Session.Instance.Language);
        }

        [Fact]
        public void ProfileShowsTheUser()
        {
            // Ravi Kumar's profile shows his roll number, a Class label and his date of birth, and
            // has no "Change profile" option.
            Phone.LoginAs("9876543210", "Ravi Kumar");
            var profile = Phone.Run("tap View Profile");
            Assert.Contains("label \"6A-01\"", profile);
            Assert.Contains("label \"Class:\"", profile);
            Assert.Contains("label \"03/02/2013\"", profile);
            Assert.DoesNotContain("Change profile", profile);
        }

        [Fact]
        public void EditProfileShowsTheServersPage()
        {
            Phone.LoginAs("9876500001");
            Phone.Run("tap View Profile");
            // Edit Profile opens a web view on the server's profile page for this user.
            Assert.Contains("web http://www.greenfield.example/web/profile-2001", Phone.Run("tap Edit Profile"));
        }

        [Fact]
        public void LogoutFromTheProfileAndWhenTheServerForcesIt()
        {
            Phone.LoginAs("9876500001");
            Phone.Run("tap View Profile");
            // The log-out icon leads back to the institute page, and a restart stays there. The
            // number 9000000006 is one the server forces out, so its login also ends there with
            // UserId emptied.
            Assert.Equal("== Institute Verification", Title(Phone.Run("tap log_out_ic.png")));
            Phone.Shell.Restart();
            Assert.Equal("== Institute Verification", Title(Phone.Screen));
            Assert.Equal("== Institute Verification", Title(Phone.LoginAs("9000000006")));
            Assert.Equal("", Pref("UserId"));
        }

        [Fact]
        public void ChangeInstituteLeadsToTheProfileAndIsKeptForTheNextStart()
        {
            Phone.LoginAs("9876543210", "Asha Kumar");
            // Change Institute lists the institutes; Confirm leads back to the profile picker for
            // the same parent, and the pick made there must still hold after a restart.
            Assert.Contains("row \"Greenfield Public School\"", Phone.Run("tap Change Institute"));
            Assert.Contains("picker [] {Select Profile , Asha Kumar, Ravi Kumar, Tara Kumar}", Phone.Run("tap Confirm"));
            Phone.Run("pick #3 Ravi Kumar");
            Phone.Shell.Restart();
            Assert.Contains("label \"Ravi Kumar\"", Phone.Screen);
            Assert.Contains("label \"6A-01\"", Phone.Run("tap View Profile"));
        }

        // The shell's push is what MyFirebaseMessagingService and MainActivity do
        [Fact]
        public void PushOfEachTypeOpensItsScreen()
        {
            Phone.LoginAs("9876543210", "Asha Kumar");
            // Each entry gives the push type, its data and the title its screen must have. Types
            // that open one item carry that item's JSON, fetched from the server's own API by
            // ServerData; the other types send an empty array.
            var pushes = new[]
            {
                ("LatestNews", ServerData("Enotices?UserId=1001&ID=501"), "Latest News"), ("ECircular", ServerData("ECirculars?UserId=1001&ID=504"), "E-Circulars"),
                ("Homework", "[]", "Homework"), ("Attendance", "[]", "Attendance"), ("PhotoGallery", "[]", "Photo Gallery"),
                ("VideoGallery", "[]", "Campus Tube"), ("Feedback", ServerData("Feedback?UserId=1001"), "Feedback"),
                ("EventAndCalendar", "[]", "Events and Calendar"), ("CoolLink", "[]", "Cool Links"), ("Webinar", "[]", "Webinar"),
                ("VirtualClass", "[]", "Virtual Class"),
            };
            foreach (var (type, data, title) in pushes)
            {
                var screen = Phone.Run("push " + type + " " + data);
                Assert.Equal("== " + title, Title(screen));
                // Feedback alone is also checked for content: the opened item's text must show.
                if (type == "Feedback")
                    Assert.Contains("label \"Bus timing\"", screen);
            }
        }

        /// <summary>The Data the server answers for a path: what a push carries for that item.</summary>
        static string ServerData(string path) =>
            JsonDocument.Parse(new HttpClient().GetStringAsync("http://www.greenfield.example/api/" + path).Result).RootElement.GetProperty("Data").GetRawText();

        // The menu registers the device's push token once, and again when the token changes
        [Fact]
        public void PushTokenIsRegisteredAndRenewed()
        {
            Phone.LoginAs("9876543210", "Asha Kumar");
            // The stored fcmtoken must come to equal the session's token, which shows that the
            // menu registered it.
            Assert.Equal(Session.Instance.DeviceFCMToken, WaitForPref("fcmtoken", Session.Instance.DeviceFCMToken));
            var token = Session.Instance.DeviceFCMToken;
            try
            {
                // After the token changes, coming back to the menu from the profile must store the
                // new token; the finally block puts the shared Session token back for later tests.
                Session.Instance.DeviceFCMToken = "fcm-renewed";
                Phone.Run("tap View Profile");
                Phone.Run("back");
                Assert.Equal("fcm-renewed", WaitForPref("fcmtoken", "fcm-renewed"));
            }
            finally
            {
                Session.Instance.DeviceFCMToken = token;
            }
        }

        /// <summary>The token is registered off the main loop: waits a little for it.</summary>
        static string WaitForPref(string key, string value)
        {
            // Polls at most 50 times, 20 ms apart, so about one second, and then returns whatever
            // is stored. A token that never arrives shows up as a failed Assert.Equal, not as a
            // hang.
            for (int i = 0; i < 50 && Pref(key) != value; i++)
                Thread.Sleep(20);
            return Pref(key);
        }

        // The checks the login pages make, with their own messages
        [Fact]
        public void LoginMistakesGetTheirMessages()
        {
            Phone.Fresh();
            // An unknown institute code and an unknown mobile number each get their own alert.
            // ToOtpPage calls Phone.Fresh again, so the second check starts from the first page.
            Phone.Run("type #2 nowhere");
            Assert.Contains("alert \"Invalid institute code.\"", Phone.Run("tap Search"));
            Phone.Run("answer OK");
            ToOtpPage("9999999999");
            Assert.Contains("alert \"No user found.\"", Phone.Screen);
            Phone.Run("answer OK");
            // After "No user found." the page stays open for a valid number, and VERIFY with the
            // OTP entry empty gets its own alert.
            Phone.Run("type " + Phone.Number("Enter Mobile No.") + " 9876500001");
            Phone.Run("tap Submit");
            Assert.Contains("alert \"Please enter OTP.\"", Phone.Run("tap VERIFY"));
            Phone.Run("answer OK");
        }
    }
}
