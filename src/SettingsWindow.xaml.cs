/*
 * Implements a settings dialog that copies the per-format sub-objects of a shared COptions (Word,
 * Excel, XML, HTML, Image and ImageResizing) into controls, keeps numeric text boxes within
 * bounds, and writes the controls back only when OK is pressed. Numeric boxes carry a
 * CIntNumberRange or CFloatNumberRange in their Tag, and TextBox_LostFocus rewrites their text to
 * the parsed, clamped value. The image resizing mode swaps those Tag objects at run time. The
 * Defaults button fills one tab from fresh option objects, then restores the old ones, so defaults
 * take effect only through OK.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static SautinSoft.PdfFocus;

namespace CalneVo
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
  

        /// <summary>
        /// Bounds for a float text box, kept in its Tag; From and To are inclusive.
        /// </summary>
        public class CFloatNumberRange
        {
            /// <summary>
            /// Default is both the fallback for unparsable text and the replacement for
            /// out-of-range values; nothing checks that it lies within From..To.
            /// </summary>
            public float From;
            public float To;
            public float Default;
            /// <summary>
            /// Example with From 0.001, To 20, Default 1: "0,5" parses to 0.5 and is kept; "25" or
            /// "abc" both give 1.
            /// </summary>
            public float Parse(string value)
            {
                float val = StrToFloat(value, Default);
                if (val < From || val > To)
                    return Default;
                else
                    return val;
            }
        }

        /// <summary>
        /// Integer counterpart of CFloatNumberRange, with the same inclusive bounds and Default
        /// fallback.
        /// </summary>
        public class CIntNumberRange
        {
            public int From;
            public int To;
            public int Default;
            /// <summary>
            /// Example with the DPI range From 72, Default 72: "300" stays 300, "50" becomes 72,
            /// and "" fails to parse and also becomes 72.
            /// </summary>
            public int Parse(string value)
            {
                int val = StrToInt(value, Default);
                if (val < From || val > To)
                    return Default;
                else
                    return val;
            }
        }

        /// <summary>
        /// Parses with a '.' decimal separator whatever the current culture, and returns defval
        /// when parsing fails.
        /// </summary>
        public static float StrToFloat(string value, float defval)
        {
            // A new NumberFormatInfo starts from invariant settings, so only the separator set
            // below differs.
            NumberFormatInfo NFI = new NumberFormatInfo();
            NFI.NumberDecimalSeparator = ".";

            // Patch, 2018.01.28
            // For some reason an average german user writes values like "0,4" instead of "0.4".
            value = value.Replace(',', '.');
            // Patch, 2018.01.28


            if (float.TryParse(value, NumberStyles.Float, NFI, out float res))
                return res;
            else
                return defval;
        }
        /// <summary>
        /// Uses culture-independent formatting; returns defval for empty text, non-digits, decimals
        /// such as "2.5", or values outside the int range.
        /// </summary>
        public static int StrToInt(string value, int defval)
        {
            NumberFormatInfo NFI = new NumberFormatInfo();

            // NumberStyles.Integer accepts a leading sign and surrounding whitespace only.
            if (int.TryParse(value, NumberStyles.Integer, NFI, out int res))
                return res;
            else
                return defval;
        }

        /// <summary>
        /// The options object this dialog reads in UpdateControls, edits in Button_OK_Click and
        /// temporarily swaps parts of in Button_Defaults_Click.
        /// </summary>
        COptions _options;

        public SettingsWindow(COptions options, EConvertionDirection convertionDirection)
        {
            // Must be set before any UpdateControls call, since every branch reads from it.
            _options = options;
            InitializeComponent();
            this.WindowHeader.MouseLeftButtonDown += new MouseButtonEventHandler(WindowHeader_MouseLeftButtonDown);

            // Range tags are attached before the text boxes are filled, so TextBox_LostFocus finds
            // a range from the first focus change on.
            TB_ExcelLeftIndent.Tag = new CIntNumberRange() { From = 0, To = 65536, Default = 0 };
            TB_ExcelTopIndent.Tag = new CIntNumberRange() { From = 0, To = 65536, Default = 0 };
            TB_ExcelSpacingBetweenTables.Tag = new CIntNumberRange() { From = 0, To = 65536, Default = 0 };
            TB_HTMLImageNumStart.Tag = new CIntNumberRange() { From = 0, To = Int32.MaxValue, Default = 0 };
            // DPI below 72 is refused and replaced by 72, matching the fallback used in
            // Button_OK_Click.
            TB_ImageDPI.Tag = new CIntNumberRange() { From = 72, To = Int32.MaxValue, Default = 72 };

            // Subscribed before UpdateControls sets CB_ImageResizingMode.SelectedIndex, so that
            // change can run the handler and set the dimension tags and enabled states.
            CB_ImageResizingMode.SelectionChanged += CB_ImageResizingMode_SelectionChanged;

            // Casting the enum to a tab index assumes the tab order matches the
            // EConvertionDirection values.
            TabControl_OutputDirection.SelectedIndex = (int)convertionDirection;
            // All five tabs are filled, not just the selected one, because OK reads every tab's
            // controls.
            UpdateControls(EConvertionDirection.ToWord);
            UpdateControls(EConvertionDirection.ToExcel);
            UpdateControls(EConvertionDirection.ToXML);
            UpdateControls(EConvertionDirection.ToHTML);
            UpdateControls(EConvertionDirection.ToImage);
        }

        /// <summary>
        /// Copies one sub-object of _options into its tab's controls; Button_Defaults_Click reuses
        /// it by pointing _options at fresh objects first.
        /// </summary>
        private void UpdateControls(EConvertionDirection convertionDirection)
        {
            switch (convertionDirection)
            {
                case EConvertionDirection.ToWord:
                    switch (_options.Word.RenderMode)
                    {
                        case CWordOptions.eRenderMode.Flowing:
                            RB_WordConvertionModeFlowing.IsChecked = true;
                            break;
                        case CWordOptions.eRenderMode.Continuous:
                            RB_WordConvertionModeContinuous.IsChecked = true;
                            break;
                        case CWordOptions.eRenderMode.Exact:
                            RB_WordConvertionModeExact.IsChecked = true;
                            break;
                    }
                    CheckBox_WordDetectTables.IsChecked = _options.Word.DetectTables;
                    // Any format other than Docx selects the second item, which Button_OK_Click
                    // maps back by looking for "rtf" in the item text.
                    if (_options.Word.Format == CWordOptions.eWordDocument.Docx)
                        CB_WordOutputFormat.SelectedIndex = 0;
                    else
                        CB_WordOutputFormat.SelectedIndex = 1;
                    break;
                case EConvertionDirection.ToExcel:
                    CheckBox_ExcelConvertNonTabularDataToSpreadsheet.IsChecked = _options.Excel.ConvertNonTabularDataToSpreadsheet;
                    CheckBox_ExcelSingleSheet.IsChecked = _options.Excel.SingleSheet;
                    TB_ExcelLeftIndent.Text = _options.Excel.LeftIndent.ToString();
                    TB_ExcelTopIndent.Text = _options.Excel.TopIndent.ToString();
                    TB_ExcelSpacingBetweenTables.Text = _options.Excel.SpacingBetweenTables.ToString();
                    break;
                case EConvertionDirection.ToXML:
                    CheckBox_XmlConvertNonTabularDataToSpreadsheet.IsChecked = _options.Xml.ConvertNonTabularDataToSpreadsheet;
                    break;
                case EConvertionDirection.ToHTML:
                    TB_HTMLImageFileName.Text = _options.Html.ImageFileName;
                    TB_HTMLImageNumStart.Text = _options.Html.ImageNumStart.ToString();
                    TB_HtmlTitle.Text = _options.Html.Title;
                    CheckBox_HtmlUseNumericCharacterReference.IsChecked = _options.Html.UseNumericCharacterReference;
                    CheckBox_HtmlProduceInlineCSS.IsChecked = _options.Html.InlineCSS;
                    CheckBox_HtmlProduceOnlyHtmlBody.IsChecked = _options.Html.ProduceOnlyHtmlBody;
                    RB_HtmlEmbedImages.IsChecked = _options.Html.IncludeImageInHtml;
                    RB_HtmlDontEmbedImages.IsChecked = !_options.Html.IncludeImageInHtml;
                    // Always reset to the first item; no option value is read for this combo box.
                    CB_HtmlImagesFormat.SelectedIndex = 0;
                    // Called after both radio buttons are set, so the enabled state reflects the
                    // loaded value.
                    UpdateHtmlStoreImagesControls();
                    break;
                case EConvertionDirection.ToImage:

                    // A null format maps to index 4. The other indices mirror the switch in
                    // Button_OK_Click; if no branch matches, the combo box keeps its current
                    // selection.
                    if (_options.Image.ImageFormat == null)
                        CB_ImageOutputFormat.SelectedIndex = 4;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Png)
                        CB_ImageOutputFormat.SelectedIndex = 0;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Bmp)
                        CB_ImageOutputFormat.SelectedIndex = 1;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Jpeg)
                        CB_ImageOutputFormat.SelectedIndex = 2;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Tiff)
                        CB_ImageOutputFormat.SelectedIndex = 3;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Gif)
                        CB_ImageOutputFormat.SelectedIndex = 5;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Wmf)
                        CB_ImageOutputFormat.SelectedIndex = 6;
                    else if (_options.Image.ImageFormat == System.Drawing.Imaging.ImageFormat.Emf)
                        CB_ImageOutputFormat.SelectedIndex = 7;

                    CheckBox_ImageKeepAspectRatio.IsChecked = _options.ImageResizing.ImageKeepAspectRatio;
                    // Relies on the combo items being in the same order as the eColorDepth values.
                    CB_ImageColorDepth.SelectedIndex = (int)_options.Image.ColorDepth;
                    TB_ImageDPI.Text = _options.Image.Dpi.ToString();
                    CB_ImageResizingMode.SelectedIndex = (int)_options.ImageResizing.ImageResizingMode;
                    TB_ImageXDimension.Text = _options.ImageResizing.ImageXDimension.ToString();
                    TB_ImageYDimension.Text = _options.ImageResizing.ImageYDimension.ToString();
                    break;
            }
        }

        /// <summary>
        /// The image file name and start number only matter when images are written to separate
        /// files, so they are editable only when embedding is off.
        /// </summary>
        void UpdateHtmlStoreImagesControls()
        {
            // Casting IsChecked from bool? to bool throws if it is null, so this assumes the radio
            // button is never in the indeterminate state.
            TB_HTMLImageFileName.IsEnabled = !(bool)RB_HtmlEmbedImages.IsChecked;
            TB_HTMLImageNumStart.IsEnabled = !(bool)RB_HtmlEmbedImages.IsChecked;
        }

        /// <summary>
        /// Called from MouseLeftButtonDown, which meets DragMove's need for the left button to be
        /// pressed, so the header can move this window.
        /// </summary>
        void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Begin dragging the window
            this.DragMove();
        }

        /// <summary>
        /// Normalises any text box whose Tag holds a range, and leaves other boxes alone.
        /// CB_ImageResizingMode_SelectionChanged also calls it directly.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {

            TextBox textBox = sender as TextBox;
            if (textBox.Tag is CFloatNumberRange)
            {
                float num = (textBox.Tag as CFloatNumberRange).Parse(textBox.Text);
                // ToString uses the current culture and may write "0,5". StrToFloat turns the
                // comma back into a point, so the value still round-trips.
                textBox.Text = num.ToString();
            }
            else if (textBox.Tag is CIntNumberRange)
            {
                int num = (textBox.Tag as CIntNumberRange).Parse(textBox.Text);
                textBox.Text = num.ToString();
            }
        }

        /// <summary>
        /// Index 0 disables resizing; the other indices pick the rule that the X and Y values must
        /// follow.
        /// </summary>
        private void CB_ImageResizingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CB_ImageResizingMode.SelectedIndex == 0)
            {
                CheckBox_ImageKeepAspectRatio.IsEnabled = false;
                TB_ImageXDimension.IsEnabled = false;
                TB_ImageYDimension.IsEnabled = false;
            }
            else
            {
                CheckBox_ImageKeepAspectRatio.IsEnabled = true;
                TB_ImageXDimension.IsEnabled = true;
                TB_ImageYDimension.IsEnabled = true;
                // Each case sets new range tags and re-runs TextBox_LostFocus so the current text
                // is checked at once. For example, "2.5" in mode 1 fails StrToInt and becomes 1.
                switch (CB_ImageResizingMode.SelectedIndex)
                {
                    case 1:
                        // Mode 1 takes whole numbers of at least 1.
                        TB_ImageXDimension.Tag = new CIntNumberRange() { From = 1, To = Int32.MaxValue, Default = 1 };
                        TB_ImageYDimension.Tag = new CIntNumberRange() { From = 1, To = Int32.MaxValue, Default = 1 };
                        TextBox_LostFocus(TB_ImageXDimension, new RoutedEventArgs());
                        TextBox_LostFocus(TB_ImageYDimension, new RoutedEventArgs());
                        break;
                    case 2:
                        // Mode 2 takes any float of at least 1.
                        TB_ImageXDimension.Tag = new CFloatNumberRange() { From = 1, To = float.MaxValue, Default = 1 };
                        TB_ImageYDimension.Tag = new CFloatNumberRange() { From = 1, To = float.MaxValue, Default = 1 };
                        TextBox_LostFocus(TB_ImageXDimension, new RoutedEventArgs());
                        TextBox_LostFocus(TB_ImageYDimension, new RoutedEventArgs());
                        break;
                    case 3:
                        // Mode 3 takes floats from 0.001 to 20; "25" is out of range and becomes
                        // 1.
                        TB_ImageXDimension.Tag = new CFloatNumberRange() { From = 0.001f, To = 20, Default = 1 };
                        TB_ImageYDimension.Tag = new CFloatNumberRange() { From = 0.001f, To = 20, Default = 1 };
                        TextBox_LostFocus(TB_ImageXDimension, new RoutedEventArgs());
                        TextBox_LostFocus(TB_ImageYDimension, new RoutedEventArgs());
                        break;
                }
            }
        }

        /// <summary>
        /// Writes every tab back into _options, then closes with a true DialogResult.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // If neither of the first two radio buttons is checked, the mode falls through to
            // Exact.
            if ((bool)RB_WordConvertionModeFlowing.IsChecked)
                _options.Word.RenderMode = CWordOptions.eRenderMode.Flowing;
            else if ((bool)RB_WordConvertionModeContinuous.IsChecked)
                _options.Word.RenderMode = CWordOptions.eRenderMode.Continuous;
            else
                _options.Word.RenderMode = CWordOptions.eRenderMode.Exact;
            _options.Word.DetectTables = (bool)CheckBox_WordDetectTables.IsChecked;
            // The Word format is chosen by searching the selected item's text, ignoring case, for
            // "rtf"; anything else means Docx.
            if (CB_WordOutputFormat.SelectedValue.ToString().ToLower().IndexOf("rtf") > -1)
                _options.Word.Format = CWordOptions.eWordDocument.Rtf;
            else
                _options.Word.Format = CWordOptions.eWordDocument.Docx;

            _options.Excel.SingleSheet = (bool)CheckBox_ExcelSingleSheet.IsChecked;
            _options.Excel.ConvertNonTabularDataToSpreadsheet = (bool)CheckBox_ExcelConvertNonTabularDataToSpreadsheet.IsChecked;
            // These values are parsed again without the range check; they rely on
            // TextBox_LostFocus having already normalised the text.
            _options.Excel.LeftIndent = StrToInt(TB_ExcelLeftIndent.Text, 0);
            _options.Excel.TopIndent = StrToInt(TB_ExcelTopIndent.Text, 0);
            _options.Excel.SpacingBetweenTables = StrToInt(TB_ExcelSpacingBetweenTables.Text, 0);

            _options.Xml.ConvertNonTabularDataToSpreadsheet = (bool)CheckBox_XmlConvertNonTabularDataToSpreadsheet.IsChecked;

            _options.Html.ImageFileName = TB_HTMLImageFileName.Text;
            _options.Html.ImageNumStart = StrToInt(TB_HTMLImageNumStart.Text, 0);
            _options.Html.Title = TB_HtmlTitle.Text;
            _options.Html.UseNumericCharacterReference = (bool)CheckBox_HtmlUseNumericCharacterReference.IsChecked;
            _options.Html.InlineCSS = (bool)CheckBox_HtmlProduceInlineCSS.IsChecked;
            _options.Html.ProduceOnlyHtmlBody = (bool)CheckBox_HtmlProduceOnlyHtmlBody.IsChecked;
            _options.Html.IncludeImageInHtml = (bool)RB_HtmlEmbedImages.IsChecked;

            // Index 4 means no format and is stored as null. An index outside 0 to 7 leaves the
            // previous format unchanged.
            switch (CB_ImageOutputFormat.SelectedIndex)
            {
                case 0:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case 1:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case 2:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case 3:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                    break;
                case 4:
                    _options.Image.ImageFormat = null;
                    break;
                case 5:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case 6:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Wmf;
                    break;
                case 7:
                    _options.Image.ImageFormat = System.Drawing.Imaging.ImageFormat.Emf;
                    break;
            }
            _options.ImageResizing.ImageKeepAspectRatio = (bool)CheckBox_ImageKeepAspectRatio.IsChecked;
            _options.Image.ColorDepth = (CImageOptions.eColorDepth)CB_ImageColorDepth.SelectedIndex;
            // Falls back to 72 if the text fails to parse, the same default as the DPI range.
            _options.Image.Dpi = StrToInt(TB_ImageDPI.Text, 72);
            _options.ImageResizing.ImageResizingMode = (EImageResizingMode)CB_ImageResizingMode.SelectedIndex;
            // Parsed as float even in integer mode, since whole-number text also parses as a
            // float; unparsable text gives 0.
            _options.ImageResizing.ImageXDimension = StrToFloat(TB_ImageXDimension.Text, 0);
            _options.ImageResizing.ImageYDimension = StrToFloat(TB_ImageYDimension.Text, 0);

            // Setting DialogResult reports success to the caller of ShowDialog.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Resets only the controls of the selected tab; _options itself is not changed.
        /// </summary>
        private void Button_Defaults_Click(object sender, RoutedEventArgs e)
        {
            // Tab indices 0 to 4 are taken to match Word, Excel, XML, HTML and Image, the order
            // used by the constructor's cast.
            switch (TabControl_OutputDirection.SelectedIndex)
            {
                case 0:
                    {
                        // The old object is kept, a default one is swapped in just long enough for
                        // UpdateControls to read it, and the old one is restored. The defaults
                        // therefore persist only if OK is pressed later.
                        CWordOptions cacheWord = _options.Word;
                        _options.Word = new CWordOptions();
                        UpdateControls(EConvertionDirection.ToWord);
                        _options.Word = cacheWord;
                    }
                    break;
                case 1:
                    {
                        CExcelOptions cacheExcel = _options.Excel;
                        _options.Excel = new CExcelOptions();
                        UpdateControls(EConvertionDirection.ToExcel);
                        _options.Excel = cacheExcel;
                    }
                    break;
                case 2:
                    {
                        CXmlOptions cacheXml = _options.Xml;
                        _options.Xml = new CXmlOptions();
                        UpdateControls(EConvertionDirection.ToXML);
                        _options.Xml = cacheXml;
                    }
                    break;
                case 3:
                    {
                        CHtmlOptions cacheHtml = _options.Html;
                        _options.Html = new CHtmlOptions();
                        UpdateControls(EConvertionDirection.ToHTML);
                        _options.Html = cacheHtml;
                    }
                    break;
                case 4:
                    {
                        // The image tab shows two sub-objects, so both are swapped and restored
                        // together.
                        CImageOptions cacheImage = _options.Image;
                        CImageResizingOptions cacheImageResizing = _options.ImageResizing;
                        _options.Image = new CImageOptions();
                        _options.ImageResizing = new CImageResizingOptions();
                        UpdateControls(EConvertionDirection.ToImage);
                        _options.Image = cacheImage;
                        _options.ImageResizing = cacheImageResizing;
                    }
                    break;
            }


        }

        /// <summary>
        /// Linked to the embed radio button's checked and unchecked events so the file name and
        /// start number boxes follow the choice.
        /// </summary>
        private void RadioButton_HtmlEmbedImages_Checked(object sender, RoutedEventArgs e)
        {
            UpdateHtmlStoreImagesControls();
        }

        private void RadioButton_HtmlEmbedImages_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateHtmlStoreImagesControls();
        }
    }
}
