using System.Windows;
using System.Windows.Media;

namespace App.Interop
{
    /// <summary>
    /// The remove button of a colour thumbnail: a cross drawn on a transparent square, so that
    /// the whole square takes the mouse and is itself the OriginalSource of a click on it.
    /// </summary>
    public sealed class HostControl : FrameworkElement
    {
        protected override void OnRender(DrawingContext drawingContext)
        {
            var bounds = new Rect(RenderSize);
            var pen = new Pen(Brushes.Black, 2);
            drawingContext.DrawRectangle(Brushes.Transparent, null, bounds);
            drawingContext.DrawLine(pen, bounds.TopLeft, bounds.BottomRight);
            drawingContext.DrawLine(pen, bounds.TopRight, bounds.BottomLeft);
        }
    }
}
