/*
 * Shows a tinted copy of a GDI+ bitmap in DisplayImage. Changing OriginalBitmap or BlendColor
 * queues a thread-pool job that rebuilds _colorizedBitmap with the bitmap and color captured at
 * queue time. The job tints with BitmapTools.TintBitmap, or plainly clones when the color is
 * Transparent. It then copies the locked pixels into a BitmapSource on the dispatcher thread. The
 * AutoResetEvent _ars lets only one job touch _colorizedBitmap at a time.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using App.Interop;
using FolderColorPicker.Brushes;

namespace FolderColorPicker.Controls
{
  public sealed partial class ColorizedBitmap
  {
    /// <summary>
    /// Latest tinted result, owned by this control; it is disposed before each rebuild and written
    /// only by a job holding _ars.
    /// </summary>
    private Bitmap _colorizedBitmap;
    /// <summary>
    /// Starts signalled so the first job runs at once; each job waits on it and sets it again when
    /// finished.
    /// </summary>
    private readonly AutoResetEvent _ars = new AutoResetEvent(true);

    public ColorizedBitmap()
    {
      InitializeComponent();
    }

    public static readonly DependencyProperty OriginalBitmapProperty
      = DependencyProperty.Register("OriginalBitmap", typeof(Bitmap), typeof(ColorizedBitmap),
      new FrameworkPropertyMetadata(null, OnOriginalBitmapChanged, CoerceOriginalBitmap));

    public static readonly DependencyProperty BlendColorProperty
      = DependencyProperty.Register("BlendColor", typeof(Color), typeof(ColorizedBitmap),
      new FrameworkPropertyMetadata(Color.Transparent, OnBlendColorChanged));

    public Bitmap OriginalBitmap
    {
      get { return (Bitmap) GetValue(OriginalBitmapProperty); }
      set { SetValue(OriginalBitmapProperty, value); }
    }

    public static void OnOriginalBitmapChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var colorizedBitmap = sender as ColorizedBitmap;
      if (colorizedBitmap == null) return;
      var newValue = (Bitmap)e.NewValue;
      var oldValue = (Bitmap)e.OldValue;
      colorizedBitmap.OriginalBitmap_Changed(newValue, oldValue);
    }

    private void OriginalBitmap_Changed(Bitmap newValue, Bitmap oldValue)
    {
      Colorize(BlendColor, newValue);
    }

    /// <summary>
    /// Stores a clone, so the caller can change or dispose its own bitmap without affecting the
    /// control; null stays null.
    /// </summary>
    public static object CoerceOriginalBitmap(DependencyObject sender, object value)
    {
      var bitmap = value as Bitmap;
      if (bitmap == null) return null;
      return bitmap.Clone();
    }

    public Color BlendColor
    {
      get { return (Color) GetValue(BlendColorProperty); }
      set { SetValue(BlendColorProperty, value); }
    }

    public static void OnBlendColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var colorizedBitmap = sender as ColorizedBitmap;
      if (colorizedBitmap == null) return;
      var newValue = (Color)e.NewValue;
      var oldValue = (Color)e.OldValue;
      colorizedBitmap.BlendedColor_Changed(newValue, oldValue);
    }

    private void BlendedColor_Changed(Color newValue, Color oldValue)
    {
      Colorize(newValue, OriginalBitmap);
    }

    private void Colorize(Color blendedColor, Bitmap originalBitmap)
    {
      var queued = ThreadPool.QueueUserWorkItem(_ =>
      {
        // Blocks until the previous job sets the event; the AutoResetEvent resets as it releases
        // one waiter, so jobs never overlap.
        var locked = _ars.WaitOne(); // ReSharper disable once RedundantAssignment
        // With no original bitmap, the displayed image is left as it was.
        if (originalBitmap != null)
        {
          if (_colorizedBitmap != null) _colorizedBitmap.Dispose();
          if (blendedColor != Color.Transparent)
          {
            _colorizedBitmap = BitmapTools.TintBitmap(originalBitmap, blendedColor);
          }
          else
          {
            _colorizedBitmap = (Bitmap)originalBitmap.Clone();
          }
          var width = _colorizedBitmap.Width;
          var height = _colorizedBitmap.Height;
          var data = _colorizedBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, _colorizedBitmap.PixelFormat);
          var stride = data.Stride;
          // Invoke is synchronous, so the bits stay locked until BitmapSource.Create has copied
          // them from Scan0; UnlockBits must come after this call.
          Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
          {
            var source = BitmapSource.Create(width, height, 96, 96, BitmapTools.ToMediaPixelFormat(_colorizedBitmap.PixelFormat), null, data.Scan0, stride * height, stride);
            DisplayImage.Source = source;
          }));
          _colorizedBitmap.UnlockBits(data);
        }
        var set = _ars.Set();
      });
    }
  }
}
