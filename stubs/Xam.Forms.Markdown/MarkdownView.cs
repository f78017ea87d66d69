// Stand-in for Xam.Forms.Markdown: MarkdownView (Markdown, Theme) and MarkdownTheme, the base of
// our own chat themes. The view renders the common Markdown blocks (headings, list items, code
// blocks, paragraphs) as labels, with **bold**, *italic*, `code` and [links](url) as spans,
// styled by the theme.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Xam.Forms.Markdown
{
    public class MarkdownStyle
    {
        public FontAttributes Attributes { get; set; } = FontAttributes.None;
        public double FontSize { get; set; } = 14;
        public Color ForegroundColor { get; set; } = Color.Black;
        public Color BackgroundColor { get; set; } = Color.Transparent;
        public string FontFamily { get; set; }
    }

    public class MarkdownTheme
    {
        public Color BackgroundColor { get; set; } = Color.Transparent;
        public MarkdownStyle Paragraph { get; set; } = new MarkdownStyle();
        public MarkdownStyle Heading { get; set; } = new MarkdownStyle { Attributes = FontAttributes.Bold, FontSize = 18 };
        public MarkdownStyle Code { get; set; } = new MarkdownStyle { FontSize = 13, BackgroundColor = Color.FromRgb(240, 240, 240) };
        public Color LinkColor { get; set; } = Color.Blue;
    }

    public class MarkdownView : ContentView
    {
        public static readonly BindableProperty MarkdownProperty = BindableProperty.Create(
            nameof(Markdown), typeof(string), typeof(MarkdownView),
            propertyChanged: (bindable, oldValue, newValue) => ((MarkdownView)bindable).Render());

        private static readonly Regex InlinePattern =
            new Regex(@"\*\*(?<bold>.+?)\*\*|__(?<bold>.+?)__|\*(?<italic>[^*]+?)\*|_(?<italic>[^_]+?)_|`(?<code>[^`]+)`|\[(?<link>[^\]]+)\]\((?<url>[^)]+)\)");

        private static readonly Regex ListItemPattern = new Regex(@"^\s*(?:[-*+]|\d+[.)])\s+(?<text>.*)$");

        private MarkdownTheme _theme = new MarkdownTheme();

        public string Markdown
        {
            get => (string)GetValue(MarkdownProperty);
            set => SetValue(MarkdownProperty, value);
        }

        public MarkdownTheme Theme
        {
            get => _theme;
            set
            {
                _theme = value ?? new MarkdownTheme();
                Render();
            }
        }

        private void Render()
        {
            var blocks = new StackLayout { Spacing = 6, BackgroundColor = _theme.BackgroundColor };
            var paragraph = new List<string>();
            var code = (StringBuilder)null;

            void FlushParagraph()
            {
                if (paragraph.Count > 0)
                {
                    blocks.Children.Add(CreateLabel(string.Join(" ", paragraph), _theme.Paragraph));
                    paragraph.Clear();
                }
            }

            foreach (var rawLine in (Markdown ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                var line = rawLine.TrimEnd();
                if (line.TrimStart().StartsWith("```"))
                {
                    if (code == null)
                    {
                        FlushParagraph();
                        code = new StringBuilder();
                    }
                    else
                    {
                        blocks.Children.Add(CreatePlainLabel(code.ToString().TrimEnd('\n'), _theme.Code));
                        code = null;
                    }

                    continue;
                }

                if (code != null)
                {
                    code.Append(rawLine).Append('\n');
                    continue;
                }

                if (line.Trim().Length == 0)
                {
                    FlushParagraph();
                    continue;
                }

                // Every line that starts with # becomes a heading here, even with no space after
                // the hashes (so "#tag" does), and all levels share one Heading style;
                // Xam.Forms.Markdown parses with Markdig, which follows CommonMark and needs that
                // space, and its theme styles each heading level separately.
                if (line.StartsWith("#"))
                {
                    FlushParagraph();
                    blocks.Children.Add(CreateLabel(line.TrimStart('#').Trim(), _theme.Heading));
                    continue;
                }

                var listItem = ListItemPattern.Match(line);
                if (listItem.Success)
                {
                    FlushParagraph();
                    blocks.Children.Add(CreateLabel("\u2022 " + listItem.Groups["text"].Value, _theme.Paragraph));
                    continue;
                }

                // Lines of any other block, such as > quotes, are joined into paragraph text here,
                // whereas the library renders quotes as blocks of their own.
                paragraph.Add(line.Trim());
            }

            FlushParagraph();
            if (code != null)
            {
                blocks.Children.Add(CreatePlainLabel(code.ToString().TrimEnd('\n'), _theme.Code));
            }

            Content = blocks;
        }

        private Label CreateLabel(string text, MarkdownStyle style)
        {
            var formatted = new FormattedString();
            var position = 0;
            // Inline markup is matched once, without nesting, so "**a *b* c**" gives one bold span
            // that still shows the inner asterisks; Markdig nests the emphasis.
            foreach (Match match in InlinePattern.Matches(text))
            {
                if (match.Index > position)
                {
                    formatted.Spans.Add(CreateSpan(text.Substring(position, match.Index - position), style));
                }

                if (match.Groups["bold"].Success)
                {
                    var span = CreateSpan(match.Groups["bold"].Value, style);
                    span.FontAttributes |= FontAttributes.Bold;
                    formatted.Spans.Add(span);
                }
                else if (match.Groups["italic"].Success)
                {
                    var span = CreateSpan(match.Groups["italic"].Value, style);
                    span.FontAttributes |= FontAttributes.Italic;
                    formatted.Spans.Add(span);
                }
                else if (match.Groups["code"].Success)
                {
                    formatted.Spans.Add(CreateSpan(match.Groups["code"].Value, _theme.Code));
                }
                else
                {
                    var span = CreateSpan(match.Groups["link"].Value, style);
                    span.TextColor = _theme.LinkColor;
                    span.TextDecorations = TextDecorations.Underline;
                    var url = match.Groups["url"].Value;
                    span.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(() => Device.OpenUri(new System.Uri(url)))
                    });
                    formatted.Spans.Add(span);
                }

                position = match.Index + match.Length;
            }

            if (position < text.Length)
            {
                formatted.Spans.Add(CreateSpan(text.Substring(position), style));
            }

            return new Label { FormattedText = formatted, BackgroundColor = style.BackgroundColor };
        }

        private static Span CreateSpan(string text, MarkdownStyle style) => new Span
        {
            Text = text,
            FontAttributes = style.Attributes,
            FontSize = style.FontSize,
            TextColor = style.ForegroundColor,
            FontFamily = style.FontFamily,
            BackgroundColor = style.BackgroundColor
        };

        private static Label CreatePlainLabel(string text, MarkdownStyle style) => new Label
        {
            Text = text,
            FontAttributes = style.Attributes,
            FontSize = style.FontSize,
            TextColor = style.ForegroundColor,
            FontFamily = style.FontFamily,
            BackgroundColor = style.BackgroundColor
        };
    }
}
