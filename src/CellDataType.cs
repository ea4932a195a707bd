/*
 * Column data kinds that pick each column's number format and value conversion.
 */
namespace dalrimex.Reporting;

public enum CellDataType
{
    String,
    Integer,
    Decimal,
    Currency,
    DateTime,
    Date,
    Time,
    Bool,
    Percent,
}
