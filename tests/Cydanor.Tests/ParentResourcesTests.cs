/*
 * Exercises the parent's resource screens; every test logs in through Open and taps one menu tile.
 * Each check reads either the screen text a command returns or what the device did outside the
 * app, such as saving a file or opening an address in the browser, which Did collects as the Said
 * entries added by a single command. Searches go through Type, which finds the search field by its
 * placeholder instead of a fixed element number; the webinar test addresses its controls by number
 * instead.
 */
using System;
using System.Linq;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>Notes, report cards, payment advice, comments, webinars, virtual classes, links, FAQ and the web modules, as Asha's parent uses them.</summary>
    public class ParentResourcesTests
    {
        /// <summary>
        /// Start of the server's addresses, joined to the paths that screens and device lines show.
        /// </summary>
        const string Site = "http://www.greenfield.example/";

        /// <summary>Logs in as the parent of Asha and Ravi, picks Asha and taps the tile.</summary>
        static string Open(string tile)
        {
            // Picking the profile selects one student, so lists hold that student's items only;
            // the Comments test checks that the other student's name never appears.
            Phone.LoginAs("9876543210", "Asha Kumar");
            return Phone.Run("tap " + tile);
        }

        /// <summary>Types into the search field with the given placeholder.</summary>
        static string Type(string placeholder, string text) => Phone.Run("type " + Phone.Number("search [" + placeholder + "]") + " " + text);

        /// <summary>What the device did during the command (a file or an address opened).</summary>
        static string Did(string command)
        {
            // Counting Said first lets only this command's entries be returned, joined by
            // newlines; an empty string means the device did nothing.
            var before = Phone.Shell.Said.Count;
            Phone.Run(command);
            return string.Join(Environment.NewLine, Phone.Shell.Said.Skip(before));
        }

        [Fact]
        public void NotesAreSearchedByNameAndATapDownloadsAndOpensOne()
        {
            Assert.Contains("row \"Fractions made easy\"", Open("Notes"));
            // Lower- and upper-case differ from the note's name, so the search must ignore case.
            var found = Type("Search Notes", "GRAM");
            Assert.Contains("row \"Grammar: tenses\"", found);
            Assert.DoesNotContain("Fractions made easy", found);
            // Tapping a note downloads a file named after it, and that name ends the device's
            // line.
            Assert.EndsWith("Grammar: tenses.pdf", Did("tap Grammar: tenses"));
        }

        [Fact]
        public void AReportCardIsSearchedAndDownloaded()
        {
            Assert.Contains("row \"Unit Test 1 report card\"", Open("Report Card"));
            Assert.DoesNotContain("Unit Test 1", Type("Search ReportCard", "mid"));
            // Report cards and payment advice are saved as .txt, while notes and the question bank
            // are saved as .pdf.
            Assert.EndsWith("Mid Term report card.txt", Did("tap Mid Term report card"));
        }

        [Fact]
        public void APaymentAdviceIsSearchedAndDownloaded()
        {
            Assert.Contains("row \"Term 1 payment advice\"", Open("Payment Advice"));
            Assert.DoesNotContain("Term 1", Type("Search PaymentAdvice", "term 2"));
            Assert.EndsWith("Term 2 payment advice.txt", Did("tap Term 2 payment advice"));
        }

        [Fact]
        public void CommentsListTheStudentsOwnNewestFirst()
        {
            var screen = Open("Comments");
            Assert.Contains("row \"Good work on the science project.", screen);
            // Newest first means the science project comment comes before the older one.
            Assert.True(screen.IndexOf("science project") < screen.IndexOf("Asha is attentive"));
            Assert.DoesNotContain("Ravi", screen);
        }

        [Fact]
        public void WebinarsFilterPlayOwnInAppOthersInTheBrowserAndChat()
        {
            // Webinars open on the student's own list, without the external one.
            var own = Open("Webinars");
            Assert.Contains("row \"How plants grow | Science\"", own);
            Assert.DoesNotContain("Meet the author", own);
            // Element 8 is the subject filter; Mathematics leaves the plants webinar out.
            Assert.DoesNotContain("How plants grow", Phone.Run("pick #8 Mathematics"));
            // Element 13 plays the first row; an own webinar plays in an in-app web view.
            Assert.Contains("web " + Site + "files/clip.mp4", Phone.Run("tap #13"));
            Phone.Run("back");
            // Element 11 is the text filter; plants must drop the numbers webinar.
            Assert.DoesNotContain("Fun with numbers", Phone.Run("type #11 plants"));
            Phone.Run("pick #8 Select a Subject");
            Phone.Run("type #11 ");
            // Both filters are cleared before element 9 switches to external webinars, whose play
            // opens the browser instead of a web view.
            Assert.Contains("row \"Meet the author | English\"", Phone.Run("pick #9 EXTERNAL"));
            Assert.Equal("opened http://videos.example/meet-the-author", Did("tap #13"));
            // Element 14 opens the webinar's chat as a web page inside the app.
            Assert.Contains("web " + Site + "web/chat-3", Phone.Run("tap #14"));
        }

        [Fact]
        public void AnOpenVirtualClassIsJoinedAndAClosedOneIsNot()
        {
            Assert.Contains("Maths doubt clearing | Live", Open("Virtual Class"));
            Assert.Equal("opened " + Site + "web/class-1", Did("tap Maths doubt clearing"));
            Assert.Contains("Maths doubt clearing | Completed", Phone.Run("tap PREVIOUS DAY"));
            // Tapping a completed class does nothing outside the app, so Did returns an empty
            // string.
            Assert.Equal("", Did("tap Maths doubt clearing"));
        }

        [Fact]
        public void TheWebPortalOpensTheServersLinkInTheBrowser()
        {
            Open("Web Portal");
            // The portal link is the server's address, opened in the browser, not in the app.
            Assert.Equal("opened " + Site + "web/portal-1001", Did("tap Click Here for Cloud Portal Access"));
        }

        [Fact]
        public void AWebModuleShowsItsPageDownloadsDocumentsAndAsksBeforeGoingHome()
        {
            Assert.Contains("web " + Site + "web/menu-34-1001", Open("Dashboard"));
            // A document link followed inside the module's page is downloaded by the device.
            Assert.EndsWith("circular.pdf", Did("follow #3 " + Site + "files/circular.pdf"));
            // back asks first; No keeps the module, shown by its title line, and Yes goes to the
            // menu.
            Assert.Contains("! alert \"Are you sure you want to go home page\" [Yes|No]", Phone.Run("back"));
            Assert.StartsWith("== Dashboard", Phone.Run("answer No"));
            Phone.Run("back");
            Assert.Contains("label \"Cool Links\"", Phone.Run("answer Yes"));
        }

        [Fact]
        public void CoolLinksOpenInTheBrowserAndAPushOpensThePage()
        {
            Assert.Contains("row \"Reading list | Books for the summer.", Open("Cool Links"));
            // A link opens in the browser on its address.
            Assert.Equal("opened " + Site + "web/maths-games", Did("tap Maths games"));

            Phone.Run("back");
            // A CoolLink push naming a link brings up the Cool Links page listing it.
            Assert.Contains("row \"Maths games", Phone.Run("push CoolLink [{\"LinkName\":\"Maths games\"}]"));
        }

        [Fact]
        public void TheQuestionBankIsSearchedAndDownloaded()
        {
            Assert.Contains("row \"Mathematics question bank", Open("Question Bank"));
            // Searching sci must drop the Mathematics bank.
            Assert.DoesNotContain("Mathematics", Type("Search Question Bank", "sci"));
            Assert.EndsWith("Science question bank.pdf", Did("tap Science question bank"));
        }

        [Fact]
        public void AnFAQOpensItsAnswer()
        {
            Assert.Contains("row \"What are the school hours?\"", Open("FAQ"));
            // Each question opens its own answer; back returns to the list for the next tap.
            Assert.Contains("label \"Use Pay Fees in the app or pay at the school office.\"", Phone.Run("tap How do I pay fees?"));
            Phone.Run("back");
            Assert.Contains("label \"9:00 am to 3:30 pm, Monday to Friday.\"", Phone.Run("tap What are the school hours?"));
        }
    }
}
