using static SautinSoft.PdfFocus;

namespace CalneVo
{
    /// <summary>
    /// The order follows the TabControl_OutputDirection tabs: SettingsWindow casts it to the tab index.
    /// </summary>
    public enum EConvertionDirection
    {
        ToWord,
        ToExcel,
        ToXML,
        ToHTML,
        ToImage
    }

    /// <summary>
    /// The order follows the CB_ImageResizingMode items: SettingsWindow casts between the two.
    /// </summary>
    public enum EImageResizingMode
    {
        NoResizing,
        Pixels,
        Points,
        ScaleFactor
    }

    public class CImageResizingOptions
    {
        public bool ImageKeepAspectRatio;
        public EImageResizingMode ImageResizingMode;
        public float ImageXDimension;
        public float ImageYDimension;
    }

    /// <summary>
    /// The options that SettingsWindow edits. Each part is settable, since Button_Defaults_Click
    /// swaps in a fresh one and puts the cached one back.
    /// </summary>
    public class COptions
    {
        public CWordOptions Word = new CWordOptions();
        public CExcelOptions Excel = new CExcelOptions();
        public CXmlOptions Xml = new CXmlOptions();
        public CHtmlOptions Html = new CHtmlOptions();
        public CImageOptions Image = new CImageOptions();
        public CImageResizingOptions ImageResizing = new CImageResizingOptions();
    }
}
