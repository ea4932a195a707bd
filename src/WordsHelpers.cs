/*
 * Extension methods on an Aspose.Words DocumentBuilder that add sections with optional side
 * margins, insert HTML headers and footers into the last section, and set one font size across a
 * section's body. AddFooter turns each "[PAGENUM]" placeholder in the footer into a PAGE field
 * through FieldReplacingCallback.
 */
using Aspose.Words;
using Aspose.Words.Replacing;

namespace dalrimex.Reporting;

public static class WordsHelpers
{
    public static Section AddSection(this DocumentBuilder builder, double? sideMargin = null)
    {
        var section = new Section(builder.Document);
        builder.Document.Sections.Add(section);
        // EnsureMinimum gives the empty section a body and paragraph, so the builder can move into
        // it.
        section.EnsureMinimum();
        // A null margin keeps the page setup's default margins.
        if (!sideMargin.HasValue) return section;

        section.PageSetup.LeftMargin = sideMargin.Value;
        section.PageSetup.RightMargin = sideMargin.Value;
        return section;
    }

    public static void AddHeader(this DocumentBuilder builder, string html)
    {
        builder.AddHeaderFooter(html, HeaderFooterType.HeaderPrimary);
    }

    public static void AddFooter(this DocumentBuilder builder, string html)
    {
        builder.AddHeaderFooter(html, HeaderFooterType.FooterPrimary);

        // The replacement text is empty, and the callback inserts a PAGE field at each match. Only
        // the primary footer of the current section is searched.
        builder.CurrentSection.HeadersFooters[HeaderFooterType.FooterPrimary].Range.Replace(
            "[PAGENUM]",
            string.Empty,
            new FindReplaceOptions { ReplacingCallback = new FieldReplacingCallback() }
        );
    }

    public static void MoveToLastSection(this DocumentBuilder builder)
    {
        builder.MoveToSection(builder.Document.Sections.Count - 1);
    }
    
    public static void SetFontSize(this Section section, int fontSize)
    {
        // Only paragraphs directly under the body are visited, so text inside tables keeps its
        // size.
        foreach (var paragraph in section.Body.Paragraphs.ToArray())
        {
            foreach (var run in paragraph.Runs.ToArray())
            {
                run.Font.Size = fontSize;
            }
        }
    }

    private static void AddHeaderFooter(this DocumentBuilder builder, string html, HeaderFooterType type)
    {
        // Headers and footers always go to the most recently added section.
        builder.MoveToLastSection();
        builder.MoveToHeaderFooter(type);
        builder.InsertHtml(html);
    }
}

public sealed class FieldReplacingCallback : IReplacingCallback
{
    public ReplaceAction Replacing(ReplacingArgs e)
    {
        var pageNumberFieldInsertBuilder = new DocumentBuilder((Document)e.MatchNode.Document);
        // Splits off the text before the match, so the field goes where the placeholder was.
        var run = (Run)e.MatchNode;
        var head = (Run)run.Clone(true);
        // For "Page [PAGENUM]" the offset is 5, so head gets "Page " and the run keeps
        // "[PAGENUM]".
        head.Text = run.Text[..e.MatchOffset];
        run.Text = run.Text[e.MatchOffset..];
        run.ParentNode.InsertBefore(head, run);
        // Moving to the run puts the field just before the placeholder text.
        pageNumberFieldInsertBuilder.MoveTo(e.MatchNode);

        if (e.Match.Value == "[PAGENUM]")
            pageNumberFieldInsertBuilder.InsertField(Aspose.Words.Fields.FieldType.FieldPage, true);

        // Replace then removes the matched placeholder, using the empty replacement text given by
        // AddFooter.
        return ReplaceAction.Replace;
    }
}
