/*
 * Main window of a watermarking tool. The user opens an image, sets text, font, size, color,
 * style, padding, position and DPI, previews the result and saves it in one of three formats. The
 * loaded image is kept in OldBmp, and every preview redraws from it through WaterText.BuildImage,
 * replacing what img shows. Saving first regenerates the preview so the file matches the current
 * settings, then encodes img.Source. Combo box item order matters, since location and format
 * indices are mapped back to enum values and encoders by position.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using ImageProc;

namespace MyWater
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Unwatermarked image as loaded; set together with img.Source in btnOpen_Click and used as
        /// the drawing base for every preview.
        /// </summary>
        private BitmapImage OldBmp;

        public Window1()
        {
            InitializeComponent();
            // The title joins the assembly title and version read from the properties at the end
            // of the class.
            this.Title = string.Format("{0} - {1}", TitleText, AppVersion);
            //--------添加字体
            cmbFonts.Items.Clear();
            // Font names come from the GDI+ installed families; the chosen name is later turned
            // into a WPF FontFamily inside BuildImage.
            System.Drawing.FontFamily[] fonts = System.Drawing.FontFamily.Families;
            foreach (System.Drawing.FontFamily f in fonts)
            {
                cmbFonts.Items.Add(f.Name);
            }
            if (cmbFonts.Items.Count > 0)
            {
                cmbFonts.SelectedIndex = 0;
            }
            // These nine entries must stay in this order, because CreatePreView maps SelectedIndex
            // 0 through 8 to WaterLocation values by position.
            cmbLocation.Items.Add("顶部居左");
            cmbLocation.Items.Add("顶部居中");
            cmbLocation.Items.Add("顶部居右");
            cmbLocation.Items.Add("中部居左");
            cmbLocation.Items.Add("中部居中");
            cmbLocation.Items.Add("中部居右");
            cmbLocation.Items.Add("底部居左");
            cmbLocation.Items.Add("底部居中");
            cmbLocation.Items.Add("底部居右");
            cmbLocation.SelectedIndex = 0;
            //--------
            cmbFormat.Items.Add("Jpg");
            cmbFormat.Items.Add("Bmp");
            cmbFormat.Items.Add("Png");
            // Indices 0, 1 and 2 here correspond to the JPEG, BMP and PNG encoder cases in
            // btnSave_Click.
            cmbFormat.SelectedIndex = 0;
            //--------
            Binding bd = new Binding();
            // The open-big button's visibility follows img.Source; with no ConverterParameter,
            // VisibleConvert hides it while no image is loaded and shows it for any loaded image.
            bd.Path = new PropertyPath(Image.SourceProperty);
            bd.Converter = new VisibleConvert();
            bd.Source = img;
            bd.Mode = BindingMode.OneWay;
            btnOpenBig.SetBinding(Button.VisibilityProperty, bd);
        }

        private void cmbFonts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes that only remove an item carry no added item, so there is nothing
            // to preview.
            if (e.AddedItems.Count < 1)
                return;

            string FontName = e.AddedItems[0] as string;

            if (FontName != null)
                fontPreView.FontFamily = new FontFamily(FontName);
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Title = "选择一个图象文件";
            ofd.Filter = "图象文件(*.jpg;*.jpeg;*png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp";
            ofd.FileName = "";
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    using (FileStream fso = File.Open(ofd.FileName, FileMode.Open, FileAccess.Read))
                    {
                        BitmapImage bmp = new BitmapImage();
                        bmp.BeginInit();
                        // OnLoad decodes the whole file during EndInit, so the bitmap stays usable
                        // after the using block disposes the stream.
                        bmp.CacheOption = BitmapCacheOption.OnLoad;
                        bmp.CreateOptions = BitmapCreateOptions.PreservePixelFormat;  //pixel format
                        bmp.StreamSource = fso;
                        bmp.EndInit();
                        img.Source = bmp;
                        OldBmp = bmp;
                        // The DPI control takes the image's DPI when both axes agree, e.g. 72 by
                        // 72 gives 72, while 72 by 96 falls back to 96.
                        dbUdDpi.Value = OldBmp.DpiX == OldBmp.DpiY ? OldBmp.DpiX : 96;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while opening or decoding only shows the message, and img and
                    // OldBmp keep their previous values.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Regenerating first makes the saved file reflect the current settings; nothing is
            // saved when no image is loaded or rendering fails.
            if (!CreatePreView())
                return;
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            int fi = cmbFormat.SelectedIndex;
            sfd.Title = "保存文件";
            BitmapEncoder encode = null;
            // The format index picks both the suggested file name and the encoder; any index
            // outside 0 to 2 falls back to JPEG.
            switch (fi)
            {
                case 0:
                    sfd.FileName = "outPut.jpg";
                    encode = new JpegBitmapEncoder();
                    break;
                case 1:
                    sfd.FileName = "outPut.bmp";
                    encode = new BmpBitmapEncoder();
                    break;
                case 2:
                    sfd.FileName = "outPut.png";
                    encode = new PngBitmapEncoder();
                    break;
                default:
                    sfd.FileName = "outPut.jpg";
                    encode = new JpegBitmapEncoder();
                    break;
            }
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string FileName = sfd.FileName;
                try
                {
                    using (FileStream fsos = File.Open(FileName, FileMode.Create, FileAccess.Write))
                    {
                        // Encodes whatever img currently shows, which is the bitmap CreatePreView
                        // just produced.
                        encode.Frames.Add(BitmapFrame.Create((BitmapSource)img.Source));
                        encode.Save(fsos);
                        fsos.Close();
                    }
                    MessageBox.Show("保存成功。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            CreatePreView();
        }

        public bool CreatePreView()
        {
            // img.Source and OldBmp are assigned together on open, so a null source means no image
            // has been loaded yet.
            if (img.Source == null)
                return false;
            // Uses OldBmp's size in device-independent units, which BuildImage uses both to draw
            // the image and to compute the text position.
            Rect rec = new Rect(0, 0, OldBmp.Width, OldBmp.Height);
            // Fallbacks apply only when a control yields null or no value: default text, font
            // name, size 14, DPI 96 and padding 10.
            string text = (txtWaterMark.Text==null)? "测试文本" : txtWaterMark.Text;
            string fontName = cmbFonts.SelectedItem == null ? "宋体" : cmbFonts.SelectedItem.ToString();
            double size = dbUpDownSize.Value.HasValue ? dbUpDownSize.Value.Value : 14;
            double DpiX = dbUdDpi.Value.HasValue ? dbUdDpi.Value.Value : 96;
            double paddingH = dbUdPaddingX.Value.HasValue ?  dbUdPaddingX.Value.Value : 10;
            double paddingV = dbUdPaddingY.Value.HasValue ? dbUdPaddingY.Value.Value : 10;
            WaterLocation wLoca = WaterLocation.TopLeft;
            int loc = cmbLocation.SelectedIndex;
            // Positional mapping that must match the order of the items added to cmbLocation in
            // the constructor; an out-of-range index falls back to TopLeft.
            switch (loc)
            {
                case 0:
                    wLoca = WaterLocation.TopLeft;
                    break;
                case 1:
                    wLoca = WaterLocation.TopCenter;
                    break;
                case 2:
                    wLoca = WaterLocation.TopRight;
                    break;
                case 3:
                    wLoca = WaterLocation.MidLeft;
                    break;
                case 4:
                    wLoca = WaterLocation.MidCenter;
                    break;
                case 5:
                    wLoca = WaterLocation.MidRight;
                    break;
                case 6:
                    wLoca = WaterLocation.BottomLeft;
                    break;
                case 7:
                    wLoca = WaterLocation.BottomCenter;
                    break;
                case 8:
                    wLoca = WaterLocation.BottomRight;
                    break;
                default:
                    wLoca = WaterLocation.TopLeft;
                    break;
            }
            System.Windows.Media.Color clr = myColorPicker.SelectedColor;
            bool IsBold = ckIsBold.IsChecked == true;
            bool IsItalic = ckIsItalic.IsChecked == true;
            try
            {
                WaterText txt = new WaterText();
                // Always draws from OldBmp rather than img.Source, so repeated previews replace
                // the watermark instead of adding another; the single DPI value is passed for both
                // axes.
                img.Source = txt.BuildImage(OldBmp, rec, text, fontName, size, DpiX, DpiX, paddingH, paddingV, wLoca, clr, IsBold, IsItalic);
                return true;
            }
            catch
            { }
            // Reached only when rendering throws; the exception is discarded and img keeps its
            // previous source.
            return false;
        }
        private void btnAbout_click(object sender, RoutedEventArgs e)
        {
            AboutW frm = new AboutW();
            // ShowDialog blocks this window until the About window closes itself.
            frm.ShowDialog();
        }

        public string TitleText
        {
            get
            {
                // Reads this assembly's AssemblyTitle attribute and returns an empty string when
                // the attribute is absent.
                object[] customAttributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                if (customAttributes.Length > 0)
                {
                    var title = (System.Reflection.AssemblyTitleAttribute)customAttributes[0];
                    return title.Title;
                }
                return string.Empty;
            }
        }

        public string AppVersion
        {
            get
            {
                // Returns the executing assembly's version in its dotted string form.
                string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                if (version != "")
                {
                    return version;
                }
                return string.Empty;
            }
        }

    }
}
