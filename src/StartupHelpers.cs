/*
 * Sets the Aspose license for the Cells, Words and PDF libraries from one license file name, and
 * returns the service collection unchanged so the call can be chained.
 */
using Aspose.Cells;
using Aspose.Pdf;
using Aspose.Words;
using Microsoft.Extensions.DependencyInjection;

namespace dalrimex.Reporting;

public static class StartupHelpers
{
    public const string AsposeLicenseName = "Aspose.Total.NET.lic";
    
    public static IServiceCollection AddAsposeLicense(this IServiceCollection services)
    {
        new Aspose.Cells.License().SetLicense(AsposeLicenseName);   // Aspose.Cells
        new Aspose.Words.License().SetLicense(AsposeLicenseName);  // Aspose.Words
        new Aspose.Pdf.License().SetLicense(AsposeLicenseName);    // Aspose.PDF

        return services;
    }
}
