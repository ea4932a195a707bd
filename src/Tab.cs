namespace dalrimex.Reporting;

/// <summary>
/// Sheet class
/// </summary>
public sealed record Tab
{
    /// <summary>
    /// The header class
    /// </summary>
    public sealed record Header(string Value, CellDataType DataType = CellDataType.String, bool IsHighlighted = false);
    
    public string SheetName { get; set; } = string.Empty;
    /// <summary>
    /// Headers fix the table's column count. Each Data row is read against them by index, and an
    /// empty Data leaves only the named sheet.
    /// </summary>
    public Header[] Headers { get; set; } = [];

    /// <summary>
    /// Headers are fixed by default. False for free headers
    /// </summary>
    public bool IsHeaderFreeze { get; set; } = true;
    
    /// <summary>
    /// The sheet table data 
    /// </summary>
    public object[][] Data { get; set; } = [];
    
    /// <summary>
    /// The first column of the table highlighted
    /// </summary>
    public bool ShowFirstColumn { get; set; }
    
    /// <summary>
    /// Highlight the even rows
    /// </summary>
    public bool IsStriped { get; set; }
}
