using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
namespace App
{
    /// <summary>
    /// Notification control interface.
    /// </summary>
    public interface INotificationHost
    {
        /// <summary>
        /// Raised when a notification view attach sequence starts executing.
        /// </summary>
        event ChangeHandler<INotificationHost, FrameworkElement> NotificationAttachStarted;

        /// <summary>
        /// Raised when a notification view has finished attaching.
        /// </summary>
        event ChangeHandler<INotificationHost, FrameworkElement> NotificationAttached;

        /// <summary>
        /// Raised when a notification view is completely open (the transition animation has completed).
        /// </summary>
        event ChangeHandler<INotificationHost, FrameworkElement> NotificationOpened;

        /// <summary>
        /// Raised when a notification view is about to close.
        /// </summary>
        event ChangeEventHandler<INotificationHost, FrameworkElement, CancelEventArgs> NotificationClosing;

        /// <summary>
        /// Raised when a notification view has finished closing.
        /// </summary>
        event ChangeHandler<INotificationHost, FrameworkElement> NotificationClosed;

        /// <summary>
        /// Raised when a notification view detach sequence starts executing.
        /// </summary>
        event ChangeHandler<INotificationHost, FrameworkElement> NotificationDetachStarted;

        /// <summary>
        /// Raised when a notification view has finished detaching.
        /// </summary>
        event ChangeHandler<INotificationHost, FrameworkElement> NotificationDetached;

        /// <summary>
        /// Embed the specified view in the control.
        /// </summary>
        /// <param name="view">View to embed.</param>
        /// <param name="closeAfter">Instance of <see cref="Duration"/> specifying the lifetime of the view.</param>
        void ShowFor(FrameworkElement view, Duration closeAfter);

        /// <summary>
        /// Sets whether the specified notification view hides automatically.
        /// </summary>
        /// <param name="view">The notification view.</param>
        /// <param name="autoHide">Whether the view hides automatically.</param>
        void SetAutoHide(FrameworkElement view, bool autoHide);
    }
}
