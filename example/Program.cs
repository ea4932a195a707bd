/*
 * Runs the reporting helpers once. It tries the licence and goes on if that throws, writes a
 * striped two-row Orders workbook to report.xlsx, then builds a Word document and prints its text.
 */
using System;
using System.IO;
using Aspose.Words;
using dalrimex.Reporting;
using dalrimex.Reporting.Configuration;
using Microsoft.Extensions.DependencyInjection;

try
{
    new ServiceCollection().AddAsposeLicense();
}
catch (Exception exception)
{
    Console.WriteLine($"Going on unlicensed: {exception.Message}");
}

var path = "report" + FileExtensions.ByMimeType[MimeTypes.Xlsx];
File.WriteAllBytes(path, ExcelHelpers.GenerateWorkBook(new Tab
{
    SheetName = "Orders",
    Headers = [new("Customer"), new("Total", CellDataType.Currency, true), new("Paid", CellDataType.Bool)],
    Data = [["Ada", 29.97m, true], ["Grace", 9.99m, false]],
    IsStriped = true,
}));
Console.WriteLine($"Wrote {path}");

var document = new Document();
var builder = new DocumentBuilder(document);
var section = builder.AddSection(36);
builder.MoveToLastSection();
builder.InsertHtml("<h1>Monthly report</h1><p>Two orders.</p>");
builder.AddHeader("<p>dalrimex</p>");
builder.AddFooter("<p>Page [PAGENUM]</p>");
section.SetFontSize(14);
// GetText ends each paragraph with \r, so each \r becomes a newline for the console.
Console.WriteLine(document.GetText().Replace('\r', '\n'));
