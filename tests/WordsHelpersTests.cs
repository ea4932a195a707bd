/*
 * Drives the DocumentBuilder helpers. The first test checks section margins and that SetFontSize
 * reaches only that section's body runs. The second checks that headers and footers land in the
 * last section whichever section the builder is on, with each [PAGENUM] turned into a PAGE field.
 */
using Aspose.Words;
using dalrimex.Reporting;
using Xunit;

public class WordsHelpersTests
{
    [Fact]
    public void AddSection_SetsSideMarginsAndSetFontSizeSizesOnlyThatBody()
    {
        var document = new Document();
        var builder = new DocumentBuilder(document);
        builder.InsertHtml("<p>Intro</p>");
        var second = builder.AddSection(36);
        // With no argument the margins stay at the document defaults, as the comparison with
        // section 0 shows.
        var third = builder.AddSection();
        builder.MoveToLastSection();
        builder.InsertHtml("<h1>Title</h1><p>Body</p>");
        builder.AddHeader("<p>Report</p>");
        third.SetFontSize(20);

        Assert.Equal(3, document.Sections.Count);
        Assert.Same(third, document.Sections[2]);
        Assert.Equal((36d, 36d), (second.PageSetup.LeftMargin, second.PageSetup.RightMargin));
        var defaults = document.Sections[0].PageSetup;
        Assert.Equal((defaults.LeftMargin, defaults.RightMargin), (third.PageSetup.LeftMargin, third.PageSetup.RightMargin));
        // Title and Body each become one run in the third body, and both runs are now size 20.
        Assert.Equal([20d, 20d], third.Body.Paragraphs.ToArray().SelectMany(p => p.Runs.ToArray()).Select(run => run.Font.Size));
        Assert.NotEqual(20, document.Sections[0].Body.Paragraphs[0].Runs[0].Font.Size);
        Assert.NotEqual(20, third.HeadersFooters[HeaderFooterType.HeaderPrimary].Paragraphs[0].Runs[0].Font.Size);
    }

    [Fact]
    public void AddHeaderAndFooter_GoToTheLastSectionWithAPageFieldForThePlaceholder()
    {
        var document = new Document();
        var builder = new DocumentBuilder(document);
        builder.AddSection();
        builder.MoveToSection(0);
        builder.AddHeader("<p>Report</p>");
        builder.MoveToSection(0);
        builder.AddFooter("<p>Page [PAGENUM] of 3</p><p><b>[PAGENUM]</b></p>");

        var last = document.Sections[1];
        Assert.Equal("Report\r", last.HeadersFooters[HeaderFooterType.HeaderPrimary].GetText());
        // The first placeholder splits its run around the field, and the second sits inside the b
        // element.
        Assert.Equal("Page \u0013 PAGE \u0014\u0015 of 3\r\u0013 PAGE \u0014\u0015\r", last.HeadersFooters[HeaderFooterType.FooterPrimary].GetText());
        Assert.Null(document.Sections[0].HeadersFooters[HeaderFooterType.HeaderPrimary]);
        Assert.Null(document.Sections[0].HeadersFooters[HeaderFooterType.FooterPrimary]);
    }
}
