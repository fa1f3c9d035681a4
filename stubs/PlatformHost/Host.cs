// STAND-IN for the phone's screen and touch input: runs the app on the stand-in platform, takes the
// host commands and prints the current page as text lines, one per visible element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Com.Evletro.Common.Efa.Views.Geometry;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PlatformHost
{
    public class Host
    {

        private readonly Application _app;
        private readonly Platform _platform;
        private readonly StringBuilder _events = new StringBuilder();
        private readonly List<Action<string>> _targets = new List<Action<string>>();
        private StringBuilder _screen;
        private string _prefix;

        public Host(Application app)
        {
            _app = app;
            _platform = Platform.Install();
            _platform.UriOpened += uri => _events.AppendLine("(opened link " + uri + ")");
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                _events.AppendLine("(alert) " + alert.Title + ": " + alert.Message + " [" + alert.Cancel + "]");
                // Every alert is answered at once with false, the result a device gives when its
                // cancel button is pressed, so a page awaiting DisplayAlert goes on without any
                // touch.
                alert.SetResult(false);
            });
            _app.SendStart();
        }

        /// <summary>Carries out one host command and returns the settled screen.</summary>
        public string Run(string command)
        {
            string[] words = command.Trim().Split(' ', 3);
            switch (words[0])
            {
                case "tap": _targets[int.Parse(words[1]) - 1](null); break;
                case "type": _targets[int.Parse(words[1]) - 1](words.Length > 2 ? words[2] : ""); break;
                case "menu": ((FlyoutPage)_app.MainPage).IsPresented = true; break;
                case "back":
                    if (_app.MainPage is FlyoutPage flyout && flyout.IsPresented) flyout.IsPresented = false;
                    else CurrentPage().Navigation.PopAsync();
                    break;
                case "link": _app.SendOnAppLinkRequestReceived(new Uri(words[1])); break;
                case "sleep": _app.SendSleep(); break;
                case "resume": _app.SendResume(); break;
                default: _events.AppendLine("(unknown command; use tap N, type N TEXT, back, menu, link URI, sleep, resume, quit)"); break;
            }
            return Screen();
        }

        public Page CurrentPage()
        {
            Page page = _app.MainPage;
            while (true)
            {
                if (page is FlyoutPage flyout) page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                else if (page is NavigationPage navigation) page = navigation.CurrentPage;
                else return page;
            }
        }

        /// <summary>The settled current page laid out at 360x640, as text.</summary>
        public string Screen()
        {
            _platform.Settle();
            Page page = CurrentPage();
            Enable(page);
            page.Layout(new Rectangle(0, 0, 360, 640));
            _platform.Settle();
            _targets.Clear();
            _screen = new StringBuilder(_events.ToString());
            _events.Clear();
            _screen.AppendLine("== " + page.Title + " ==");
            Print(page);
            return _screen.ToString();
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visual) visual.IsPlatformEnabled = true;
            foreach (Element child in ((IElementController)element).LogicalChildren) Enable(child);
            if (element is ListView list)
            {
                foreach (var (cell, _, _) in Rows(list))
                {
                    if (cell is ViewCell viewCell && viewCell.View != null)
                    {
                        Enable(viewCell.View);
                        viewCell.View.Layout(new Rectangle(0, 0, 360, viewCell.View.Measure(360, double.PositiveInfinity).Request.Height));
                    }
                }
            }
        }

        /// <summary>Each cell of the list with its group and index; group headers have index -1.</summary>
        private static IEnumerable<(Cell, int, int)> Rows(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++) yield return (items[i], -1, i);
                yield break;
            }
            for (int g = 0; g < items.Count; g++)
            {
                var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                yield return (((TemplatedItemsList<ItemsView<Cell>, Cell>)group).HeaderContent, g, -1);
                for (int i = 0; i < group.Count; i++) yield return (group[i], g, i);
            }
        }

        private void Line(string text)
        {
            _screen.AppendLine(_prefix + text);
            _prefix = null;
        }

        private void Target(Action<string> action)
        {
            _targets.Add(action);
            if (_prefix != null) Line("");
            _prefix = "[" + _targets.Count + "] ";
        }

        private void Print(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                Target(_ => { foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view); });
            }
            switch (element)
            {
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrEmpty(text)) Line(text + (label.TextColor == Color.Default ? "" : " (" + label.TextColor.ToHex() + ")"));
                    break;
                case EvletroGeometry drawing:
                    Line("[drawing " + string.Join(", ", drawing.Geometries.Select(Shape)) + "]");
                    break;
                case Image image when image.Source != null:
                    Line("[image " + ImageName(image.Source) + "]");
                    break;
                case Button button:
                    if (button.IsEnabled) Target(_ => ((IButtonController)button).SendClicked());
                    Line("<" + button.Text + ">");
                    break;
                case Entry entry:
                    Target(input => Type(entry, input));
                    Line("input: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.Text));
                    break;
                case ListView list:
                    foreach (var (cell, group, index) in Rows(list))
                    {
                        if (index >= 0) Target(_ => list.NotifyRowTapped(Math.Max(group, 0), index, cell));
                        if (cell is ViewCell viewCell && viewCell.View != null) Print(viewCell.View);
                    }
                    break;
                case Grid grid:
                    foreach (View child in grid.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn)) Print(child);
                    break;
                default:
                    foreach (Element child in ((IElementController)element).LogicalChildren) Print(child);
                    break;
            }
            if (_prefix != null && element is View tapped && tapped.GestureRecognizers.Count > 0) Line("(tap)");
        }

        private static string Shape(EvletroShape shape)
        {
            return shape switch
            {
                EvletroCircle c => $"circle {c.CenterX},{c.CenterY} r{c.Radius} {c.Color.ToHex()}",
                EvletroLine l => $"line {l.X1},{l.Y1}-{l.X2},{l.Y2} w{l.Width} {l.Color.ToHex()}",
                _ => shape.GetType().Name
            };
        }

        /// <summary>Focuses the input, sets its text, completes it and leaves it.</summary>
        private static void Type(Entry entry, string text)
        {
            if (text == null)
            {
                entry.SetValue(VisualElement.IsFocusedPropertyKey, true);
                return;
            }
            entry.SetValue(VisualElement.IsFocusedPropertyKey, true);
            entry.Text = text;
            entry.SendCompleted();
            entry.SetValue(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>The icon name an image source was made from (the embedded resource it reads).</summary>
        public static string ImageName(ImageSource source)
        {
            string name = source is FileImageSource file ? file.File : FindString((source as StreamImageSource)?.Stream, 3) ?? "?";
            name = name.EndsWith(".png") ? name.Substring(0, name.Length - 4) : name;
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        private static string FindString(Delegate function, int depth)
        {
            if (function?.Target == null || depth == 0) return null;
            foreach (FieldInfo field in function.Target.GetType().GetFields())
            {
                object value = field.GetValue(function.Target);
                string found = value as string ?? FindString(value as Delegate, depth - 1);
                if (found != null) return found;
            }
            return null;
        }
    }
}
