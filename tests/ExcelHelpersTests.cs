/*
 * Generates workbooks through ExcelHelpers and reads the bytes back twice. ClosedXML checks
 * sheets, values, number formats, fills, tables and frozen panes, and the OpenXml SDK checks the
 * custom table style's elements and their differential formats. The first test puts a full tab
 * beside one without data. The second turns the freeze and first-column flags the other way.
 */
using ClosedXML.Excel;
using dalrimex.Reporting;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using X = DocumentFormat.OpenXml.Spreadsheet;

public class ExcelHelpersTests
{
    [Fact]
    public void GenerateWorkBook_WritesASheetPerTabWithTableStylesAndValues()
    {
        var bytes = ExcelHelpers.GenerateWorkBook([
            new Tab
            {
                SheetName = "Orders",
                Headers =
                [
                    new("Name"), new("Count", CellDataType.Integer), new("Price", CellDataType.Currency, true),
                    new("When", CellDataType.Date), new("Paid", CellDataType.Bool),
                ],
                Data =
                [
                    ["Ada", 3, 1.5m, new DateTime(2026, 12, 1), true],
                    ["Bob", 2, null!, new DateTime(2026, 12, 2), null!],
                    ["Cy", 1, 2.5m, new DateTime(2026, 12, 3), false],
                ],
                IsStriped = true,
            },
            new Tab { SheetName = "Empty", Headers = [new("Name")] },
        ]);

        using var book = new XLWorkbook(new MemoryStream(bytes));
        Assert.Equal(["Orders", "Empty"], book.Worksheets.Select(sheet => sheet.Name));
        var orders = book.Worksheet("Orders");
        Assert.Equal(["Name", "Count", "Price", "When", "Paid"], orders.Row(1).Cells(1, 5).Select(cell => cell.GetString()));
        // The Paid cells read back as 1, 0 and 0 for true, null and false.
        Assert.Equal([1d, 0d, 0d], orders.Column(5).Cells(2, 4).Select(cell => cell.GetDouble()));
        Assert.Equal("", orders.Cell("C3").GetString());
        // In the first record, text keeps format 0, Count and Paid use 1, Price uses 7 and When
        // uses 14.
        Assert.Equal([0, 1, 7, 14, 1], orders.Row(2).Cells(1, 5).Select(cell => cell.Style.NumberFormat.NumberFormatId));
        var (white, highlighted) = (XLColor.FromArgb(255, 255, 255), XLColor.FromArgb(235, 235, 255));
        // Row 4 is the third record. Only Price, whose header passes true as its third argument,
        // carries the highlight.
        Assert.Equal([white, white, highlighted, white, white], orders.Row(4).Cells(1, 5).Select(cell => cell.Style.Fill.BackgroundColor));
        var table = orders.Tables.Single();
        Assert.Equal(("A1:E4", "K4Template"), (table.RangeAddress.ToString(), table.Theme.Name));
        Assert.Equal((true, false), (table.ShowRowStripes, table.EmphasizeFirstColumn));
        // The header is frozen unless IsHeaderFreeze is set false, so one row stays above the
        // data.
        Assert.Equal(1, orders.SheetView.SplitRow);
        var empty = book.Worksheet("Empty");
        Assert.Empty(empty.Tables);
        Assert.Equal(0, empty.SheetView.SplitRow);

        var (elements, formats) = ReadTableStyle(bytes);
        Assert.Equal([X.TableStyleValues.HeaderRow, X.TableStyleValues.SecondRowStripe], elements.Select(element => element.Type!.Value));
        // FormatId indexes the stylesheet's differential formats, and the header element's format
        // is bold.
        Assert.NotNull(formats[(int)elements[0].FormatId!.Value].Font!.Bold);
    }

    [Fact]
    public void GenerateWorkBook_FollowsTheTabFlags()
    {
        var bytes = ExcelHelpers.GenerateWorkBook(new Tab
        {
            SheetName = "Flags",
            Headers = [new("Name"), new("Count", CellDataType.Integer)],
            Data = [["Ada", 1], ["Bob", 2]],
            IsHeaderFreeze = false,
            ShowFirstColumn = true,
            IsStriped = true,
        });

        using var book = new XLWorkbook(new MemoryStream(bytes));
        var sheet = book.Worksheet("Flags");
        Assert.Equal(0, sheet.SheetView.SplitRow);
        // With no header flagged for highlighting, the first data cell has no fill pattern of its
        // own.
        Assert.Equal(XLFillPatternValues.None, sheet.Cell("A2").Style.Fill.PatternType);
        Assert.True(sheet.Tables.Single().EmphasizeFirstColumn);
        Assert.Equal([X.TableStyleValues.HeaderRow, X.TableStyleValues.FirstColumn, X.TableStyleValues.SecondRowStripe],
            ReadTableStyle(bytes).Elements.Select(element => element.Type!.Value));
    }

    /// <summary>
    /// Single expects exactly one custom table style in the workbook and throws otherwise.
    /// </summary>
    private static (X.TableStyleElement[] Elements, X.DifferentialFormat[]) ReadTableStyle(byte[] bytes)
    {
        using var document = SpreadsheetDocument.Open(new MemoryStream(bytes), false);
        var stylesheet = document.WorkbookPart!.WorkbookStylesPart!.Stylesheet;
        return (stylesheet.TableStyles!.Elements<X.TableStyle>().Single().Elements<X.TableStyleElement>().ToArray(),
            stylesheet.DifferentialFormats!.Elements<X.DifferentialFormat>().ToArray());
    }
}
