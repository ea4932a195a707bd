// Stand-in for Aspose.Cells (paid, not served): only the members dalrimex.Reporting calls. The workbook
// lives in memory; Save writes it through ClosedXML, then its table styles through OpenXml.
using System.Collections.ObjectModel;
using System.Drawing;
using Aspose.Cells.Tables;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Aspose.Cells;

public enum MemorySetting { MemoryPreference }
public enum SaveFormat { Xlsx }
public enum BackgroundType { None, Solid }
public enum BorderType { TopBorder, BottomBorder, LeftBorder, RightBorder }
public enum CellBorderType { Thin }

public class WorkbookSettings
{
    /// <summary>
    /// This stub only stores the setting and never reads it. In Aspose.Cells, MemoryPreference
    /// changes how the workbook keeps its cell data.
    /// </summary>
    public MemorySetting MemorySetting { get; set; }
}

public class Workbook
{
    public Workbook()
    {
        Worksheets = new WorksheetCollection(this);
        Worksheets.Add();
    }

    public WorksheetCollection Worksheets { get; }
    public WorkbookSettings Settings { get; } = new();

    public Style CreateStyle() => new();

    public void Save(Stream stream, SaveFormat format)
    {
        using var memory = new MemoryStream();
        using (var book = new XLWorkbook())
        {
            foreach (var sheet in Worksheets)
                sheet.CopyTo(book.AddWorksheet(sheet.Name));
            book.SaveAs(memory);
        }
        using (var document = SpreadsheetDocument.Open(memory, true))
            Worksheets.TableStyles.CopyTo(document.WorkbookPart!.WorkbookStylesPart!.Stylesheet);
        memory.WriteTo(stream);
    }
}

public class WorksheetCollection(Workbook workbook) : Collection<Worksheet>
{
    public TableStyleCollection TableStyles { get; } = new();

    public int Add()
    {
        Add(new Worksheet(workbook) { Name = $"Sheet{Count + 1}" });
        return Count - 1;
    }
}

public class Worksheet(Workbook workbook)
{
    private (int Rows, int Columns)? frozen;
    private bool fitColumns, fitRows;

    public string Name { get; set; } = "";
    public Workbook Workbook { get; } = workbook;
    public Cells Cells { get; } = new();
    public ListObjectCollection ListObjects { get; } = new();

    /// <summary>
    /// Only the counts of frozen rows and columns are kept, and row and column are ignored.
    /// Aspose.Cells also uses those two to place the split.
    /// </summary>
    public void FreezePanes(int row, int column, int freezedRows, int freezedColumns) =>
        frozen = (freezedRows, freezedColumns);

    /// <summary>Sizes to the content when the workbook is saved.</summary>
    public void AutoFitColumns() => fitColumns = true;

    /// <summary>
    /// Like AutoFitColumns, this waits until save. Aspose.Cells fits the rows to the content
    /// present at the call.
    /// </summary>
    public void AutoFitRows() => fitRows = true;

    internal void CopyTo(IXLWorksheet target)
    {
        foreach (var ((row, column), cell) in Cells.Items)
        {
            var targetCell = target.Cell(row + 1, column + 1).SetValue(XLCellValue.FromObject(cell.Value));
            cell.Style?.CopyTo(targetCell.Style);
        }
        foreach (var list in ListObjects)
        {
            var (top, left, bottom, right) = list.Range;
            var table = target.Range(top + 1, left + 1, bottom + 1, right + 1).CreateTable();
            table.ShowHeaderRow = list.ShowHeaderRow;
            table.EmphasizeFirstColumn = list.ShowTableStyleFirstColumn;
            table.ShowRowStripes = list.ShowTableStyleRowStripes;
            if (list.TableStyleName != null) table.Theme = new XLTableTheme(list.TableStyleName);
        }
        if (frozen is { } panes) target.SheetView.Freeze(panes.Rows, panes.Columns);
        if (fitColumns) target.Columns().AdjustToContents();
        if (fitRows) target.Rows().AdjustToContents();
    }
}

public class Cells
{
    internal readonly Dictionary<(int Row, int Column), Cell> Items = [];

    public Cell this[int row, int column] =>
        Items.TryGetValue((row, column), out var cell) ? cell : Items[(row, column)] = new Cell();

    public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns) =>
        new(this, firstRow, firstColumn, totalRows, totalColumns);
}

public class Cell
{
    internal object Value;
    internal Style Style;

    public void PutValue(object value) => Value = value;
}

public class Range(Cells cells, int firstRow, int firstColumn, int totalRows, int totalColumns)
{
    public void ApplyStyle(Style style, StyleFlag flag)
    {
        // Any flag other than All leaves the cells untouched here. Aspose.Cells applies the style
        // properties that the flag selects.
        if (!flag.All) return;
        var copy = style.Clone();
        for (var row = firstRow; row < firstRow + totalRows; row++)
        for (var column = firstColumn; column < firstColumn + totalColumns; column++)
            cells[row, column].Style = copy;
    }
}

public class StyleFlag
{
    public bool All { get; set; }
}

public class Font
{
    public string Name { get; set; } = "Calibri";
    public double Size { get; set; } = 11;
    public bool IsBold { get; set; }
    public Color Color { get; set; }

    internal Font Clone() => (Font)MemberwiseClone();
}

public class Style
{
    private Dictionary<BorderType, Color> borders = [];

    public Font Font { get; private set; } = new();
    public BackgroundType Pattern { get; set; }
    public Color BackgroundColor { get; set; }
    public Color ForegroundColor { get; set; }

    public int Number { get; set; }

    /// <summary>
    /// The borderStyle argument is ignored, so every border is written thin. Aspose.Cells uses the
    /// line style it is given.
    /// </summary>
    public void SetBorder(BorderType borderEdge, CellBorderType borderStyle, Color borderColor) =>
        borders[borderEdge] = borderColor;

    internal Style Clone()
    {
        var copy = (Style)MemberwiseClone();
        copy.Font = Font.Clone();
        copy.borders = new(borders);
        return copy;
    }

    internal void CopyTo(IXLStyle target)
    {
        target.Font.SetFontName(Font.Name).Font.SetFontSize(Font.Size).Font.SetBold(Font.IsBold);
        if (!Font.Color.IsEmpty) target.Font.FontColor = XLColor.FromColor(Font.Color);
        if (Pattern is BackgroundType.Solid)
            target.Fill.SetPatternType(XLFillPatternValues.Solid).Fill.SetBackgroundColor(XLColor.FromColor(ForegroundColor));
        foreach (var (edge, color) in borders)
        {
            var (xlColor, thin) = (XLColor.FromColor(color), XLBorderStyleValues.Thin);
            _ = edge switch
            {
                BorderType.TopBorder => target.Border.SetTopBorder(thin).Border.SetTopBorderColor(xlColor),
                BorderType.BottomBorder => target.Border.SetBottomBorder(thin).Border.SetBottomBorderColor(xlColor),
                BorderType.LeftBorder => target.Border.SetLeftBorder(thin).Border.SetLeftBorderColor(xlColor),
                _ => target.Border.SetRightBorder(thin).Border.SetRightBorderColor(xlColor),
            };
        }
        target.NumberFormat.NumberFormatId = Number;
    }

    /// <summary>A table style element's format: bold, colour, fill and borders, as Excel allows.</summary>
    internal X.DifferentialFormat ToDifferentialFormat()
    {
        var format = new X.DifferentialFormat
        {
            Font = new X.Font
            {
                Bold = Font.IsBold ? new X.Bold() : null,
                Color = Font.Color.IsEmpty ? null : new X.Color { Rgb = Hex(Font.Color) },
            },
            Border = new X.Border(),
        };
        if (!BackgroundColor.IsEmpty)
            format.Fill = new X.Fill(new X.PatternFill(new X.BackgroundColor { Rgb = Hex(BackgroundColor) })
                { PatternType = X.PatternValues.Solid });
        foreach (var (edge, color) in borders)
        {
            X.BorderPropertiesType border = edge switch
            {
                BorderType.TopBorder => format.Border.TopBorder = new X.TopBorder(),
                BorderType.BottomBorder => format.Border.BottomBorder = new X.BottomBorder(),
                BorderType.LeftBorder => format.Border.LeftBorder = new X.LeftBorder(),
                _ => format.Border.RightBorder = new X.RightBorder(),
            };
            border.Style = X.BorderStyleValues.Thin;
            border.Color = new X.Color { Rgb = Hex(color) };
        }
        return format;
    }

    private static string Hex(Color color) => color.ToArgb().ToString("X8");
}
