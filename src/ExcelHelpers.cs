/*
 * Builds an in-memory .xlsx workbook from Tab records, one worksheet per tab, and returns its
 * bytes. GenerateWorkBook clears the default sheets, then for each tab adds a sheet and fills it.
 * Filling sets the sheet name and, when the tab has data rows, builds a table with a custom table
 * style, per-column cell styles and number formats, and the values, then auto-fits. Shared helpers
 * set the font and colors, so headers, first column, stripes and body cells match. A tab with no
 * data rows gets a named sheet with no headers or table.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Tables;
using Color = System.Drawing.Color;

namespace dalrimex.Reporting;

public static class ExcelHelpers
{
    
    private const string TemplateName = "K4Template";
    
    private const string Calibri = "Calibri";
    private const int FontSize = 11;
    
    /// <summary>
    /// Each CellDataType maps to the number format index assigned to Style.Number. Bool shares
    /// Integer's entry because boolean cells hold 1 or 0. The expression-bodied property builds a
    /// new dictionary on every read.
    /// </summary>
    private static Dictionary<CellDataType, int> ValueTypeNumber =>
        new Dictionary<CellDataType, int>
        {
            {CellDataType.String, 0},
            {CellDataType.Integer, 1},
            {CellDataType.Decimal, 2},
            {CellDataType.Currency, 7},
            {CellDataType.DateTime, 22},
            {CellDataType.Date, 14},
            {CellDataType.Time, 21},
            {CellDataType.Bool, 1},
            {CellDataType.Percent, 10},
        };

    /// <summary>
    /// Bool columns store these integers instead of Excel booleans; see MapCellValue.
    /// </summary>
    private const int True = 1;
    private const int False = 0;

    public static byte[] GenerateWorkBook(Tab tab)
    {
        // Wraps the single tab in a list so both overloads share one path.
        return GenerateWorkBook(new List<Tab> {tab});
    }
    
    public static byte[] GenerateWorkBook(IList<Tab> tabs)
    {
        var workbook = new Workbook();
        // Removing the default sheet keeps each worksheet's index equal to its tab's index, which
        // FillWorksheet relies on when it reads Worksheets[index].
        workbook.Worksheets.Clear();
        workbook.Settings.MemorySetting = MemorySetting.MemoryPreference;
        for (var index = 0; index < tabs.Count; index++)
        {
            // The sheet added here lands at position index, so it must be added before
            // FillWorksheet reads it.
            workbook.Worksheets.Add();
            workbook.FillWorksheet(tabs, index);
        }
        return workbook.SaveToBytes();
    }
    
    private static void FillWorksheet(this Workbook workbook, IList<Tab> tabs, int index)
    {
        var sheet = workbook.Worksheets[index];
        sheet.Name = tabs[index].SheetName;
        
        // With no data rows the sheet stays empty apart from its name.
        if (tabs[index].Data.Length is 0) return;
        
        sheet.AddTable(tabs[index]);
        // Auto-fitting runs after the data is written, so widths follow the written values.
        sheet.AutoFitColumns();
        sheet.AutoFitRows();
    }
    
    private static void AddTable(this Worksheet sheet, Tab tab)
    {
        // The table spans row 0, the header, down to row Data.Length, and columns 0 through
        // Headers.Length - 1. For example, 3 data rows and 4 headers give A1:D4. The final true
        // marks the first row as headers.
        var listObject = sheet.ListObjects[
            sheet.ListObjects.Add(0, 0, tab.Data.Length, tab.Headers.Length - 1, true)
        ];

        // The table style is set up first, then headers and column styles, then the values.
        listObject.ApplyTableStyle(sheet.Workbook, tab);
        sheet.AddHeadersAndApplyColumnsStyle(tab);
        sheet.AddData(tab);
    }

    private static void AddHeadersAndApplyColumnsStyle(this Worksheet sheet, Tab tab)
    {
        // Freezes the single header row so it stays visible while scrolling.
        if(tab.IsHeaderFreeze)
            sheet.FreezePanes(1, 0, 1, 0);
        
        for (var i = 0; i < tab.Headers.Length; i++)
        {
            sheet.Cells[0, i].PutValue(tab.Headers[i].Value);

            // When the first-column table style is on, column 0 gets its header text but no cell
            // style, so the table style element shows through.
            if (i is 0 && tab.ShowFirstColumn) continue;
            
            // A fresh style per column keeps one column's highlight and number format from
            // reaching the others.
            var style = sheet.Workbook.CreateStyle();
            if (tab.Headers[i].IsHighlighted)
                style.ApplyHighlightedCellStyle();
            else
                style.ApplyDefaultCellStyle();

            // A data type with no entry keeps the style's default number format.
            if (ValueTypeNumber.TryGetValue(tab.Headers[i].DataType, out var value))
                style.Number = value;
                        
            // The range covers only the data cells below the header in column i. StyleFlag All
            // applies every property of the style.
            sheet.Cells.CreateRange(1, i, tab.Data.Length, 1)
                .ApplyStyle(style, new StyleFlag{All = true});
        }
    }

    private static void AddData(this Worksheet sheet, Tab tab)
    {
        for (var i = 0; i < tab.Data.Length; i++)
        for (var j = 0; j < tab.Data[i].Length; j++)
            sheet.Cells[i + 1, j].PutValue(tab.Data[i][j].MapCellValue(tab.Headers[j].DataType) ?? string.Empty);
    }

    /// <summary>
    /// In Bool columns null and false give 0 and true gives 1, and a value that is not a bool makes
    /// the cast throw. Every other type passes through unchanged for PutValue to type.
    /// </summary>
    private static object? MapCellValue(this object value, CellDataType dataType) => dataType is CellDataType.Bool
        ? value is null
            ? False
            : (bool) value ? True : False
        : value;

    private static void ApplyDefaultCellStyle(this Style style)
    {
        style.Font.ApplyFontStyle();
        // With a solid pattern the visible fill comes from ForegroundColor, and BackgroundColor is
        // set to the same white.
        style.Pattern = BackgroundType.Solid;
        style.BackgroundColor = Color.White;
        style.ForegroundColor = Color.White;
        var borderColor = Color.FromArgb(255, 233, 233, 233);
        style.SetBorder(BorderType.TopBorder, CellBorderType.Thin, borderColor); 
        style.SetBorder(BorderType.BottomBorder, CellBorderType.Thin, borderColor);
    }
    
    /// <summary>
    /// Same as the default style but with a pale fill. It is also used for the striped rows.
    /// </summary>
    private static void ApplyHighlightedCellStyle(this Style style)
    {
        style.Font.ApplyFontStyle();
        style.Pattern = BackgroundType.Solid;
        style.BackgroundColor = Color.FromArgb(255, 235, 235, 255);
        style.ForegroundColor = Color.FromArgb(255, 235, 235, 255);
        var borderColor = Color.FromArgb(255, 233, 233, 233);
        style.SetBorder(BorderType.TopBorder, CellBorderType.Thin, borderColor); 
        style.SetBorder(BorderType.BottomBorder, CellBorderType.Thin, borderColor);
    }

    private static void ApplyTableStyle(this ListObject table, Workbook workbook, Tab tab)
    {
        // Each table gets a custom table style registered under TemplateName. Its elements are
        // filled in before the table is pointed at it by name below.
        var tableStyleIndex = workbook.Worksheets.TableStyles.AddTableStyle(TemplateName);
        var tableStyle = workbook.Worksheets.TableStyles[tableStyleIndex];

        table.ApplyHeaderStyle(tableStyle);
        
        if (tab.ShowFirstColumn)
            table.ApplyFirstColumnStyle(tableStyle);

        if (tab.IsStriped)
            table.ApplyRowStripedStyle(tableStyle);
        
        table.TableStyleName = TemplateName;
    }

    private static void ApplyHeaderStyle(this ListObject table, TableStyle tableStyle)
    {
        // Add returns the new element's index. The element's style is read, changed, then written
        // back with SetElementStyle.
        var tableStyleElement = tableStyle.TableStyleElements[
            tableStyle.TableStyleElements.Add(TableStyleElementType.HeaderRow)];
        var style = tableStyleElement.GetElementStyle();
        
        style.Font.ApplyFontStyle(true);
        style.BackgroundColor = Color.FromArgb(255, 217, 217, 255);

        var borderColor = Color.FromArgb(255, 191, 191, 224);
        style.SetBorder(BorderType.LeftBorder, CellBorderType.Thin, borderColor);
        style.SetBorder(BorderType.RightBorder, CellBorderType.Thin, borderColor);
        
        tableStyleElement.SetElementStyle(style);
        // The header element takes effect only when the table shows its header row.
        table.ShowHeaderRow = true;
    }

    private static void ApplyFirstColumnStyle(this ListObject table, TableStyle tableStyle)
    {
        var tableStyleElement = tableStyle.TableStyleElements[
            tableStyle.TableStyleElements.Add(TableStyleElementType.FirstColumn)];
        var style = tableStyleElement.GetElementStyle();
        
        style.Font.ApplyFontStyle(true);
        style.BackgroundColor = Color.FromArgb(255, 217, 217, 255);
        
        var borderColor = Color.FromArgb(255, 191, 191, 224);
        style.SetBorder(BorderType.TopBorder, CellBorderType.Thin, borderColor);
        style.SetBorder(BorderType.BottomBorder, CellBorderType.Thin, borderColor);

        tableStyleElement.SetElementStyle(style);
        table.ShowTableStyleFirstColumn = true;
    }

    private static void ApplyRowStripedStyle(this ListObject table, TableStyle tableStyle)
    {
        var tableStyleElement = tableStyle.TableStyleElements[
            tableStyle.TableStyleElements.Add(TableStyleElementType.SecondRowStripe)];
        var style = tableStyleElement.GetElementStyle();
        style.ApplyHighlightedCellStyle();
        tableStyleElement.SetElementStyle(style);
        
        table.ShowTableStyleRowStripes = true;
    }

    /// <summary>
    /// Bold is turned on only for the header row and first column elements.
    /// </summary>
    private static void ApplyFontStyle(this Font font, bool isBold = false)
    {
        font.Name = Calibri;
        font.Size = FontSize;
        font.IsBold = isBold;
        font.Color = Color.FromArgb(255, 28, 31, 77);
    }

    private static byte[] SaveToBytes(this Workbook workbook)
    {
        var memory = new MemoryStream();
        workbook.Save(memory, SaveFormat.Xlsx);
        // ToArray returns all bytes written to the stream, whatever its position.
        return memory.ToArray();
    }
}
