using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Runtime;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Welrito.Mobile.Droid;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Welrito.Host
{
    /// <summary>
    /// Does Android's part of the start (MainApplication, then MainActivity's create, start and
    /// resume) and stands in for the screen and touch: the page on top as text, taps, typing, back.
    /// Everything that touches the UI runs on the Forms main thread.
    /// </summary>
    public class AppScreen
    {
        private readonly object _dialogLock = new object();
        private readonly List<object> _dialogs = new List<object>();
        private readonly string _canvasDir;
        private MainActivity _activity;
        private int _canvasCount;

        public AppScreen(string canvasDir = null)
        {
            _canvasDir = canvasDir ?? Path.Combine(Path.GetTempPath(), "welrito-screen");
        }

        /// <param name="launchIntent">the intent that starts the activity (a link, a tapped notification,
        /// a shortcut); the launcher's plain one when null</param>
        public void Start(Android.Content.Intent launchIntent = null)
        {
            Forms.AlertHandler = (_, args) => AddDialog(args);
            Forms.ActionSheetHandler = (_, args) => AddDialog(args);
            MainThreadDispatcher.Invoke(() =>
            {
                new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
                _activity = new MainActivity();
                _activity.Intent = launchIntent ?? _activity.Intent;
                _activity.PerformCreate(null);
                Application.Current.DescendantAdded += (_, e) => VideoPlayerStandIn.Attach(e.Element);
                _activity.PerformStart();
                _activity.PerformResume();
            });
        }

        /// <summary>The page on top (with its popups and open dialogs) as text.</summary>
        public string Screen() => OnMain(() =>
        {
            var text = new StringBuilder();
            var page = TopPage();
            if (page != null && page.Bounds.Width <= 0)
            {
                // As a phone's window does: the page on top gets the screen's size once, and lays itself out again as it changes.
                page.Layout(new Rectangle(0, 0, 400, 800));
            }

            if (page != null)
            {
                // The page fills the stand-in phone's screen, as Android lays it out.
                var display = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
                var size = new Size(display.Width / display.Density, display.Height / display.Density);
                if (page.Bounds.Size != size)
                {
                    page.Layout(new Rectangle(Point.Zero, size));
                }

                text.AppendLine($"== {page.GetType().Name}: {page.Title}");
                var entries = 0;
                foreach (var (view, line) in Shown())
                {
                    if (view is InputView)
                    {
                        entries++;
                    }

                    text.AppendLine(view is InputView ? $"<{entries}: {line}>" : view is SKCanvasView canvas ? $"(canvas: {Draw(canvas)})" : line);
                }
            }

            foreach (var dialog in Dialogs())
            {
                text.AppendLine(dialog is AlertArguments alert
                    ? $"!! {alert.Title}: {alert.Message} [{alert.Accept}] [{alert.Cancel}]"
                    : DescribeSheet((ActionSheetArguments)dialog));
            }

            return text.ToString();
        });

        /// <summary>Taps the open dialog's button (an open dialog takes every touch), or else the first element on top showing the text.</summary>
        public bool Tap(string text)
        {
            var answered = AnswerDialog(text);
            if (answered || Dialogs().Count > 0)
            {
                return answered;
            }

            return OnMain(() =>
            {
                var found = Shown();
                var matches = found.Where(e => string.Equals(e.Item2.Replace("tab ", "").Trim('[', ']', '*', ' '), text, StringComparison.OrdinalIgnoreCase)).ToList();
                matches = matches.Count > 0 ? matches : found.Where(e => e.Item2.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                // The first that answers a tap: a disabled copy drawn under a button (a pulse background) doesn't.
                foreach (var (match, strict) in matches.Select(m => (m, true)).Concat(matches.Select(m => (m, false))))
                {
                    // A tappable span of a label showing the text (a link inside a sentence).
                    var spanTaps = (match.Item1 as Label)?.FormattedText?.Spans.Where(s => s.Text?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                        .SelectMany(s => s.GestureRecognizers.OfType<TapGestureRecognizer>()).ToList();
                    if (spanTaps?.Count > 0)
                    {
                        spanTaps.ForEach(tap => tap.SendTapped((Label)match.Item1));
                        return true;
                    }

                    for (var element = match.Item1; element != null; element = element.Parent)
                    {
                        if (Activate(element, strict))
                        {
                            return true;
                        }
                    }
                }

                return false;
            });
        }

        /// <summary>Types into the n-th (from 1) Entry or Editor on top.</summary>
        public bool Type(int n, string text) => OnMain(() =>
        {
            var page = TopPage();
            var input = page == null ? null : Elements(page).Select(e => e.Item1).OfType<InputView>().Skip(n - 1).FirstOrDefault();
            if (input is Entry entry)
            {
                entry.Text = text;
            }
            else if (input is Editor editor)
            {
                editor.Text = text;
            }

            return input != null;
        });

        /// <summary>A finger drags the n-th (from 1) slider on top dx points along its track, as Android's seek bar
        /// hands the drag to the slider's renderer.</summary>
        public bool Drag(int n, double dx) => OnMain(() =>
        {
            var page = TopPage();
            var slider = page == null ? null : Elements(page).Select(e => e.Item1).OfType<Slider>().Skip(n - 1).FirstOrDefault();
            if (slider == null || slider.Width <= 0)
            {
                return false;
            }

            ((ISliderController)slider).SendDragStarted();
            var value = slider.Value + dx / slider.Width * (slider.Maximum - slider.Minimum);
            ((IElementController)slider).SetValueFromRenderer(Slider.ValueProperty, Math.Clamp(value, slider.Minimum, slider.Maximum));
            ((ISliderController)slider).SendDragCompleted();
            return true;
        });

        /// <summary>The back button: cancels an open dialog, else goes to the activity.</summary>
        public void Back()
        {
            lock (_dialogLock)
            {
                var dialog = _dialogs.LastOrDefault();
                if (dialog != null)
                {
                    Answer(dialog, null);
                    return;
                }
            }

            OnMain(() => { _activity.OnBackPressed(); return true; });
        }

        /// <summary>The home button (the activity paused and stopped), or back to the app (started and resumed).</summary>
        public void Background(bool leave) => OnMain(() =>
        {
            if (leave)
            {
                _activity.PerformPause();
                _activity.PerformStop();
            }
            else
            {
                _activity.PerformStart();
                _activity.PerformResume();
            }

            return true;
        });

        /// <summary>An intent for the running single-task activity, as Android hands it: paused, the new
        /// intent, resumed.</summary>
        public void NewIntent(Android.Content.Intent intent) => OnMain(() =>
        {
            _activity.PerformPause();
            _activity.PerformNewIntent(intent);
            _activity.PerformResume();
            return true;
        });

        /// <summary>Waits until the screen stops changing (checked every 100 ms, at most maxMs).</summary>
        public string Settle(int maxMs = 5000)
        {
            var last = Screen();
            for (var waited = 0; waited < maxMs; waited += 100)
            {
                Thread.Sleep(100);
                var now = Screen();
                if (now == last)
                {
                    return now;
                }

                last = now;
            }

            return last;
        }

        /// <summary>Waits (checked every 100 ms, at most maxMs) until the screen shows what is asked
        /// for, and returns the screen.</summary>
        public string WaitFor(Func<string, bool> shown, int maxMs = 30000)
        {
            var screen = Screen();
            for (var waited = 0; waited < maxMs && !shown(screen); waited += 100)
            {
                Thread.Sleep(100);
                screen = Screen();
            }

            return screen;
        }

        private static T OnMain<T>(Func<T> func) =>
            MainThreadDispatcher.IsMainThread ? func() : MainThreadDispatcher.InvokeAsync(func).GetAwaiter().GetResult();

        private static Page TopPage() => TopPage(out _);

        private static Page TopPage(out TabbedPage tabs)
        {
            tabs = null;
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                return popups[popups.Count - 1];
            }

            Page page = Application.Current?.MainPage;
            while (page != null)
            {
                var modal = page.Navigation.ModalStack.LastOrDefault();
                tabs = modal == null && page is TabbedPage tabbed ? tabbed : tabs;
                Page next = modal ?? (page is NavigationPage navigation ? navigation.CurrentPage
                    : page is MultiPage<Page> multi ? multi.CurrentPage
                    : page is FlyoutPage flyout ? flyout.Detail : null);
                if (next == null || next == page)
                {
                    return page;
                }

                page = next;
            }

            return null;
        }

        /// <summary>What is on top: the page's elements, then the tabs of the tabbed page it is in.</summary>
        private static List<(Element, string)> Shown()
        {
            var page = TopPage(out var tabs);
            var shown = page == null ? new List<(Element, string)>() : Elements(page).ToList();
            foreach (var tab in tabs?.Children ?? Enumerable.Empty<Page>())
            {
                shown.Add((new Button { Command = new Command(() => tabs.CurrentPage = tab) }, tab == tabs.CurrentPage ? $"tab [*{tab.Title}*]" : $"tab [{tab.Title}]"));
            }

            return shown;
        }

        /// <summary>The visible elements that show something, in order, each with its text.</summary>
        private static IEnumerable<(Element, string)> Elements(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }

            var line = Describe(element);
            if (line != null)
            {
                yield return (element, line);
            }

            foreach (var child in Children(element))
            {
                foreach (var shown in Elements(child))
                {
                    yield return shown;
                }
            }
        }

        private static string Describe(Element element) => element switch
        {
            Button button => $"[{(string.IsNullOrEmpty(button.Text) && button.ImageSource is FontImageSource icon ? IconName(icon.Glyph) : button.Text)}]",
            // An icon button shows the name of its icon's resource (e.g. [fa-cog]).
            ImageButton image when image.Source is FontImageSource icon => $"[{IconName(icon.Glyph)}]",
            ImageButton image => $"[image {ImageFile(image.Source)}]".Replace(" ]", "]"),
            Label label => string.IsNullOrEmpty(label.Text) ? label.FormattedText?.ToString() : label.Text,
            Entry entry => $"{entry.Placeholder} = \"{entry.Text}\"",
            Editor editor => $"{editor.Placeholder} = \"{editor.Text}\"",
            Switch toggle => $"switch {(toggle.IsToggled ? "on" : "off")}",
            CheckBox box => $"checkbox {(box.IsChecked ? "on" : "off")}",
            Slider slider => $"slider {slider.Value:0} of {slider.Minimum:0}-{slider.Maximum:0}",
            SKCanvasView _ => "canvas",
            // An icon that is tapped (it or its parent has the tap), by its glyph's resource name.
            Image { Source: FontImageSource font } icon when (icon.GestureRecognizers.Count > 0 || icon.Parent is View { GestureRecognizers.Count: > 0 }) && IconName(font.Glyph) is string name => $"({name})",
            // A picture that is tapped (it, or its parent showing nothing else, has the tap), by its file or address.
            Image { Source: not FontImageSource } image when image.GestureRecognizers.Count > 0 || image.Parent is View { GestureRecognizers.Count: > 0 } parent && ((IElementController)parent).LogicalChildren.Count == 1
                => $"(image {ImageFile(image.Source)})".Replace(" )", ")"),
            _ => null,
        } is string text && text.Length > 0 ? text : null;

        private static string ImageFile(ImageSource source) => source is UriImageSource uri ? uri.Uri?.ToString() : (source as FileImageSource)?.File;

        /// <summary>What an icon-only button shows: its letter (the violin tuner's strings), else the name
        /// of the app's resource that holds the glyph (fa-question, ...).</summary>
        private static string IconName(string glyph) => glyph == null || glyph.All(char.IsLetterOrDigit) ? glyph
            : Resources(Application.Current.Resources).FirstOrDefault(r => glyph.Equals(r.Value)).Key;

        private static IEnumerable<KeyValuePair<string, object>> Resources(ResourceDictionary resources) =>
            resources.Concat(resources.MergedDictionaries.SelectMany(Resources));

        private static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ListView list:
                    return Items(list, list.ItemsSource, list.ItemTemplate, list.IsGroupingEnabled);
                case ItemsView items:
                    return Items(items, items.ItemsSource, items.ItemTemplate, items is GroupableItemsView g && g.IsGrouped);
                default:
                    return ((IElementController)element).LogicalChildren;
            }
        }

        /// <summary>A list's items realised from its template (or the selector's), bound to each item.</summary>
        private static IEnumerable<Element> Items(View owner, IEnumerable source, object template, bool grouped)
        {
            foreach (var item in (source ?? new object[0]).Cast<object>().SelectMany(i => grouped && i is IEnumerable g && !(i is string) ? g.Cast<object>() : new[] { i }))
            {
                var dataTemplate = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template as DataTemplate;
                var content = dataTemplate?.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View ?? new Label { Text = content is TextCell textCell ? textCell.Text : item?.ToString() };
                view.BindingContext = item;
                view.Parent = owner;
                ListItems.Add(view, item);
                yield return view;
            }
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SKCanvasView, string> CanvasFiles = new System.Runtime.CompilerServices.ConditionalWeakTable<SKCanvasView, string>();
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, object> ListItems = new System.Runtime.CompilerServices.ConditionalWeakTable<View, object>();

        private static bool Activate(Element element, bool strict = true)
        {
            // A disabled view takes no tap, nor (first) anything inside it.
            for (var outer = element; outer != null && (strict || outer == element); outer = outer.Parent)
            {
                if (outer is VisualElement visual && !visual.IsEnabled)
                {
                    return false;
                }
            }

            if (element is IButtonController button)
            {
                button.SendClicked();
                return true;
            }

            if (element is View view)
            {
                var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                taps.ForEach(tap => tap.SendTapped(view));
                // The app's own tap recognizers (CustomGestureRecognizer) are fired through their SendTapped().
                var ownTaps = view.GestureRecognizers.Where(g => !(g is TapGestureRecognizer) && g.GetType().GetMethod("SendTapped", System.Type.EmptyTypes) != null).ToList();
                ownTaps.ForEach(tap => tap.GetType().GetMethod("SendTapped", System.Type.EmptyTypes).Invoke(tap, null));
                var touches = view.Effects.OfType<ITouchEffectController>().ToList();
                touches.ForEach(touch => touch.OnTouchCompleted(view));
                if (taps.Count + ownTaps.Count + touches.Count > 0)
                {
                    return true;
                }

                if (ListItems.TryGetValue(view, out var item))
                {
                    if (view.Parent is ListView list)
                    {
                        list.SelectedItem = item;
                        list.NotifyRowTapped(0, IndexOf(list.ItemsSource, item));
                    }
                    else if (view.Parent is SelectableItemsView selectable)
                    {
                        selectable.SelectedItem = item;
                    }

                    return true;
                }
            }

            return false;
        }

        private static int IndexOf(IEnumerable source, object item) => source.Cast<object>().TakeWhile(i => !Equals(i, item)).Count();

        /// <summary>Draws the canvas to a new PNG file and returns its name.</summary>
        private string Draw(SKCanvasView canvas)
        {
            Directory.CreateDirectory(_canvasDir);
            // One file per canvas, drawn again on each look, so an unchanged screen reads the same.
            var file = CanvasFiles.GetValue(canvas, _ => Path.Combine(_canvasDir, $"canvas-{Interlocked.Increment(ref _canvasCount)}.png"));
            File.Delete(file);
            void Save(object sender, SKPaintSurfaceEventArgs e)
            {
                using var image = e.Surface.Snapshot();
                using var data = image.Encode(SKEncodedImageFormat.Png, 100);
                File.WriteAllBytes(file, data.ToArray());
            }

            canvas.PaintSurface += Save;
            try
            {
                if (canvas.Width > 0 && canvas.Height > 0)
                {
                    canvas.InvalidateSurface();
                }
                else
                {
                    var width = canvas.WidthRequest > 0 ? canvas.WidthRequest : 360;
                    canvas.Layout(new Rectangle(0, 0, width, canvas.HeightRequest > 0 ? canvas.HeightRequest : width));
                }
            }
            finally
            {
                canvas.PaintSurface -= Save;
            }

            return File.Exists(file) ? file : "not drawn";
        }

        private void AddDialog(object dialog)
        {
            lock (_dialogLock)
            {
                _dialogs.Add(dialog);
            }
        }

        private List<object> Dialogs()
        {
            lock (_dialogLock)
            {
                return _dialogs.ToList();
            }
        }

        private static string DescribeSheet(ActionSheetArguments sheet) =>
            $"!! {sheet.Title}: " + string.Join(" ", new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Append(sheet.Cancel).Where(b => b != null).Select(b => $"[{b}]"));

        private bool AnswerDialog(string text)
        {
            lock (_dialogLock)
            {
                foreach (var dialog in Enumerable.Reverse(_dialogs))
                {
                    var buttons = dialog is AlertArguments alert ? new[] { alert.Accept, alert.Cancel }
                        : new[] { ((ActionSheetArguments)dialog).Destruction, ((ActionSheetArguments)dialog).Cancel }.Concat(((ActionSheetArguments)dialog).Buttons ?? new string[0]);
                    var button = buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
                    if (button != null)
                    {
                        Answer(dialog, button);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>Closes a dialog with the button pressed (null: dismissed, as the back button does).</summary>
        private void Answer(object dialog, string button)
        {
            _dialogs.Remove(dialog);
            if (dialog is AlertArguments alert)
            {
                alert.SetResult(button != null && button == alert.Accept);
            }
            else
            {
                ((ActionSheetArguments)dialog).SetResult(button ?? ((ActionSheetArguments)dialog).Cancel);
            }
        }
    }
}
