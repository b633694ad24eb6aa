// Stand-in for the phone platform: draws the shown page as text, as its renderers would draw it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Lottie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zalvidex.Mobile.Controls;

namespace Zalvidex.Host
{
    /// <summary>
    /// Something on the screen that a number acts on; Text is what NumberOf searches.
    /// </summary>
    internal sealed class Target
    {
        public Element Element { get; set; }

        public Action Tap { get; set; }

        public ListView Refresh { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// The text of the shown page, numbered depth-first: the title, the tabs, the toolbar items,
    /// then the visible elements; the open alert last. Runs on the main thread.
    /// </summary>
    internal sealed class ScreenText
    {
        /// <summary>
        /// The rows made for each list, kept as a renderer keeps its realized rows: a list that
        /// recycles its cells makes a new cell each time a row is asked for.
        /// </summary>
        private static readonly ConditionalWeakTable<ListView, Dictionary<(int, int), Cell>> _cells = new ConditionalWeakTable<ListView, Dictionary<(int, int), Cell>>();

        private readonly List<Line> _lines = new List<Line>();

        public List<Target> Targets { get; } = new List<Target>();

        public TabbedPage Tabs { get; private set; }

        public MasterDetailPage Menu { get; private set; }

        /// <summary>
        /// Whether rows were made for this drawing: their triggers may have posted work that
        /// changes them.
        /// </summary>
        public bool MadeCells { get; private set; }

        public string Text => string.Join(Environment.NewLine, _lines);

        public static ScreenText Render(Application application, AlertArguments alert)
        {
            var screen = new ScreenText();
            var page = application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application?.MainPage;
            var chain = new List<Page>();
            for (; page != null; page = screen.Inner(page))
            {
                chain.Add(page);
            }

            var title = chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t));
            screen._lines.Insert(0, new Line(0, $"=== {chain.LastOrDefault()?.GetType().Name ?? "(no page)"}{(title == null ? null : ": " + title)} ==="));
            var toolbar = chain.SelectMany(p => p.ToolbarItems).Select(item =>
            {
                var text = item.Text ?? $"({(item.IconImageSource as FileImageSource)?.File})";
                return $"{screen.Number(item, ((IMenuItemController)item).Activate, text)} {text}";
            }).ToList();
            if (toolbar.Count > 0)
            {
                screen.Add(0, "toolbar: " + string.Join(" | ", toolbar));
            }

            screen.Walk(chain.LastOrDefault(), null, 0);
            if (alert != null)
            {
                screen.Add(0, $"--- alert: {alert.Title} ---");
                screen.Add(0, alert.Message ?? string.Empty);
                screen.Add(0, alert.Accept == null ? $"[ok] {alert.Cancel}" : $"[yes] {alert.Accept} | [no] {alert.Cancel}");
            }

            return screen;
        }

        private static Action TapOf(View view)
        {
            // Only the first tap recognizer is fired here, and its NumberOfTapsRequired is
            // ignored, while the Xamarin.Forms platform renderers fire every tap recognizer whose
            // tap count matches.
            var recognizer = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return recognizer == null ? null : (Action)(() => recognizer.SendTapped(view));
        }

        private static string Enabled(VisualElement element)
        {
            return element.IsEnabled ? string.Empty : " (disabled)";
        }

        private static string LabelText(Label label)
        {
            var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;
            text = TextTransformUtilites.GetTransformedText(text, label.TextTransform);
            return string.IsNullOrEmpty(text) ? null
                : label.TextDecorations.HasFlag(TextDecorations.Strikethrough) ? $"~~{text}~~"
                : label.TextDecorations.HasFlag(TextDecorations.Underline) ? $"_{text}_"
                : text;
        }

        /// <summary>
        /// A button's look where the control exposes one: CustomButton.IsActive, or the
        /// background its triggers set (white when not chosen).
        /// </summary>
        private static string ButtonText(Button button)
        {
            var state = button is CustomButton custom ? (custom.IsActive ? " [ACTIVE]" : " [inactive]")
                : button.Triggers.Count > 0 ? (button.BackgroundColor == Color.White ? " [inactive]" : " [ACTIVE]")
                : string.Empty;
            return $"button: {TextTransformUtilites.GetTransformedText(button.Text, button.TextTransform)}{state}{Enabled(button)}";
        }

        /// <summary>
        /// The page shown inside a container page; the tabs line is drawn on the way.
        /// </summary>
        private Page Inner(Page page)
        {
            switch (page)
            {
                case MasterDetailPage masterDetail:
                    Menu ??= masterDetail;
                    return masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                case NavigationPage navigation:
                    return navigation.CurrentPage;
                case TabbedPage tabbed:
                    Tabs = tabbed;
                    Add(0, "tabs: " + string.Join(" | ", tabbed.Children.Select(tab => tab == tabbed.CurrentPage ? $"[{tab.Title}]" : tab.Title)));
                    return tabbed.CurrentPage;
                default:
                    return null;
            }
        }

        private string Number(Element element, Action tap, string text, ListView refresh = null)
        {
            Targets.Add(new Target { Element = element, Tap = tap, Refresh = refresh, Text = text });
            return $"[{Targets.Count}]";
        }

        private Line Add(int indent, string text)
        {
            var line = new Line(indent, text);
            _lines.Add(line);
            return line;
        }

        /// <summary>
        /// At the top an element gets a line of its own; inside a row or a tappable layout it
        /// joins that line (only lists open lines below it).
        /// </summary>
        private void Emit(Line row, int indent, Element element, Action tap, string text, bool numbered = true)
        {
            text = numbered ? $"{Number(element, tap, text)} {text}" : text;
            if (row != null)
            {
                row.Parts.Add(text);
            }
            else
            {
                Add(indent, text);
            }
        }

        private void Walk(Element element, Line row, int indent)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            switch (element)
            {
                case AnimationView heart:
                    Emit(row, indent, heart, TapOf(heart), heart.Progress >= 1 ? "♥ red" : "♡ gray");
                    break;
                case Label label when LabelText(label) is string text:
                    var labelTap = TapOf(label);
                    Emit(row, indent, label, labelTap, text, labelTap != null);
                    break;
                case Label _:
                    break;
                case Button button:
                    Emit(row, indent, button, button.SendClicked, ButtonText(button));
                    break;
                case ImageButton imageButton:
                    Emit(row, indent, imageButton, imageButton.SendClicked, $"image button: {(imageButton.Source as FileImageSource)?.File}{Enabled(imageButton)}");
                    break;
                case InputView input:
                    var placeholder = string.IsNullOrEmpty(input.Text) && !string.IsNullOrEmpty(input.Placeholder) ? $" ({input.Placeholder})" : null;
                    Emit(row, indent, input, null, $"entry: \"{input.Text}\"{placeholder}{Enabled(input)}");
                    break;
                case Picker picker:
                    var items = picker.Items.Select((item, index) => index == picker.SelectedIndex ? $"[{item}]" : item);
                    Emit(row, indent, picker, null, $"picker{(picker.SelectedIndex < 0 ? " (none)" : null)}: {string.Join(" | ", items)}{Enabled(picker)}");
                    break;
                case DatePicker datePicker:
                    Emit(row, indent, datePicker, null, $"date: {datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}{Enabled(datePicker)}");
                    break;
                case ActivityIndicator indicator when indicator.IsRunning:
                    Emit(row, indent, indicator, null, "(se încarcă…)", false);
                    break;
                case ListView list:
                    WalkList(list, row == null ? indent : indent + 1);
                    break;
                case View view when TapOf(view) is Action tap:
                    WalkTappable(view, tap, row, indent);
                    break;
                case ContentPage page:
                    Walk(page.Content, row, indent);
                    break;
                case ContentView contentView:
                    Walk(contentView.Content, row, indent);
                    break;
                case ScrollView scrollView:
                    Walk(scrollView.Content, row, indent);
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                    {
                        Walk(child, row, indent);
                    }

                    break;
            }
        }

        /// <summary>
        /// A layout or frame with a tap recognizer is one numbered item showing its texts.
        /// </summary>
        private void WalkTappable(View view, Action tap, Line row, int indent)
        {
            var line = new Line(row == null ? indent : indent + 1, null);
            var target = new Target { Element = view, Tap = tap };
            Targets.Add(target);
            line.Prefix = $"[{Targets.Count}]";
            if (row == null)
            {
                _lines.Add(line);
            }

            var inner = (view as ContentView)?.Content;
            foreach (var child in inner != null ? new[] { inner } : (view as Layout<View>)?.Children ?? Enumerable.Empty<View>())
            {
                Walk(child, line, line.Indent);
            }

            if (view is CustomImageButton choice)
            {
                line.Parts.Add((choice.IsSelected ? "[SELECTED]" : "[not selected]") + (choice.IsEnabled ? null : " (disabled)"));
            }

            target.Text = string.Join(" · ", line.Parts);
            row?.Parts.Add(line.ToString().TrimStart());
        }

        /// <summary>
        /// A numbered "(refresh N)" line when the list can be pulled, the group headers, and a
        /// numbered line per row made from the templates.
        /// </summary>
        private void WalkList(ListView list, int indent)
        {
            if (list.IsPullToRefreshEnabled)
            {
                Add(indent, $"(refresh {Targets.Count + 1})" + (list.IsRefreshing ? " (se încarcă…)" : null));
                Number(list, null, "refresh", list);
            }

            ITemplatedItemsList<Cell> items = list.TemplatedItems;
            for (var index = 0; index < items.Count; index++)
            {
                var i = index;
                if (list.IsGroupingEnabled)
                {
                    WalkGroup(list, items.GetGroup(i), i, indent);
                }
                else
                {
                    WalkRow(CellOf(list, items, -1, i), cell => list.NotifyRowTapped(i, cell), indent);
                }
            }

            if (items.Count == 0)
            {
                Add(indent, "(no items)");
            }
        }

        private void WalkGroup(ListView list, ITemplatedItemsList<Cell> group, int groupIndex, int indent)
        {
            var header = new Line(indent, null);
            WalkCell(group.HeaderContent, header);
            Add(indent, $"-- {string.Join(" · ", header.Parts)} --");
            for (var index = 0; index < group.Count; index++)
            {
                var i = index;
                WalkRow(CellOf(list, group, groupIndex, i), cell => list.NotifyRowTapped(groupIndex, i, cell), indent);
            }
        }

        private Cell CellOf(ListView list, ITemplatedItemsList<Cell> items, int groupIndex, int index)
        {
            var cells = _cells.GetOrCreateValue(list);
            if (!cells.TryGetValue((groupIndex, index), out var cell) || !ReferenceEquals(cell.BindingContext, items.ListProxy[index]))
            {
                cells[(groupIndex, index)] = cell = items[index];
                MadeCells = true;
            }

            return cell;
        }

        private void WalkRow(Cell cell, Action<Cell> tap, int indent)
        {
            var row = Add(indent, null);
            var target = new Target { Element = cell, Tap = () => tap(cell) };
            Targets.Add(target);
            row.Prefix = $"[{Targets.Count}]";
            WalkCell(cell, row);
            target.Text = string.Join(" · ", row.Parts.Where(part => !Regex.IsMatch(part, @"^\[\d+\]")));
        }

        private void WalkCell(Cell cell, Line row)
        {
            if (cell is ViewCell viewCell)
            {
                Walk(viewCell.View, row, row.Indent);
            }
            else if (cell is TextCell textCell)
            {
                row.Parts.AddRange(new[] { textCell.Text, textCell.Detail }.Where(text => !string.IsNullOrEmpty(text)));
            }
        }

        /// <summary>
        /// One line of the screen: an optional number, then its parts joined by " · ".
        /// </summary>
        private sealed class Line
        {
            public Line(int indent, string text)
            {
                Indent = indent;
                if (text != null)
                {
                    Parts.Add(text);
                }
            }

            public int Indent { get; }

            public string Prefix { get; set; }

            public List<string> Parts { get; } = new List<string>();

            public override string ToString()
            {
                var text = string.Join(" · ", Parts).Replace("\r", string.Empty).Replace('\n', ' ');
                return new string(' ', Indent * 4) + (Prefix == null ? text : $"{Prefix} {text}");
            }
        }
    }
}
