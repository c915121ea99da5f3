using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace AutoLoL.Logic.Parsers
{
    /// <summary>
    /// Turns a BBCode guide into a TextBlock. Known tags: [h1], [b], [i], [br], [url=...],
    /// [color=...] and [size=1..5]. Links and headings are top-level inlines of the TextBlock;
    /// the other tags only style the runs inside them. Unknown tags and stray brackets are shown
    /// as text, and newlines in the source are ignored ([br] breaks a line).
    /// </summary>
    public static class BBCodeParser
    {
        /// <summary>
        /// Font sizes of [size=1] to [size=5]; 3 is the normal size.
        /// </summary>
        private static readonly double[] FontSizes = { 8, 10, 12, 16, 20 };

        private const double HeadingFontSize = 20;

        public static TextBlock Parse(string text)
        {
            var textBlock = new TextBlock() { TextWrapping = TextWrapping.Wrap };

            // The bottom style is the plain text of the TextBlock itself; it is never popped.
            var styles = new Stack<Style>();
            styles.Push(new Style() { Inlines = textBlock.Inlines });

            // Splitting on a captured tag keeps the tags as tokens between the text tokens.
            var source = text.Replace("\r", "").Replace("\n", "");

            foreach (var token in Regex.Split(source, @"(\[[^\[\]]*\])"))
            {
                if (token.Length == 0)
                    continue;

                var style = styles.Peek();
                var tag = Regex.Match(token, @"^\[(/?)(\w+)(?:=(.*))?\]$");
                var name = tag.Groups[2].Value.ToLower();
                var value = tag.Groups[3].Value;

                if (tag.Success && tag.Groups[1].Length > 0)
                {
                    // A closing tag closes only the innermost open tag of the same name.
                    if (styles.Count > 1 && style.Tag == name)
                    {
                        styles.Pop();

                        // The heading's text is its Tag, so an [url=#Name] link can find it.
                        if (name == "h1")
                            style.Span.Tag = string.Concat(style.Span.Inlines.OfType<Run>().Select(r => r.Text));

                        continue;
                    }
                }
                else if (tag.Success && name == "br")
                {
                    style.Inlines.Add(new LineBreak());
                    continue;
                }
                else if (tag.Success)
                {
                    var next = Open(style, name, value);
                    if (next != null)
                    {
                        styles.Push(next);
                        continue;
                    }
                }

                // Plain text, or a tag that is not understood here.
                var run = new Run(token);
                if (style.Bold)
                    run.FontWeight = FontWeights.Bold;
                if (style.Italic)
                    run.FontStyle = FontStyles.Italic;
                if (style.Foreground != null)
                    run.Foreground = style.Foreground;
                if (style.FontSize > 0)
                    run.FontSize = style.FontSize;
                style.Inlines.Add(run);
            }

            return textBlock;
        }

        /// <summary>
        /// Returns the style inside an opening tag, or null when the tag or its value is not
        /// understood. A link or heading inside another link or heading is not understood, so
        /// every link and heading stays a top-level inline.
        /// </summary>
        private static Style Open(Style style, string name, string value)
        {
            var next = style.Copy(name);

            switch (name)
            {
                case "b":
                    next.Bold = true;
                    break;
                case "i":
                    next.Italic = true;
                    break;
                case "color":
                    try
                    {
                        next.Foreground = new BrushConverter().ConvertFromString(value) as Brush;
                    }
                    catch (FormatException)
                    {
                    }

                    if (next.Foreground == null)
                        return null;
                    break;
                case "size":
                    int size;
                    if (!int.TryParse(value, out size) || size < 1 || size > FontSizes.Length)
                        return null;
                    next.FontSize = FontSizes[size - 1];
                    break;
                case "url":
                    if (style.Span != null)
                        return null;

                    // "#Name" jumps to the heading Name inside the guide; anything else must be
                    // an absolute address.
                    var hyperlink = new Hyperlink();
                    Uri uri;
                    if (value.StartsWith("#"))
                        hyperlink.CommandParameter = value.Substring(1);
                    else if (Uri.TryCreate(value, UriKind.Absolute, out uri))
                        hyperlink.NavigateUri = uri;
                    else
                        return null;

                    next.Span = hyperlink;
                    break;
                case "h1":
                    if (style.Span != null)
                        return null;

                    next.Span = new Span();
                    next.Bold = true;
                    next.FontSize = HeadingFontSize;
                    break;
                default:
                    return null;
            }

            if (next.Span != style.Span)
            {
                style.Inlines.Add(next.Span);
                next.Inlines = next.Span.Inlines;
            }

            return next;
        }

        /// <summary>
        /// One open tag: its name, the formatting of the runs inside it, and where they go (the
        /// TextBlock, or the link or heading being filled).
        /// </summary>
        private class Style
        {
            public string Tag;
            public bool Bold;
            public bool Italic;
            public Brush Foreground;
            public double FontSize;
            public Span Span;
            public InlineCollection Inlines;

            public Style Copy(string tag)
            {
                var style = (Style)MemberwiseClone();
                style.Tag = tag;
                return style;
            }
        }
    }
}
