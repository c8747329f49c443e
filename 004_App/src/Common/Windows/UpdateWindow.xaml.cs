/*
 * Shows update progress in a window that has one panel for each step: checking, up to date,
 * install offered, downloading and error. Changing the State dependency property runs
 * ChangeStateView, which shows the matching panel and collapses the rest. It always acts on the
 * window stored in the static Current, so callers must assign Current before changing State.
 * Current is not created on demand: it reads as null once the stored window has closed.
 */
#region

using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using App;
using Common.UI.Commands;
using Common.UI.Controls;
using Common.ViewModels;

using Microsoft.Win32;

using HandoffBehavior = System.Windows.Media.Animation.HandoffBehavior;

#endregion

namespace Common.Windows
{
    /// <summary>
    /// Interaction logic for UpdateWindow.xaml
    /// </summary>
    public sealed partial class UpdateWindow : AdvancedWindow
    {
        #region Fields

        /// <summary>
        /// Registered as "State" but read and written through CurrentState; the default
        /// CheckingForUpdate does not trigger ChangeStateView.
        /// </summary>
        public static DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(CheckingWindowsStates), typeof(UpdateWindow), new FrameworkPropertyMetadata(CheckingWindowsStates.CheckingForUpdate, ChangeStateView));

        /// <summary>
        /// Defaults to null and has no change callback, so setting it changes no panel here.
        /// </summary>
        public static DependencyProperty VersionToInstallProperty = DependencyProperty.Register("VersionToInstall", typeof(Version), typeof(UpdateWindow),new PropertyMetadata(null));

        /// <summary>
        /// Set by callers through Current; this class never creates it.
        /// </summary>
        private static UpdateWindow _current;
        #endregion

        #region Constructors

        public UpdateWindow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Clears the stored window once it reports IsClosed, so a closed window is never returned
        /// and callers get null instead.
        /// </summary>
        public static UpdateWindow Current
        {
            get
            {
                if (_current != null)
                {
                    if (_current.IsClosed)
                    {
                        _current = null;
                    }
                }
                return _current;
            }
            set
            {
                _current = value;
            }
        }

        /// <summary>
        /// Runs synchronously on the application dispatcher at Render priority and updates Current,
        /// not the instance d that raised the change. For example, setting NeedUpdate shows
        /// InstallUpdates and collapses Checking, NoUpdate, DownloadingUpdates and UpdatingError.
        /// </summary>
        private static void ChangeStateView(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            object res = System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate
            {
                switch ((CheckingWindowsStates)e.NewValue)
                {
                    case CheckingWindowsStates.CheckingForUpdate:
                        {

                            Current.NoUpdate.Visibility = Visibility.Collapsed;
                            Current.InstallUpdates.Visibility = Visibility.Collapsed;
                            Current.DownloadingUpdates.Visibility = Visibility.Collapsed;
                            Current.UpdatingError.Visibility = Visibility.Collapsed;
                            Current.Checking.Visibility = Visibility.Visible;
                            break;
                        }

                    case CheckingWindowsStates.NeedUpdate:
                        {
                            Current.Checking.Visibility = Visibility.Collapsed;
                            Current.DownloadingUpdates.Visibility = Visibility.Collapsed;
                            Current.UpdatingError.Visibility = Visibility.Collapsed;
                            Current.InstallUpdates.Visibility = Visibility.Visible;
                            Current.NoUpdate.Visibility = Visibility.Collapsed;
                            break;
                        }

                    case CheckingWindowsStates.NoUpdate:
                        {
                            Current.Checking.Visibility = Visibility.Collapsed;
                            Current.InstallUpdates.Visibility = Visibility.Collapsed;
                            Current.DownloadingUpdates.Visibility = Visibility.Collapsed;
                            Current.UpdatingError.Visibility = Visibility.Collapsed;
                            Current.NoUpdate.Visibility = Visibility.Visible;
                            break;
                        }

                    case CheckingWindowsStates.Downloading:
                        {
                            Current.Checking.Visibility = Visibility.Collapsed;
                            Current.InstallUpdates.Visibility = Visibility.Collapsed;
                            Current.DownloadingUpdates.Visibility = Visibility.Visible;
                            Current.UpdatingError.Visibility = Visibility.Collapsed;
                            Current.NoUpdate.Visibility = Visibility.Collapsed;
                            break;
                        }

                    // Verifing changes no panel, so whatever the previous state showed stays
                    // visible.
                    case CheckingWindowsStates.Verifing:
                        {
                            break;
                        }

                    case CheckingWindowsStates.ErrorOccurred:
                        {
                            Current.Checking.Visibility = Visibility.Collapsed;
                            Current.InstallUpdates.Visibility = Visibility.Collapsed;
                            Current.DownloadingUpdates.Visibility = Visibility.Collapsed;
                            Current.UpdatingError.Visibility = Visibility.Visible;
                            Current.NoUpdate.Visibility = Visibility.Collapsed;
                            break;
                        }
                }
            }));

        }
        /// <summary>
        /// Wraps StateProperty; setting a new value causes ChangeStateView to run.
        /// </summary>
        public CheckingWindowsStates CurrentState
        {
            get
            {
                return (CheckingWindowsStates)GetValue(StateProperty);
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }

        public Version VersionToInstall
        {
            get
            {
                return (Version)GetValue(VersionToInstallProperty);
            }
            set
            {
                SetValue(VersionToInstallProperty, value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Animates the size of Current's main grid, passing 500 and 336 along with the requested
        /// height. HoldEnd keeps the final size after the storyboard ends instead of returning to
        /// the original one.
        /// </summary>
        private static void IncreaseWindowHeightAnimation(double height)
        {

            Current.mainGrid.Create(Current)
                .EasingSizeSlideTo(500, 336, height, new CubicEase(), FillBehavior.HoldEnd).Begin();
        }

       #endregion

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Minimizes the window without closing it, so Current keeps returning it.
        /// </summary>
        private void BtnMinimize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Lets the user drag the borderless window by the element this handler is attached to.
        /// </summary>
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
