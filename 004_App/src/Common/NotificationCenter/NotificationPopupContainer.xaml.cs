/*
 * Keeps a collection of notification elements and mirrors it into a panel with animations. Adding
 * an item shows the parent window if hidden, slides the panel up from a negative bottom margin and
 * fades the new element in. Removing an item fades it out after a delay, then takes it out of the
 * panel and hides the window once the panel is empty. AddNotificationPopup is the entry point, and
 * it wires a NotificationPopup's HidePopup event so the popup removes itself from Items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using App;

namespace Common.NotificationCenter
{
    /// <summary>
    /// Interaction logic for NotificationPopupContainer.xaml
    /// </summary>
    public partial class NotificationPopupContainer : UserControl
    {
        private ObservableCollectionEx<FrameworkElement> _items;

        /// <summary>
        /// Int32.MaxValue means the oldest item is never trimmed unless a smaller cap is set.
        /// </summary>
        private int _maxItemsCount = Int32.MaxValue;

        public NotificationPopupContainer()
        {
            InitializeComponent();

            Items = new ObservableCollectionEx<FrameworkElement>();
            // The collection handler performs all the panel and window updates in this class, so
            // items must reach the screen through Items.
            Items.CollectionChanged += ItemsCollectionChanged;
        }

        public ObservableCollectionEx<FrameworkElement> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public int MaxItemsCount
        {
            get
            {
                return _maxItemsCount;
            }
            set
            {
                _maxItemsCount = value;
            }
        }

        private void ItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // With MaxItemsCount 3, a fourth add makes Count 4 > 3, so index 0 is removed,
                    // which raises a Remove event and starts that item's fade-out; at most one
                    // item is trimmed per add.
                    if (Items.Count > MaxItemsCount)
                    {
                        Items.RemoveAt(0);
                    }

                    // Only the first new item of the event is displayed.
                    if (e.NewItems[0] is FrameworkElement element)
                    {
                        // For an element of Height 80 the bottom margin becomes -80, and the
                        // animation below brings it back toward 0, so the stack appears to slide
                        // up by the new element's height.
                        NotificationsContainer.Margin = new Thickness(0, 0, 0, -element.Height);
                        // Parent is cast to Window, so this control must sit directly inside a
                        // Window.
                        if (!((System.Windows.Window)Parent).IsVisible)
                        {
                            ((System.Windows.Window)Parent).Show();
                        }

                        NotificationsContainer.Children.Add(element);
                        // Opacity starts at 0 so the fade-in below begins from invisible.
                        element.Opacity = 0;

                        NotificationsContainer.Create(NotificationsContainer, true, HandoffBehavior.SnapshotAndReplace, null)
                            .MarginTo(300, 0, 0, 0, 0, FillBehavior.Stop)
                            .Play(null);
                        element.Create(element, true, HandoffBehavior.SnapshotAndReplace, null)
                            .FadeIn(600, FillBehavior.HoldEnd)
                            .Play(null);
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    var removingElement = e.OldItems[0] as FrameworkElement;

                    // The element is waited on for 300, then faded to 0 over 200, and only after
                    // completion is it taken out of the panel.
                    removingElement.Create(removingElement, true, HandoffBehavior.SnapshotAndReplace, null)
                        .Delay(300, FillBehavior.HoldEnd)
                        .FadeTo(200, -1, 0.0, FillBehavior.HoldEnd)
                        .Completed(delegate
                        {
                            NotificationsContainer.Children.Remove(removingElement);
                            // The window is hidden only when the last child has gone.
                            if (NotificationsContainer.Children.Count == 0)
                            {
                                ((System.Windows.Window)Parent).Hide();
                            }
                        });
                    break;
            }
        }

        public virtual void AddNotificationPopup(FrameworkElement notificationPopup, TimeSpan timeout)
        {
            // Only NotificationPopup instances remove themselves; other elements stay until
            // trimmed by MaxItemsCount.
            if (notificationPopup is NotificationPopup notification)
            {
                notification.HidePopup += (s, e) =>
                {
                    if (s != null)
                    {
                        // Removing the sender from Items triggers the Remove branch and its
                        // fade-out.
                        Items.RemoveSafe(s as FrameworkElement);
                    }
                };
            }
            
            Items.Add(notificationPopup);
        }
    }
}
