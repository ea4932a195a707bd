using System.Collections.Generic;
using System.Collections.ObjectModel;
using Aspose.Words;

namespace dalrimex.Reporting.Configuration;

/// <summary>
///     Defines all mime types for different formats
/// </summary>
public static class MimeTypes
{
    public const string Xlsx = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
    public const string Docx = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
    /// <summary>
    /// BySaveFormat maps only Docx and Pdf. Xlsx has a MIME type here but no save-format key.
    /// </summary>
    public const string Pdf = "application/pdf";

    /// <summary>
    ///     Defines MIME types per format
    /// </summary>
    public static readonly ReadOnlyDictionary<SaveFormat, string> BySaveFormat = new Dictionary<SaveFormat, string>
        {
            [SaveFormat.Docx] = Docx,
            [SaveFormat.Pdf] = Pdf
        }
        .AsReadOnly();
}
