using System;
using System.Windows;

namespace Common.UI.Controls
{
    /// <summary>
    /// A window that tells whether it has closed, since a closed window cannot be shown again.
    /// </summary>
    public class AdvancedWindow : Window
    {
        public bool IsClosed { get; private set; }

        protected override void OnClosed(EventArgs e)
        {
            IsClosed = true;
            base.OnClosed(e);
        }
    }
}
