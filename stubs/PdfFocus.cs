// Stand-in for the commercial SautinSoft.PdfFocus library, which NuGet does not serve: only the option classes that SettingsWindow reads and writes, no conversion.
namespace SautinSoft
{
    /// <summary>
    /// This stub declares only nested option types and has no members of its own, whereas the
    /// library's PdfFocus opens a PDF and converts it to Word, Excel, XML, HTML or images.
    /// </summary>
    public class PdfFocus
    {
        public class CWordOptions
        {
            public enum eRenderMode { Flowing, Continuous, Exact }
            public enum eWordDocument { Docx, Rtf }

            public eRenderMode RenderMode;
            public bool DetectTables;
            public eWordDocument Format;
        }

        public class CExcelOptions
        {
            public bool SingleSheet;
            public bool ConvertNonTabularDataToSpreadsheet;
            public int LeftIndent;
            public int TopIndent;
            public int SpacingBetweenTables;
        }

        public class CXmlOptions
        {
            public bool ConvertNonTabularDataToSpreadsheet;
        }

        public class CHtmlOptions
        {
            public string ImageFileName = "";
            public string Title = "";
            public int ImageNumStart;
            public bool UseNumericCharacterReference;
            public bool InlineCSS;
            public bool ProduceOnlyHtmlBody;
            public bool IncludeImageInHtml;
        }

        public class CImageOptions
        {
            public enum eColorDepth { Rgb24bpp, Grayscale8bpp, BlackWhite1bpp }

            public System.Drawing.Imaging.ImageFormat ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
            public eColorDepth ColorDepth;
            public int Dpi = 72;
        }
    }
}
