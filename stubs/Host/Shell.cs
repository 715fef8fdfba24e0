// Stand-in for the phone's screen and touch: starts the app on the headless platform, prints the
// visible page as numbered lines and carries out the shell's commands on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Cydanor.Business;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Cydanor.Host
{
    /// <summary>
    /// Drives the app headlessly, standing in for a phone's screen and touch. Start registers the
    /// device services and listens for alerts, action sheets and prompts; Restart then builds App
    /// on the MainLoop, and Settle runs that loop until idle, enabling pages and sending Appearing
    /// and Disappearing as the visible page or popup changes. Screen walks the visible page's
    /// logical tree and prints each element that shows something as a numbered line, refilling
    /// Elements and the rows map that Find and Tap read. Run posts each command onto the loop,
    /// settles and reprints. Dialogs hold questions until answer completes the oldest, and the
    /// loop's Waiting hook reports whether any are open.
    /// </summary>
    public class Shell
    {
        public static Shell Current { get; private set; }

        public MainLoop Loop { get; } = new MainLoop();
        public App App { get; private set; }
        public bool Ended { get; private set; }

        /// <summary>What the device did (a file opened, a share, a call…), a line each.</summary>
        public List<string> Said { get; } = new List<string>();

        /// <summary>The numbered elements of the last printed page.</summary>
        public List<Element> Elements { get; } = new List<Element>();

        /// <summary>Alerts, action sheets and prompts waiting for an answer, oldest first.</summary>
        public List<object> Dialogs { get; } = new List<object>();

        readonly TextWriter output;
        readonly List<Page> appeared = new List<Page>();
        readonly Dictionary<Element, (ListView list, int index, Cell cell)> rows = new Dictionary<Element, (ListView, int, Cell)>();

        Shell(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>What MainActivity does: Forms.Init, the device services, LoadApplication.</summary>
        public static Shell Start(TextWriter output)
        {
            var shell = Current = new Shell(output);
            new HeadlessPlatformServices(shell.Loop, shell.Say).Init();
            DependencyService.RegisterSingleton<IUserPreferences>(new UserPreferences());
            DependencyService.RegisterSingleton<IAppInfo>(new AppInfo());
            DependencyService.RegisterSingleton<ICloseApp>(new AppCloser());
            DependencyService.RegisterSingleton<IDownloadDocument>(new DownloadDocument());
            DependencyService.RegisterSingleton<IPlayAudio>(new PlayAudio());
            DependencyService.RegisterSingleton<IShare>(new ShareSheet());
            DependencyService.RegisterSingleton<IFilePicker>(new FilePicker());
            Session.Instance.DeviceFCMToken = Messages.Token;
            MessagingCenter.Subscribe<Page, AlertArguments>(shell, Page.AlertSignalName, (page, args) => shell.Dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(shell, Page.ActionSheetSignalName, (page, args) => shell.Dialogs.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(shell, Page.PromptSignalName, (page, args) => shell.Dialogs.Add(args));
            shell.Loop.Waiting = () => shell.Dialogs.Count > 0;
            shell.Restart();
            return shell;
        }

        /// <summary>Starts the app anew, as a second launch does: the saved preferences stay.</summary>
        public void Restart()
        {
            Dialogs.Clear();
            appeared.Clear();
            Loop.Reset();
            while (Popup != null)
                PopupNavigation.PopAsync();
            Ended = false;
            Loop.Post(_ =>
            {
                App = new App();
                // Application.SendStart is internal to Xamarin.Forms, so it is reached by
                // reflection; because of the null-conditional call, OnStart simply does not run if
                // the method cannot be found.
                typeof(Application).GetMethod("SendStart", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(App, null);
            }, null);
            Settle();
        }

        public void Say(string line)
        {
            Said.Add(line);
            output.WriteLine("* " + line);
        }

        public void Quit(string why)
        {
            Ended = true;
            Say(why);
        }

        #region The visible page

        public Page VisiblePage
        {
            get
            {
                Page page = App?.MainPage;
                if (page?.Navigation.ModalStack.Count > 0)
                    page = page.Navigation.ModalStack.Last();
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        public PopupPage Popup => PopupNavigation.PopupStack.LastOrDefault();

        /// <summary>
        /// Runs the loop until idle, and sends Appearing/Disappearing as the visible page changes,
        /// as the renderers would.
        /// </summary>
        void Settle()
        {
            for (int i = 0; i < 10; i++)
            {
                Loop.RunUntilIdle();
                var visible = new List<Page> { VisiblePage, Popup }.Where(p => p != null).ToList();
                foreach (var page in new[] { App?.MainPage }.Concat(visible))
                    Enable(page);
                if (visible.SequenceEqual(appeared))
                    return;
                // Sent from the main loop, as Android does, so the pages' awaits come back to it.
                var gone = appeared.Except(visible).ToList();
                var come = visible.Except(appeared).ToList();
                Loop.Post(_ => { gone.ForEach(page => page.SendDisappearing()); come.ForEach(page => page.SendAppearing()); }, null);
                appeared.Clear();
                appeared.AddRange(visible);
            }
        }

        /// <summary>What a renderer does for every element it draws: marks it platform-enabled.</summary>
        static void Enable(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
                typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(visual, true);
        }

        public string Screen()
        {
            Elements.Clear();
            rows.Clear();
            var lines = new List<string>();
            var page = VisiblePage;
            if (page != null)
            {
                lines.Add("== " + ((page.BindingContext as ViewModelBase)?.TitleName ?? page.Title ?? page.GetType().Name));
                Walk(page, lines);
            }
            if (Popup != null)
            {
                lines.Add("-- popup " + Popup.GetType().Name);
                Walk(Popup, lines);
            }
            if (Acr.UserDialogs.UserDialogs.IsLoading)
                lines.Add("~ loading " + Acr.UserDialogs.UserDialogs.LoadingText);
            if (Dialogs.Count > 0)
                lines.Add("! " + Describe(Dialogs[0]));
            return string.Join(Environment.NewLine, lines);
        }

        static string Describe(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return "alert \"" + alert.Message + "\" [" + string.Join("|", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)) + "]";
                case ActionSheetArguments sheet:
                    return "choose \"" + sheet.Title + "\" [" + string.Join("|", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null)) + "]";
                default:
                    var prompt = (PromptArguments)dialog;
                    return "prompt \"" + prompt.Message + "\" [" + prompt.Accept + "|" + prompt.Cancel + "]";
            }
        }

        void Walk(Element element, List<string> lines, bool inRow = false)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            Enable(element);
            var text = Text(element, inRow);
            if (text != null)
                Number(element, lines, text);
            if (element is ListView list)
            {
                var cells = (IReadOnlyList<Cell>)list.TemplatedItems;
                for (int i = 0; i < cells.Count; i++)
                {
                    var cell = cells[i];
                    Element root = cell is ViewCell viewCell ? viewCell.View : (Element)cell;
                    rows[root] = (list, i, cell);
                    Number(root, lines, "row \"" + string.Join(" | ", Labels(root)) + "\"");
                    Walk(root, lines, true);
                }
                if (list.FooterElement != null)
                    Walk(list.FooterElement, lines);
                return;
            }
            if (text != null && IsLeaf(element))
                return;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, lines, inRow);
        }

        void Number(Element element, List<string> lines, string text)
        {
            Elements.Add(element);
            lines.Add("#" + Elements.Count + " " + text);
        }

        static bool IsLeaf(Element element) => element is View && !(element is Layout) || element.GetType().GetProperty("Ischecked") != null;

        static IEnumerable<string> Labels(Element root)
        {
            if (root is TextCell textCell)
                return new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t));
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible) return;
                if (e is Label label && !string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()))
                    texts.Add((label.Text ?? label.FormattedText.ToString()).Trim());
                foreach (var child in ((IElementController)e).LogicalChildren) Collect(child);
            }
            Collect(root);
            return texts;
        }

        /// <summary>The line an element prints as, or null for one that shows nothing of its own.</summary>
        static string Text(Element element, bool inRow)
        {
            var own = element.GetType().GetProperty("Ischecked");
            if (own != null)
                return "check [" + ((bool)own.GetValue(element) ? "x" : " ") + "] \"" + element.GetType().GetProperty("Text")?.GetValue(element) + "\"";
            switch (element)
            {
                case Label label when !inRow || label.GestureRecognizers.Count > 0:
                    var text = label.Text ?? label.FormattedText?.ToString();
                    return string.IsNullOrWhiteSpace(text) ? null : "label \"" + text.Trim() + "\"";
                case Entry entry:
                    return "entry [" + entry.Placeholder + "] \"" + entry.Text + "\"";
                case Editor editor:
                    return "editor [" + editor.Placeholder + "] \"" + editor.Text + "\"";
                case SearchBar search:
                    return "search [" + search.Placeholder + "] \"" + search.Text + "\"";
                case Button button:
                    return "button \"" + (button.Text ?? (button.ImageSource as FileImageSource)?.File) + "\"" + (button.IsEnabled ? "" : " (disabled)");
                case Picker picker:
                    return "picker [" + picker.Title + "] {" + string.Join(", ", picker.Items) + "} = \"" + picker.SelectedItem?.ToString() + "\"";
                case DatePicker date:
                    return "date " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case Xamarin.Forms.CheckBox check:
                    return "check [" + (check.IsChecked ? "x" : " ") + "]";
                case Switch toggle:
                    return "switch [" + (toggle.IsToggled ? "x" : " ") + "]";
                case Image image when image.GestureRecognizers.Count > 0:
                    return "image " + Source(image.Source) + " (tap)";
                case WebView web:
                    return "web " + (web.Source is UrlWebViewSource url ? url.Url : Shorten((web.Source as HtmlWebViewSource)?.Html));
                case Xamarin.Forms.GoogleMaps.Map map:
                    return "map " + string.Join(", ", map.Pins.Select(p => p.Label + " (" + p.Position.Latitude.ToString(CultureInfo.InvariantCulture) + ", " + p.Position.Longitude.ToString(CultureInfo.InvariantCulture) + ")"));
                case ExtBarChart chart:
                    return "chart " + string.Join(", ", (chart.ItemsSource ?? Enumerable.Empty<SubjectResult>()).Select(r => r.Subject + " " + r.Marks));
            }
            return null;
        }

        static string Source(ImageSource source) => (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString() ?? "";

        static string Shorten(string html) => html == null ? "" : html.Length > 120 ? html.Substring(0, 120) + "…" : html;

        #endregion

        #region Commands

        /// <summary>Carries out one command line, runs the loop until idle and prints the page.</summary>
        public string Run(string line)
        {
            if (line.StartsWith("wait ") && double.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                return Wait(TimeSpan.FromSeconds(seconds));
            Loop.Post(_ => Command(line.Trim()), null);
            Settle();
            var screen = Screen();
            output.WriteLine(screen);
            return screen;
        }

        /// <summary>Lets the given time pass for the timers (a countdown, a refresh), then prints the page.</summary>
        public string Wait(TimeSpan time)
        {
            Loop.Advance(time);
            return Run("show");
        }

        void Command(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            var rest = line.Length > parts[0].Length ? line.Substring(parts[0].Length).Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "tap": Tap(Find(rest)); break;
                    case "type": Type(Find(parts[1]), parts.Length > 2 ? parts[2] : ""); break;
                    case "pick": Pick(Find(parts[1]), parts.Length > 2 ? parts[2] : ""); break;
                    case "date": ((DatePicker)Find(parts[1])).Date = DateTime.ParseExact(parts[2], "yyyy-MM-dd", CultureInfo.InvariantCulture); break;
                    case "check": Check(Find(parts[1])); break;
                    case "follow": Follow((WebView)Find(parts[1]), parts.Length > 2 ? parts[2] : ""); break;
                    case "answer": Answer(rest); break;
                    case "back": Back(); break;
                    case "gps": Plugin.Geolocator.CrossGeolocator.Fix = new Plugin.Geolocator.Abstractions.Position(double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture)); break;
                    case "file": Plugin.Media.CrossMedia.PickedFile = rest; break;
                    case "offline": Plugin.Connectivity.CrossConnectivity.Connected = false; break;
                    case "online": Plugin.Connectivity.CrossConnectivity.Connected = true; break;
                    case "sms": Messages.Sms(rest); break;
                    case "push": Messages.Push(parts[1], parts.Length > 2 ? parts[2] : "[]"); break;
                    case "show": break;
                    case "quit": Quit("quit"); break;
                    default: output.WriteLine("? commands: tap TEXT|#N, type #N TEXT, pick #N ITEM, date #N yyyy-MM-dd, check #N, follow #N URL, answer TEXT, back, gps LAT LON, file PATH, offline, online, wait SECONDS, sms TEXT, push TYPE JSON, show, quit"); break;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidCastException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                output.WriteLine("? " + ex.Message);
            }
        }

        /// <summary>#N, or the first element whose line shows TEXT (an exact match first).</summary>
        Element Find(string what)
        {
            Screen();
            if (what.StartsWith("#") && int.TryParse(what.Substring(1), out var n) && n >= 1 && n <= Elements.Count)
                return Elements[n - 1];
            var lines = Screen().Split(Environment.NewLine).Where(l => l.StartsWith("#")).ToList();
            var match = lines.FirstOrDefault(l => l.Contains("\"" + what + "\"", StringComparison.OrdinalIgnoreCase))
                ?? lines.FirstOrDefault(l => l.Contains(what, StringComparison.OrdinalIgnoreCase));
            if (match == null) throw new ArgumentException("nothing shows " + what);
            return Elements[int.Parse(match.Substring(1, match.IndexOf(' ') - 1)) - 1];
        }

        void Tap(Element element)
        {
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return;
                case SearchBar search:
                    ((ISearchBarController)search).OnSearchButtonPressed();
                    return;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(tap, new object[] { view });
                    return;
                }
                if (rows.TryGetValue(e, out var row))
                {
                    row.list.NotifyRowTapped(row.index, row.cell);
                    return;
                }
            }
            throw new ArgumentException("nothing to tap there");
        }

        static void Type(Element element, string text)
        {
            if (!(element is InputView input)) throw new ArgumentException("not a text field");
            input.SetValueFromRenderer(InputView.TextProperty, text);
        }

        static void Pick(Element element, string item)
        {
            var picker = (Picker)element;
            var index = picker.Items.ToList().FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
            if (index < 0) throw new ArgumentException("no item " + item);
            picker.SelectedIndex = index;
        }

        static void Check(Element element)
        {
            switch (element)
            {
                case Xamarin.Forms.CheckBox check: check.IsChecked = !check.IsChecked; break;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
                default:
                    var own = element.GetType().GetProperty("Ischecked") ?? throw new ArgumentException("not a check box");
                    own.SetValue(element, !(bool)own.GetValue(element));
                    break;
            }
        }

        /// <summary>A link tapped in the web page: the web view's Navigating handlers run, then it loads the address unless they cancel.</summary>
        static void Follow(WebView web, string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            ((IWebViewController)web).SendNavigating(args);
            if (!args.Cancel)
                web.SetValueFromRenderer(WebView.SourceProperty, new UrlWebViewSource { Url = url });
        }

        void Answer(string text)
        {
            if (Dialogs.Count == 0) throw new ArgumentException("no question is open");
            var dialog = Dialogs[0];
            Dialogs.RemoveAt(0);
            switch (dialog)
            {
                // Unlike a phone, where only the two buttons can be tapped, any answer text other
                // than the Cancel label (compared case-insensitively) counts as accept. Example:
                // with buttons OK and Cancel, "answer yes" sets the result to true, and "answer
                // cancel" sets it to false.
                case AlertArguments alert: alert.SetResult(!string.Equals(text, alert.Cancel, StringComparison.OrdinalIgnoreCase)); break;
                case ActionSheetArguments sheet: sheet.SetResult(text); break;
                case PromptArguments prompt: prompt.SetResult(text); break;
            }
        }

        /// <summary>The hardware back key: the popup, then the page, then the navigation stack; at the root it ends the app.</summary>
        void Back()
        {
            if (Popup != null)
            {
                if (!Popup.SendBackButtonPressed())
                    PopupNavigation.PopAsync();
                return;
            }
            var main = App.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
            {
                if (!main.Navigation.ModalStack.Last().SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                return;
            }
            // When the root page does not handle the back key, no activity is finished: Ended is
            // set and "app closed" is printed, which stops the host's command loop.
            if (!main.SendBackButtonPressed())
                Quit("app closed");
        }

        #endregion
    }
}
