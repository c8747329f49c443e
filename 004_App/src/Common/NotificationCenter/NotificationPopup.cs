using System;
using System.Windows.Controls;

namespace Common.NotificationCenter
{
    /// <summary>
    /// A notification for NotificationPopupContainer, which fades it out and drops it when it
    /// raises HidePopup.
    /// </summary>
    public class NotificationPopup : UserControl
    {
        public event EventHandler HidePopup;

        public void Hide()
        {
            EventHandler handler = HidePopup;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
