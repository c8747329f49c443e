namespace App
{
    /// <summary>
    /// Notification window as a singleton instance.
    /// </summary>
    public sealed class NotificationHost<WindowT> : INotificationHost where WindowT : System.Windows.Window, IPopupHost, new()
    {
        /// <summary>Private singleton instance.</summary>
        private static NotificationHost<WindowT> _instance;

        /// <summary>Window hosting the notification container.</summary>
        private WindowT _window;

        /// <summary>Notification container of the window.</summary>
        private Common.NotificationCenter.NotificationsPopupContainer _container;

        #region Notification Hosts
        /// <summary>
        /// Raised when a notification starts being attached.
        /// </summary>
        public event ChangeHandler<INotificationHost, System.Windows.FrameworkElement> NotificationAttachStarted;

        /// <summary>
        /// Raised when a notification has been attached.
        /// </summary>
        public event ChangeHandler<INotificationHost, System.Windows.FrameworkElement> NotificationAttached;

        /// <summary>
        /// Raised when a notification has been opened.
        /// </summary>
        public event ChangeHandler<INotificationHost, System.Windows.FrameworkElement> NotificationOpened;

        /// <summary>
        /// Raised when a notification is closing.
        /// </summary>
        public event ChangeEventHandler<INotificationHost, System.Windows.FrameworkElement, System.ComponentModel.CancelEventArgs> NotificationClosing;

        /// <summary>
        /// Raised when a notification has been closed.
        /// </summary>
        public event ChangeHandler<INotificationHost, System.Windows.FrameworkElement> NotificationClosed;

        /// <summary>
        /// Raised when a notification starts being detached.
        /// </summary>
        public event ChangeHandler<INotificationHost, System.Windows.FrameworkElement> NotificationDetachStarted;

        /// <summary>
        /// Raised when a notification has been detached.
        /// </summary>
        public event ChangeHandler<INotificationHost, System.Windows.FrameworkElement> NotificationDetached;
        #endregion

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static NotificationHost<WindowT> Instance
        {
            get
            {
                // The window is created on the thread that first reads Instance, and that thread's
                // dispatcher then owns it. Because WPF windows need an STA thread, that first
                // access must happen on a UI thread. Each WindowT type argument gets its own host
                // and window.
                if (_instance == null)
                    _instance = new NotificationHost<WindowT>();

                return _instance;
            }
        }

        /// <summary>
        /// Window that contains notification container.
        /// </summary>
        public WindowT PopupWindow
        {
            get { return _window; }
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private NotificationHost()
        {
            // The work area is read only once, so the strip keeps this size and position if the
            // desktop changes later. NotificationAreaWidth is read here as well, so it must be set
            // before the first Instance access; setting it later does not resize the existing
            // window. If it is never set it is 0, giving a zero-width window placed at the right
            // edge.
            var wa = System.Windows.SystemParameters.WorkArea;
            // The strip spans the full work-area height and is flush with its right edge. For
            // example, a work area from 0 to 1920 with a width of 300 gives Left = 1620.
            this._window = new WindowT()
            {
                Height = wa.Height,
                Width = NotificationAreaWidth,
                Top = wa.Top,
                Left = wa.Right - NotificationAreaWidth,
                Topmost = true
            };

            Common.NotificationCenter.NotificationsPopupContainer container = this._window.PopupContainer;
            this._container = container;
            // If the constructor throws here, _instance stays null, so the next Instance access
            // builds another window and tries again.
            if (container == null)
                throw new System.NullReferenceException("NotificationContainer property of " + typeof(WindowT).Name + " instance returns null.");
            
            // The container decides when the strip should be visible, and this host only performs
            // the Show or Hide.
            container.ParentWindowVisibilityStateRequested += new ChangeHandler<Common.NotificationCenter.NotificationsPopupContainer, bool>(container_ParentWindowVisibilityStateRequested);

            //// Apply route for notifications
            container.NotificationAttachStarted += delegate(INotificationHost sender, System.Windows.FrameworkElement notification) { __NotificationAttachStarted(sender, notification); };
            // Each wrapper ignores the container's sender, and the raise methods pass this host
            // instead. Listeners therefore always see the host as the sender.
            container.NotificationAttached += delegate(INotificationHost sender, System.Windows.FrameworkElement notification) { __NotificationAttached(sender, notification); };
            container.NotificationOpened += delegate(INotificationHost sender, System.Windows.FrameworkElement notification) { __NotificationOpened(sender, notification); };
            // The same CancelEventArgs object is handed through. A listener that sets Cancel is
            // therefore seen by the container that raised the event.
            container.NotificationClosing += delegate(INotificationHost sender, System.Windows.FrameworkElement notification, System.ComponentModel.CancelEventArgs e) { __NotificationClosing(sender, notification, e); };
            container.NotificationClosed += delegate(INotificationHost sender, System.Windows.FrameworkElement notification) { __NotificationClosed(sender, notification); };
            container.NotificationDetachStarted += delegate(INotificationHost sender, System.Windows.FrameworkElement notification) { __NotificationDetachStarted(sender, notification); };
            container.NotificationDetached += delegate(INotificationHost sender, System.Windows.FrameworkElement notification) { __NotificationDetached(sender, notification); };
        }
        
        /// <summary>
        /// Handles the container's request to show or hide the window.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="required_state">Requested state.</param>
        private void container_ParentWindowVisibilityStateRequested(Common.NotificationCenter.NotificationsPopupContainer sender, bool required_state)
        {
            if (required_state)
            {
                // IsVisible is checked first, so repeated show requests do not call Show on a
                // window that is already visible.
                if (!this._window.IsVisible)
                    this._window.Show();

                return;
            }

            if (!required_state)
            {
                // Hide is only called when the window is visible, so repeated hide requests have
                // no effect.
                if (this._window.IsVisible)
                    this._window.Hide();

                return;
            }
        }

        /// <summary>
        /// Passes the show request to the container on the window's thread.
        /// </summary>
        /// <param name="notification">Related notification.</param>
        /// <param name="duration">Duration.</param>
        public void ShowFor(System.Windows.FrameworkElement notification, System.Windows.Duration duration)
        {
            // Dispatcher.Invoke is synchronous, so the calling thread blocks until the container
            // has handled the request. This lets the method be called from any thread.
            this._window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new CompletionCallback(delegate () { this._container.ShowFor(notification, duration); }));
        }

        /// <summary>
        /// Passes the auto-hide setting to the container on the window's thread.
        /// </summary>
        /// <param name="notification">Related notification.</param>
        /// <param name="new_state">New state.</param>
        public void SetAutoHide(System.Windows.FrameworkElement notification, bool new_state)
        {
            // This call runs synchronously on the window's thread, like ShowFor.
            this._window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new CompletionCallback(delegate () { this._container.SetAutoHide(notification, new_state); }));
        }
        
        /// <summary>
        /// Raises <see cref="NotificationAttachStarted"/>.
        /// </summary>
        private void __NotificationAttachStarted(object sender, System.Windows.FrameworkElement notification)
        {
            // The event field is null when there are no listeners, so it is only raised when at
            // least one handler is attached.
            if (NotificationAttachStarted != null)
            {
                NotificationAttachStarted(this, notification);
            }
        }

        /// <summary>
        /// Raises <see cref="NotificationAttached"/>.
        /// </summary>
        private void __NotificationAttached(object sender, System.Windows.FrameworkElement notification)
        {
            if (NotificationAttached != null)
            {
                NotificationAttached(this, notification);
            }
        }

        /// <summary>
        /// Raises <see cref="NotificationOpened"/>.
        /// </summary>
        private void __NotificationOpened(object sender, System.Windows.FrameworkElement notification)
        {
            if (NotificationOpened != null)
            {
                NotificationOpened(this, notification);
            }
        }

        /// <summary>
        /// Raises <see cref="NotificationClosing"/>.
        /// </summary>
        private void __NotificationClosing(object sender, System.Windows.FrameworkElement notification, System.ComponentModel.CancelEventArgs e)
        {
            if (NotificationClosing != null)
            {
                NotificationClosing(this, notification, e);
            }
        }

        /// <summary>
        /// Raises <see cref="NotificationClosed"/>.
        /// </summary>
        private void __NotificationClosed(object sender, System.Windows.FrameworkElement notification)
        {
            if (NotificationClosed != null)
            {
                NotificationClosed(this, notification);
            }
        }

        /// <summary>
        /// Raises <see cref="NotificationDetachStarted"/>.
        /// </summary>
        private void __NotificationDetachStarted(object sender, System.Windows.FrameworkElement notification)
        {
            if (NotificationDetachStarted != null)
            {
                NotificationDetachStarted(this, notification);
            }
        }

        /// <summary>
        /// Raises <see cref="NotificationDetached"/>.
        /// </summary>
        private void __NotificationDetached(object sender, System.Windows.FrameworkElement notification)
        {
            if (NotificationDetached != null)
            {
                NotificationDetached(this, notification);
            }
        }
        
        /// <summary>Default width of notification area.</summary>
        public static double NotificationAreaWidth { get; set; }
    }
}
