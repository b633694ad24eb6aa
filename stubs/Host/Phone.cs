// Stand-in for the phone platform: starts the app on a main thread, shows its screen as text and
// takes typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zalvidex.Mobile;

namespace Zalvidex.Host
{
    /// <summary>
    /// The phone: Start, then Do one input line at a time and read the Screen. Each input waits
    /// until the app has settled: the main thread has had no work for QuietPeriod (at most 10 s).
    /// One phone at a time per process; a new one may follow a stopped one.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private static readonly TimeSpan _settleLimit = TimeSpan.FromSeconds(10);
        private readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        private MainThread _mainThread;

        public TimeSpan QuietPeriod { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// How long "wait text" waits for its text.
        /// </summary>
        public TimeSpan WaitLimit { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The phone's language and region: the process's culture, else Romanian.
        /// </summary>
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture.Name.Length > 0 ? CultureInfo.CurrentCulture : new CultureInfo("ro-RO");

        public App App { get; private set; }

        /// <summary>
        /// The shown screen as text, drawn on the main thread.
        /// </summary>
        public string Screen => Draw().Text;

        /// <summary>
        /// Sets up the platform, creates and starts the app on the main thread, and waits until
        /// it has settled.
        /// </summary>
        public void Start()
        {
            _mainThread = new MainThread(EnablePages);
            HostPlatformServices.Install(_mainThread);
            HostPlatformInitializer.RegisterDependencies();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _mainThread.Post(() => _alerts.Add(alert)));
            _mainThread.Invoke(() =>
            {
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = Culture;
                App = new App(new HostPlatformInitializer());
                App.SendStart();
                return App;
            });
            Settle(QuietPeriod);
        }

        /// <summary>
        /// Runs one input line, waits until the app has settled and returns the screen. A bad
        /// input throws ArgumentException; a "wait" whose text never shows throws
        /// TimeoutException.
        /// </summary>
        public string Do(string input)
        {
            var match = Regex.Match(input ?? string.Empty, @"^\s*(\S*)\s*(.*?)\s*$");
            var command = match.Groups[1].Value.ToLowerInvariant();
            if (command == "wait")
            {
                return WaitFor(match.Groups[2].Value);
            }

            if (command.Length > 0 && command != "quit")
            {
                _mainThread.Post(_mainThread.Invoke(() => Prepare(command, match.Groups[2].Value)));
                Settle(QuietPeriod);
            }

            return Screen;
        }

        /// <summary>
        /// The number of the first numbered item whose text contains text, or -1.
        /// </summary>
        public int NumberOf(string text)
        {
            var index = Draw().Targets.FindIndex(target => target.Text?.Contains(text, StringComparison.OrdinalIgnoreCase) == true);
            return index < 0 ? -1 : index + 1;
        }

        public void Stop()
        {
            if (_mainThread != null)
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                _mainThread.Dispose();
                _mainThread = null;
                Application.Current = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Draws the screen; when rows were made for it, lets the work their triggers posted run
        /// and draws again.
        /// </summary>
        private ScreenText Draw()
        {
            var screen = _mainThread.Invoke(Render);
            for (var tries = 0; screen.MadeCells && tries < 5; tries++)
            {
                Settle(TimeSpan.FromMilliseconds(30));
                screen = _mainThread.Invoke(Render);
            }

            return screen;
        }

        private ScreenText Render()
        {
            return ScreenText.Render(Application.Current, _alerts.FirstOrDefault());
        }

        private void Settle(TimeSpan quiet)
        {
            var limit = DateTime.UtcNow + _settleLimit;
            while (_mainThread.QuietFor < quiet && DateTime.UtcNow < limit)
            {
                Thread.Sleep(10);
            }
        }

        private string WaitFor(string text)
        {
            var limit = DateTime.UtcNow + WaitLimit;
            while (!Screen.Contains(text, StringComparison.Ordinal))
            {
                if (DateTime.UtcNow > limit)
                {
                    throw new TimeoutException($"\"{text}\" did not show within {WaitLimit.TotalSeconds:0} s");
                }

                Thread.Sleep(100);
            }

            Settle(QuietPeriod);
            return Screen;
        }

        /// <summary>
        /// Marks the pages as shown, as their renderers would: only then do the alerts they
        /// queued go out. Runs on the main thread after each work item.
        /// </summary>
        private void EnablePages()
        {
            var mainPage = Application.Current?.MainPage;
            var pages = new Stack<Page>(mainPage == null ? new Page[0] : mainPage.Navigation.ModalStack.Concat(new[] { mainPage }));
            while (pages.Count > 0)
            {
                var page = pages.Pop();
                page.IsPlatformEnabled = true;
                var inner = page is MasterDetailPage masterDetail ? new[] { masterDetail.Master, masterDetail.Detail }
                    : page is NavigationPage navigation ? navigation.Navigation.NavigationStack
                    : (page as TabbedPage)?.Children ?? Enumerable.Empty<Page>();
                foreach (var child in inner.Where(p => p != null))
                {
                    pages.Push(child);
                }
            }
        }

        /// <summary>
        /// Checks the input against the shown screen and returns what it does, to run as a work
        /// item of its own, so that the app's exceptions are reported like any other.
        /// </summary>
        private Action Prepare(string command, string rest)
        {
            var screen = Render();
            var alert = _alerts.FirstOrDefault();
            if (command == "yes" || command == "no" || command == "ok")
            {
                if (alert == null)
                {
                    throw new ArgumentException("no alert is shown");
                }

                _alerts.Remove(alert);
                return () => alert.SetResult(command != "no" && alert.Accept != null);
            }

            if (alert != null)
            {
                throw new ArgumentException("an alert is shown: answer it with yes, no or ok");
            }

            var match = Regex.Match(rest, @"^(\d+)\s*(.*)$");
            var number = match.Success && int.TryParse(match.Groups[1].Value, out var parsed) ? parsed : 0;
            var target = number >= 1 && number <= screen.Targets.Count ? screen.Targets[number - 1] : null;
            var argument = match.Groups[2].Value;
            switch (command)
            {
                case "tap" when target?.Tap != null:
                    return target.Tap;
                case "type" when target?.Element is InputView input:
                    return () => input.Text = argument;
                case "pick" when target?.Element is Picker picker:
                    var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(item => string.Equals(item?.Trim(), argument, StringComparison.OrdinalIgnoreCase)));
                    if (index < 0)
                    {
                        throw new ArgumentException($"the picker has no item \"{argument}\"");
                    }

                    return () => picker.SelectedIndex = index;
                case "date" when target?.Element is DatePicker datePicker:
                    var date = DateTime.TryParseExact(argument, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedDate)
                        ? parsedDate
                        : throw new ArgumentException($"not a yyyy-MM-dd date: \"{argument}\"");
                    return () => datePicker.Date = date;
                case "refresh" when target?.Refresh != null:
                    return target.Refresh.BeginRefresh;
                case "tab" when number >= 1 && number <= screen.Tabs?.Children.Count:
                    var tabs = screen.Tabs;
                    return () => tabs.CurrentPage = tabs.Children[number - 1];
                case "menu" when screen.Menu != null:
                    var menu = screen.Menu;
                    return () => menu.IsPresented = !menu.IsPresented;
                case "back":
                    return Back;
                case "tap":
                case "type":
                case "pick":
                case "date":
                case "refresh":
                case "tab":
                case "menu":
                    throw new ArgumentException($"\"{command} {rest}\": nothing on this screen for that");
                default:
                    throw new ArgumentException($"unknown input \"{command}\" (tap, type, pick, date, refresh, tab, menu, back, yes, no, ok, wait, quit)");
            }
        }

        /// <summary>
        /// The hardware back button: the top modal page first, then an open side menu, then the
        /// pages' own handling (a navigation page pops).
        /// </summary>
        private static void Back()
        {
            var mainPage = Application.Current.MainPage;
            var modal = mainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                {
                    mainPage.Navigation.PopModalAsync(false);
                }
            }
            else if (mainPage is MasterDetailPage masterDetail && masterDetail.IsPresented)
            {
                masterDetail.IsPresented = false;
            }
            else if (!mainPage.SendBackButtonPressed())
            {
                Console.WriteLine("[back] nothing to go back to: the app would close");
            }
        }
    }
}
