/*
 * Keeps one shared subscription prompt that is shown modally and rebuilt once closed; the close
 * and activation buttons only hide it, while a real close shuts the application down.
 */
using System.Windows;
using System.Windows.Input;
using Common.UI.Controls;

namespace Common.Windows
{
    public partial class SubscriptionWindow : AdvancedWindow
    {
        private static SubscriptionWindow _current;

        public static SubscriptionWindow Current
        {
            // Reuses the cached window unless it is null or reports IsClosed, then stores a new
            // one.
            get { return _current != null && !_current.IsClosed ? _current : (_current = new SubscriptionWindow()); }
        }

        private SubscriptionWindow()
        {
            InitializeComponent();
            // Runs on a real close only, not on Hide.
            Closed += (sender, args) => Application.Current.Shutdown();
        }

        public void Popup()
        {
            ShowActivated = true;
            ShowDialog();
        }

        private void ButtonClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides instead of closing, so the shutdown handler is skipped.
            Hide();
        }

        private void OnDragMoveWindow(object sender, MouseButtonEventArgs e) { DragMove(); }

        private void OpenActivation_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            ActivationWindow.Current.Show();
        }
    }
}
