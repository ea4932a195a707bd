using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace dalrimex.Reporting.Configuration;

/// <summary>
///     Defines file extensions for different formats
/// </summary>
public static class FileExtensions
{
    public const string Xlsx = ".xlsx";
    public const string Docx = ".docx";
    public const string Pdf = ".pdf";
    
    /// <summary>
    ///     Defines file extensions per MIME type
    /// </summary>
    public static readonly ReadOnlyDictionary<string, string> ByMimeType = new Dictionary<string, string>
    {
        [MimeTypes.Xlsx] = Xlsx,
        [MimeTypes.Docx] = Docx,
        [MimeTypes.Pdf] = Pdf,
    }.AsReadOnly();
}
