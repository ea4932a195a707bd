// Stand-in for Aspose.Cells.Tables (paid, not served): only the members dalrimex.Reporting calls.
using System.Collections.ObjectModel;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Aspose.Cells.Tables;

public enum TableStyleElementType { HeaderRow, FirstColumn, SecondRowStripe }

public class ListObjectCollection : Collection<ListObject>
{
    public int Add(int startRow, int startColumn, int endRow, int endColumn, bool hasHeaders)
    {
        Add(new ListObject { Range = (startRow, startColumn, endRow, endColumn), ShowHeaderRow = hasHeaders });
        return Count - 1;
    }
}

public class ListObject
{
    internal (int FirstRow, int FirstColumn, int LastRow, int LastColumn) Range;

    public bool ShowHeaderRow { get; set; }
    public bool ShowTableStyleFirstColumn { get; set; }
    public bool ShowTableStyleRowStripes { get; set; }
    public string TableStyleName { get; set; }
}

public class TableStyleCollection : Collection<TableStyle>
{
    /// <summary>Finds or adds the style by name; gives its index.</summary>
    public int AddTableStyle(string name)
    {
        if (this.FirstOrDefault(style => style.Name == name) is not { } style) Add(style = new TableStyle(name));
        return IndexOf(style);
    }

    internal void CopyTo(X.Stylesheet stylesheet)
    {
        var formats = stylesheet.DifferentialFormats ??= new X.DifferentialFormats();
        var tableStyles = stylesheet.TableStyles ??= new X.TableStyles();
        foreach (var style in this)
        {
            var target = new X.TableStyle { Name = style.Name, Pivot = false, Count = (uint)style.TableStyleElements.Count };
            foreach (var element in style.TableStyleElements)
            {
                formats.Append(element.GetElementStyle().ToDifferentialFormat());
                target.Append(new X.TableStyleElement
                {
                    Type = element.Type switch
                    {
                        TableStyleElementType.HeaderRow => X.TableStyleValues.HeaderRow,
                        TableStyleElementType.FirstColumn => X.TableStyleValues.FirstColumn,
                        _ => X.TableStyleValues.SecondRowStripe,
                    },
                    FormatId = (uint)formats.ChildElements.Count - 1,
                });
            }
            tableStyles.Append(target);
        }
        formats.Count = (uint)formats.ChildElements.Count;
        tableStyles.Count = (uint)tableStyles.ChildElements.Count;
    }
}

public class TableStyle(string name)
{
    public string Name { get; } = name;
    public TableStyleElementCollection TableStyleElements { get; } = new();
}

public class TableStyleElementCollection : Collection<TableStyleElement>
{
    /// <summary>Finds or adds the element by type; gives its index.</summary>
    public int Add(TableStyleElementType type)
    {
        if (this.FirstOrDefault(element => element.Type == type) is not { } element) Add(element = new TableStyleElement(type));
        return IndexOf(element);
    }
}

public class TableStyleElement(TableStyleElementType type)
{
    private Style style = new();

    public TableStyleElementType Type { get; } = type;

    /// <summary>A copy: edits reach the element only through SetElementStyle.</summary>
    public Style GetElementStyle() => style.Clone();

    public void SetElementStyle(Style elementStyle) => style = elementStyle.Clone();
}
