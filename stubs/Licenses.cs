// Stand-ins for the License classes of Aspose.Cells, Aspose.Words and Aspose.PDF (paid, not served).
// Each always refuses; the libraries run unlicensed.
namespace Aspose
{
    internal static class LicenseRefusal
    {
        public static Exception For(string licenseName) =>
            new InvalidOperationException($"Licence '{licenseName}' refused: a stand-in checks no licence.");
    }
}

namespace Aspose.Cells
{
    public class License
    {
        public void SetLicense(string licenseName) => throw LicenseRefusal.For(licenseName);
    }
}

namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(string licenseName) => throw LicenseRefusal.For(licenseName);
    }
}

namespace Aspose.Pdf
{
    public class License
    {
        public void SetLicense(string licenseName) => throw LicenseRefusal.For(licenseName);
    }
}
