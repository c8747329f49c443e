/*
 * Implements a WPF colour picker made of a hue/saturation wheel and a brightness slider, and
 * exposes the choice as both an HSV value and a System.Drawing colour. On load the wheel is
 * painted once with GDI+ and copied into a WPF bitmap. A random starting colour is then chosen and
 * the slider gradient is built from it. Mouse input on either image writes a new SelectedHsvColor,
 * derives SelectedColor from it, and the property callback moves both markers. Picking on the
 * wheel resets brightness to 100 and rebuilds the slider for the new hue and saturation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace App.Interop
{
    public sealed partial class ColorPickerControl
    {
        //Color palette colors
        private BitmapSource PalletteHSVSource;
        private Bitmap PalletteColorBitmap;

        //Luminance slider colors
        private BitmapSource LuminanceSliderSource;
        private Bitmap LumSliderBitmap;
        private bool colorSelectionActive = false;
        private bool lumSelectionActive = false;

        public ColorPickerControl()
        {
            InitializeComponent();
        }

        //Selected Color dependency property
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(System.Drawing.Color), typeof(ColorPickerControl), new PropertyMetadata(System.Drawing.Color.Wheat));

        /// <summary>
        /// Not kept in sync with SelectedHsvColor by itself; every handler here sets it right after
        /// changing the HSV value.
        /// </summary>
        public System.Drawing.Color SelectedColor
        {
            get { return (System.Drawing.Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        //Selected Hsv color backing field
        public static readonly DependencyProperty SelectedHsvColorProperty = DependencyProperty.Register("SelectedHsvColor", typeof(HsvColor), typeof(ColorPickerControl), new PropertyMetadata(new HsvColor(0, 0, 100), OnSelectedHsvColorChanged));

        public HsvColor SelectedHsvColor
        {
            get { return (HsvColor)GetValue(SelectedHsvColorProperty); }
            set { SetValue(SelectedHsvColorProperty, value); }
        }

        /// <summary>
        /// Runs through the dependency property system whenever SelectedHsvColor changes, so the
        /// markers follow both mouse picks and values set from outside.
        /// </summary>
        public static void OnSelectedHsvColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerControl picker = sender as ColorPickerControl;
            if (picker == null) return;
            HsvColor oldH = (HsvColor)e.OldValue;
            HsvColor h = (HsvColor)e.NewValue;
            picker.SelectedHsvColorChanged(oldH, h);
        }

        /// <summary>
        /// Turns hue and saturation into polar coordinates around the wheel centre, so saturation 0
        /// puts the marker at (centerRadius, centerRadius). Hue 0 points right and hue 90 points
        /// down, because screen Y grows downward.
        /// </summary>
        private void SelectedHsvColorChanged(HsvColor oldHsvColor, HsvColor newHsvColor)
        {
            //Update color selection point
            int pickerSize = (int)ActualWidth;
            int paletteMargin = (int)ActualWidth;
            // The wheel is drawn ActualWidth square, so the marker uses the same size.
            double centerRadius = ColorHelper.GetRadius(pickerSize / 2, paletteMargin / 2);

            //Calculate new selector marker position based on hue and saturation values
            double angleRad = (newHsvColor.Hue * 2 * Math.PI) / 360;
            double ratio = newHsvColor.Saturation / 100;
            double deltaX = ratio * (centerRadius - 1) * Math.Cos(angleRad) + centerRadius;
            double deltaY = ratio * (centerRadius - 1) * Math.Sin(angleRad) + centerRadius;

            //Set new selector marker position
            double PaletteColorSelectorMargin = newHsvColor.Value;
            // The 2-pixel offset centres the marker on the computed point.
            HueCursorGrid.Margin = new Thickness(deltaX - 2, deltaY - 2, 0, 0);
            // Brightness runs from 20 to 100 and maps onto the slider, which is ActualWidth wide, so
            // the offset is (V - 20) / 80 * ActualWidth. For example, V = 60 on a 125-pixel slider
            // gives 62.5. One extra pixel is added below 100 so the 2-pixel marker stays inside the
            // slider at the top end.
            LumCursorGrid.Margin = new Thickness(((PaletteColorSelectorMargin - 20) / 80) * ActualWidth + (PaletteColorSelectorMargin < 100 ? 1 : 0), 0, 0, 0);
        }

        /// <summary>
        /// Paints the full-spectrum wheel into PalletteColorBitmap and then copies it into
        /// PalletteHSVSource for display. It must run after layout, because the size comes from
        /// ActualWidth.
        /// </summary>
        public void RenderHueWheel() //Create Color Palette with full color spectrum
        {
            int Z = (int)ActualWidth;
            int S = (int)ActualWidth;

            PalletteColorBitmap = new Bitmap(Z, S, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            var bmpGraphics = Graphics.FromImage(PalletteColorBitmap);

            double r = ColorHelper.GetRadius(Z / 2, S / 2);

            // Sixty surround colours are spaced 6 degrees apart, so entry 10 gets hue 60. Each one
            // sits at the matching angle on the circle's edge.
            int nbPoint = 60;
            System.Drawing.Color[] c = new System.Drawing.Color[nbPoint];
            for (int i = 0; i < nbPoint; i++)
            {
                int hue = i * 360 / nbPoint;
                c[i] = HsvColor.ToColor(hue, 100, 100);
            }

            PointF[] path = new PointF[nbPoint];
            for (int i = 0; i < nbPoint; i++)
            {
                double angle = (2 * Math.PI * i) / nbPoint; //create an angle    
                double deltaX = (r - 1) * Math.Cos(angle); //convert angle in coordinate X
                double deltaY = (r - 1) * Math.Sin(angle); //convert angle in coordinate Y
                // Points lie at radius r - 1 around (r, r), which keeps the gradient path one
                // pixel inside the filled ellipse.
                path[i] = new PointF((float)(deltaX + r), (float)(deltaY + r));
            }
            PathGradientBrush PGB = new PathGradientBrush(path);

            // The centre uses zero saturation at full value, so colours blend towards it as
            // saturation falls to the middle.
            PGB.CenterColor = HsvColor.ToColor(0, 0, 100);
            PGB.CenterPoint = new PointF((float)r, (float)r);
            PGB.SurroundColors = c;

            bmpGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

            bmpGraphics.FillEllipse(PGB, 0, 0, (float)r * 2, (float)r * 2);
            PGB.Dispose();

            //draw border around color wheel
            bmpGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The 3-pixel pen is inset by 0.75 and shrunk by 1.5 so the antialiased ring stays
            // within the bitmap.
            var borderPen = new System.Drawing.Pen(System.Drawing.Color.Wheat, 3f);
            bmpGraphics.DrawEllipse(borderPen, .75F, .75F,
                (float)((r * 2) - 1.5), (float)((r * 2) - 1.5)); //-1.5 is a correction factor for lines            
            borderPen.Dispose();
            bmpGraphics.Dispose();


            // Format32bppArgb is stored in memory as B, G, R, A on little-endian machines, which
            // matches the Bgra32 layout passed to BitmapSource.Create. The pixels are read from
            // Scan0, so the source is created before UnlockBits.
            var IPBitmap = PalletteColorBitmap.LockBits(new System.Drawing.Rectangle(0, 0, Z, S),
                ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            int stride = IPBitmap.Stride;
            int nbytes = stride * S;
            PalletteHSVSource = BitmapSource.Create(Z, S, 96, 96, PixelFormats.Bgra32, null, IPBitmap.Scan0, nbytes, stride);
            PalletteColorBitmap.UnlockBits(IPBitmap);
        }

        /// <summary>
        /// Builds the 20-pixel-high brightness slider as a gradient from value 20 to value 100 at
        /// the current hue and saturation. It is rebuilt after every wheel pick so the slider shows
        /// the chosen hue.
        /// </summary>
        private void CreateColorPaletteV2() //Create Color Palette with full V spectrum and S&V from selection
        {
            int xSize = (int)ActualWidth;

            int ySize = 20;
            //Def dst source
            PalletteColorBitmap?.Dispose();
            PalletteColorBitmap = new Bitmap(xSize, ySize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            //Draw into the bitmap
            var bmpGraphics = Graphics.FromImage(PalletteColorBitmap);


            HsvColor selectedColor = SelectedHsvColor;

            //Gradient linear
            GradientStopCollection MyBlendGradientStop = new GradientStopCollection();
            System.Drawing.Color fromColor = HsvColor.ToColor(selectedColor.Hue, selectedColor.Saturation, 20);
            System.Drawing.Color toColor = HsvColor.ToColor(selectedColor.Hue, selectedColor.Saturation, 100);

            MyBlendGradientStop.Add(new GradientStop(System.Windows.Media.Color.FromRgb(fromColor.R, fromColor.G, fromColor.B), 0.0));
            MyBlendGradientStop.Add(new GradientStop(System.Windows.Media.Color.FromRgb(toColor.R, toColor.G, toColor.B), 1.0));

            System.Windows.Media.LinearGradientBrush MyLinearBrush = new System.Windows.Media.LinearGradientBrush();
            // StartPoint and EndPoint are relative to the brush bounds, so (0,0) to (1,0) makes a
            // horizontal gradient across the full width.
            MyLinearBrush.StartPoint = new System.Windows.Point(0, 0);
            MyLinearBrush.EndPoint = new System.Windows.Point(1, 0);
            MyLinearBrush.GradientStops = MyBlendGradientStop;
            LumPaletteImage.Width = xSize;
            LumPaletteImage.Height = ySize;

            //For export
            System.Windows.Shapes.Rectangle exRect = new System.Windows.Shapes.Rectangle();
            exRect.Width = xSize;
            exRect.Height = ySize;
            exRect.Fill = MyLinearBrush;

            System.Windows.Size size = new System.Windows.Size();
            size.Width = xSize;
            size.Height = ySize;
            exRect.Measure(size);
            exRect.Arrange(new Rect(size));

            var bmp = new RenderTargetBitmap(xSize, ySize, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(exRect);

            BitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));

            LumPaletteImage.Source = encoder.Frames[0];
            bmpGraphics.Dispose();
        }

        /// <summary>
        /// The order matters. The wheel is rendered first, then SetRandomColor sets the HSV value
        /// that places the markers. The slider comes last because it reads SelectedHsvColor.
        /// </summary>
        private void ucColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            RenderHueWheel();
            //Create image source on selected color
            HuePaletteImage.Source = PalletteHSVSource;
            SetRandomColor();

            CreateColorPaletteV2();
        }

        /// <summary>
        /// Hue is 0 to 359 and saturation 0 to 99, both whole numbers, at full brightness.
        /// </summary>
        public void SetRandomColor()
        {
            Random rnd = new Random();
            SelectedHsvColor = new HsvColor(rnd.Next(360), rnd.Next(100), 100);
            SelectedColor = HsvColor.ToColor(SelectedHsvColor);
        }

        private void imgPalette_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            colorSelectionActive = true;
            // Capturing the mouse keeps MouseMove and MouseLeftButtonUp arriving while the drag
            // leaves the image. colorSelectionActive restricts moves to an active drag.
            HuePaletteImage.CaptureMouse();

            System.Windows.Point imgPalettePoint = e.GetPosition(HuePaletteImage);
            SelectColorOnColorPalette(imgPalettePoint);
        }

        private void imgPalette_MouseMove(object sender, MouseEventArgs e)
        {
            if (!colorSelectionActive)
                return;

            System.Windows.Point imgPalettePoint = e.GetPosition(HuePaletteImage);
            SelectColorOnColorPalette(imgPalettePoint);
        }

        /// <summary>
        /// Converts a point on the wheel into hue from its angle and saturation from its distance
        /// to the centre. For a 200-pixel width, (150,100) gives hue 0 and saturation 50, and
        /// (100,50) gives an Atan2 result of -π/2, which becomes 270 degrees.
        /// </summary>
        private void SelectColorOnColorPalette(System.Windows.Point selectedCoordinate)
        {
            int pickerSize = (int)ActualWidth;
            int paletteMargin = (int)ActualWidth;
            // The wheel is drawn ActualWidth square, so its centre is half the width on both axes.
            int centerRadius = ColorHelper.GetRadius(pickerSize / 2, paletteMargin / 2);

            //Get point coordinates relative to center
            double coordinatesX = selectedCoordinate.X - pickerSize / 2;
            double coordinatesY = selectedCoordinate.Y - paletteMargin / 2;

            //Hue value based on quadrant
            double hue = Math.Atan2(coordinatesY, coordinatesX);
            // Atan2 returns -π to π, so negative angles are shifted into 0 to 2π.
            if (hue < 0) //Quadrant 3 & 4
            {
                hue = hue + 2 * Math.PI; //Convert angle into Hue value
            }

            //Saturation value based on distance from selected point to center
            double saturationRadius = Math.Sqrt(coordinatesX * coordinatesX + coordinatesY * coordinatesY);

            //Hue in Degrees
            double hueDegrees = hue * 360 / (2 * Math.PI);

            // Points outside the circle are capped at 100 saturation rather than exceeding the
            // range.
            double saturationPercentage = Math.Min(100, saturationRadius * 100 / (pickerSize / 2));

            // A pick on the wheel always resets brightness to full. The slider is the only way to
            // lower it.
            int Value = 100;

            SelectedHsvColor = new HsvColor((double)hueDegrees, (double)saturationPercentage, Value);

            SelectedColor = HsvColor.ToColor(SelectedHsvColor);
            CreateColorPaletteV2();
        }

        private void imgPalette_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HuePaletteImage.ReleaseMouseCapture();
            colorSelectionActive = false;
        }

        /// <summary>
        /// Maps the click's X position onto brightness 20 to 100. X = 0 gives 20, and X at the full
        /// width gives 100.
        /// </summary>
        private void lumPalette_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            lumSelectionActive = true;
            LumPaletteImage.CaptureMouse();

            System.Windows.Point imgPalettePoint = e.GetPosition(LumPaletteImage);
            double valueOffset = imgPalettePoint.X;
            valueOffset = valueOffset / LumPaletteImage.ActualWidth * 80 + 20;
            SelectedHsvColor = new HsvColor(SelectedHsvColor.Hue, SelectedHsvColor.Saturation, valueOffset);
            SelectedColor = HsvColor.ToColor(SelectedHsvColor);
        }

        private void lumPalette_MouseMove(object sender, MouseEventArgs e)
        {
            if (!lumSelectionActive)
                return;

            System.Windows.Point imgPalettePoint = e.GetPosition(LumPaletteImage);
            double valueOffset = imgPalettePoint.X;
            // The point is clamped to the slider's width, so a drag past either end holds
            // brightness at 20 or 100.
            if (valueOffset < 0)
                valueOffset = 0;
            if (valueOffset > LumPaletteImage.ActualWidth)
                valueOffset = LumPaletteImage.ActualWidth;
            valueOffset = valueOffset / LumPaletteImage.ActualWidth * 80 + 20;
            SelectedHsvColor = new HsvColor(SelectedHsvColor.Hue, SelectedHsvColor.Saturation, valueOffset);
            SelectedColor = HsvColor.ToColor(SelectedHsvColor);
        }

        /// <summary>
        /// Ends the slider drag started in lumPalette_MouseLeftButtonDown, so later moves are
        /// ignored until the next press.
        /// </summary>
        private void lumPalette_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LumPaletteImage.ReleaseMouseCapture();
            lumSelectionActive = false;
        }
    }
}
