/*
 * Checks that licence registration throws InvalidOperationException when the licence is refused.
 * Also checks that the lookups map save formats to MIME types and MIME types to file extensions.
 */
using Aspose.Words;
using dalrimex.Reporting;
using dalrimex.Reporting.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

public class StartupAndConfigurationTests
{
    [Fact]
    public void AddAsposeLicense_ThrowsBecauseTheLicenceIsRefused() =>
        Assert.Throws<InvalidOperationException>(() => new ServiceCollection().AddAsposeLicense());

    [Fact]
    public void FormatLookups_MapSaveFormatsAndMimeTypes()
    {
        Assert.Equal(MimeTypes.Docx, MimeTypes.BySaveFormat[SaveFormat.Docx]);
        Assert.Equal(MimeTypes.Pdf, MimeTypes.BySaveFormat[SaveFormat.Pdf]);
        // Only Docx and Pdf have a MIME type here.
        Assert.Equal(2, MimeTypes.BySaveFormat.Count);
        Assert.Equal(".xlsx", FileExtensions.ByMimeType[MimeTypes.Xlsx]);
        Assert.Equal(".docx", FileExtensions.ByMimeType[MimeTypes.Docx]);
        Assert.Equal(".pdf", FileExtensions.ByMimeType[MimeTypes.Pdf]);
    }
}
