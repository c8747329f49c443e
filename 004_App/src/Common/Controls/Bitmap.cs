using System.Windows.Controls;

namespace Common.Controls
{
    /// <summary>
    /// Shows a bitmap source.
    /// </summary>
    public sealed class Bitmap : Image
    {
    }
}
