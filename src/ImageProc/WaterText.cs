/*
 * Draws a watermark string onto a copy of a bitmap. BuildImage draws the source into a
 * DrawingVisual and lays out the text with the requested font, color, weight and style. It places
 * the text at one of nine anchor positions inside the padding, then rasterizes the visual into a
 * new RenderTargetBitmap with the source's pixel size and the given DPI. The source is only read,
 * so calling it again with the same input gives a fresh result rather than stacking watermarks.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ImageProc
{
    public class WaterText
    {
        /// <summary>
        /// Returns a new bitmap. rect is the area, in device-independent units, where the source is
        /// drawn and against which the text is positioned. The padding values keep the text that
        /// far from the edges, and loca picks both the vertical band and the text alignment.
        /// </summary>
        public BitmapSource BuildImage(BitmapSource src, Rect rect, string text, string fontFamily, double fontSize,
             double DpiX, double DpiY, double PaddingH, double PaddingV, WaterLocation loca, System.Windows.Media.Color wcolor, bool IsBold, bool IsItalic)
        {
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                // The image is drawn first so the text drawn afterwards lands on top of it.
                dc.DrawImage(src, rect);

                FontFamily family = new FontFamily(fontFamily);
                FontStyle fs = IsItalic ? FontStyles.Italic : FontStyles.Normal;
                FontWeight fb = IsBold ? FontWeights.Bold : FontWeights.Normal;
                Typeface typeface = new Typeface(family, fs, fb, FontStretches.Normal);
                Brush colorBrush = new SolidColorBrush(wcolor);
                FormattedText formattedText = new FormattedText(text,
                                                                System.Globalization.CultureInfo.CurrentCulture,
                                                                FlowDirection.LeftToRight,
                                                                typeface,
                                                                fontSize,
                                                                colorBrush);
                #region 根据文件长度，计算位置
                // Every case starts the text at x = PaddingH; left, center or right placement
                // comes from TextAlignment inside the MaxTextWidth band set below, not from OldX.
                double OldX = 0;
                double OldY = 0;
                TextAlignment txtA = TextAlignment.Left;
                switch (loca)
                {
                    case WaterLocation.TopLeft:
                        {
                            OldX = PaddingH;
                            OldY = PaddingV;
                            txtA = TextAlignment.Left;
                        }
                        break;
                    case WaterLocation.TopCenter:
                        {
                            OldX = PaddingH;
                            OldY = PaddingV;
                            txtA = TextAlignment.Center;
                        }
                        break;
                    case WaterLocation.TopRight:
                        {
                            OldX = PaddingH;
                            OldY = PaddingV;
                            txtA = TextAlignment.Right;
                        }
                        break;
                    case WaterLocation.MidLeft:
                        {
                            OldX = PaddingH;
                            // The vertical position is half of the height left after subtracting
                            // both paddings and the text height, e.g. height 600, PaddingV 10 and
                            // text height 20 give (600 - 20 - 20) / 2 = 280.
                            OldY = (rect.Height - PaddingV * 2 - formattedText.Height) / 2;
                            txtA = TextAlignment.Left;
                        }
                        break;
                    case WaterLocation.MidCenter:
                        {
                            OldX = PaddingH;
                            OldY = (rect.Height - PaddingV * 2 - formattedText.Height) / 2;
                            txtA = TextAlignment.Center;
                        }
                        break;
                    case WaterLocation.MidRight:
                        {
                            OldX = PaddingH;
                            OldY = (rect.Height - PaddingV * 2 - formattedText.Height) / 2;
                            txtA = TextAlignment.Right;
                        }
                        break;
                    case WaterLocation.BottomLeft:
                        {
                            OldX = PaddingH;
                            // Puts the text's bottom edge PaddingV above the bottom of rect, e.g.
                            // 600 - 10 - 20 = 570.
                            OldY = rect.Height - PaddingV - formattedText.Height;
                            txtA = TextAlignment.Left;
                        }
                        break;
                    case WaterLocation.BottomCenter:
                        {
                            OldX = PaddingH;
                            OldY = rect.Height - PaddingV - formattedText.Height;
                            txtA = TextAlignment.Center;
                        }
                        break;
                    case WaterLocation.BottomRight:
                        {
                            OldX = PaddingH;
                            OldY = rect.Height - PaddingV - formattedText.Height;
                            txtA = TextAlignment.Right;
                        }
                        break;
                }
                #endregion
                //设置文本的最大宽度约束，该属性为零表示不作任何约束
                formattedText.MaxTextWidth = rect.Width - 2 * PaddingH;
                // Alignment applies within a band of width rect.Width - 2 * PaddingH starting at
                // OldX, e.g. width 800 and PaddingH 10 give a 780-wide band from x = 10, so
                // Right-aligned text ends at x = 790.
                formattedText.TextAlignment = txtA;
                dc.DrawText(formattedText, new Point(OldX, OldY));
            }
            // Rendering happens after the using block, because the drawing content is committed to
            // the visual only when the DrawingContext is closed; the output takes the source's
            // pixel dimensions at the DPI passed in.
            var background = new RenderTargetBitmap(src.PixelWidth, src.PixelHeight,DpiX,DpiY,PixelFormats.Default);
            background.Render(dv);
            return background;
        }
    }
}
