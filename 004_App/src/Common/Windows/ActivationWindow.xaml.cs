/*
 * Runs the product-key activation dialog, a single shared window whose look follows the
 * CurrentState dependency property. Key entry by typing, Return or pasting sends the text to the
 * view model's ActivateCommand, which is given the window and drives the state from there. Each
 * state change first passes the CanDoChange transition table, and only then does ChangeStateView
 * restyle the key box, buttons and spinner. Reaching SuccessCode swaps the entry form for
 * congratulation content with slide-and-fade animations, and no transition out of SuccessCode is
 * accepted afterwards.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using App;
using Common.UI.Controls;
using Common.UI.Helpers;
using Common.ViewModels;

using HandoffBehavior = System.Windows.Media.Animation.HandoffBehavior;

#endregion

namespace Common.Windows
{
    /// <summary>
    /// Interaction logic for ActivationWindow.xaml
    /// </summary>
    public sealed partial class ActivationWindow
    {
        #region Fields

        /// <summary>
        /// Steps of the activation flow, used as the value of CurrentStateProperty.
        /// </summary>
        public enum ActivationWindowState
        {
            EnteringNumber,
            Activating,
            ErrorCode,
            SuccessCode
        }

        /// <summary>
        /// Starts in EnteringNumber, so ChangeStateView does not run for that default and the first
        /// restyling happens on the first real change.
        /// </summary>
        public static DependencyProperty CurrentStateProperty = DependencyProperty.Register("CurrentState", typeof (ActivationWindowState), typeof (ActivationWindow), new FrameworkPropertyMetadata(ActivationWindowState.EnteringNumber, ChangeStateView));

        /// <summary>
        /// Cached view model, read lazily from DataContext by the key and paste handlers the first
        /// time they need it.
        /// </summary>
        private ActivationWindowViewModel dataContext;

        /// <summary>
        /// Backing field for Current; replaced whenever the previous instance has been closed.
        /// </summary>
        private static ActivationWindow current;

        #endregion

        #region Constructors

        /// <summary>
        /// Hooks the paste handler so pasted text goes through OnPaste instead of the default
        /// paste, then puts keyboard focus in the key box.
        /// </summary>
        public ActivationWindow()
        {
            this.InitializeComponent();
            DataObject.AddPastingHandler(this.activationKey, this.OnPaste);
            bool focused = this.activationKey.Focus();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the shared window, creating a new one with a fresh view model when none exists
        /// yet or the last one reports IsClosed, so callers never get a closed window back.
        /// </summary>
        public static ActivationWindow Current
        {
            get
            {
                if (current == null || current.IsClosed)
                {
                    current = new ActivationWindow();
                    current.DataContext = new ActivationWindowViewModel(current);
                }

                return current;
            }
        }

        public ActivationWindowState CurrentState
        {
            get
            {
                return (ActivationWindowState) this.GetValue(CurrentStateProperty);
            }
            set
            {
                this.SetValue(CurrentStateProperty, value);
            }
        }

        #endregion

        #region Methods

        #region Private Methods

        /// <summary>
        /// Replaces the default paste with its own handling: only text data is taken, cut to at
        /// most 50 characters, written into the key box and, when exactly 23 characters long,
        /// activated at once.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
            {
                return;
            }

            string text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (text.Length > 50)
            {
                text = text.Substring(0, 50);
            }

            // Cancelling stops the control from inserting the raw clipboard text itself, so only
            // the assignment queued below fills the box.
            e.CancelCommand();

            StringHelper.GetSerialNumber(text, true);

            // Queued on the dispatcher, not set directly, so it runs after the paste event has
            // finished; at equal priority it also runs before the activation queued below.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => this.activationKey.Text = text));

            if (text != string.Empty)
            {
                // A 23-character paste triggers activation with no Return press; for example a
                // 30-character paste is only shown in the box and waits for the user.
                if (text.Length == 23)
                {
                    if (this.dataContext == null)
                    {
                        this.dataContext = (ActivationWindowViewModel) this.DataContext;
                    }

                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => this.dataContext.ActivateCommand.Execute(text)));
                }
            }
        }

        /// <summary>
        /// Return activates with whatever the key box holds, with no length check here.
        /// </summary>
        private void activationKey_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (this.dataContext == null)
                {
                    this.dataContext = (ActivationWindowViewModel) this.DataContext;
                }

                this.dataContext.ActivateCommand.Execute(this.activationKey.Text);
            }
        }

        /// <summary>
        /// Any edit after a failed attempt returns to EnteringNumber, which ChangeStateView uses to
        /// clear the red error styling.
        /// </summary>
        private void activationKey_RealTextChached(object sender, StringEventArgs e)
        {
            if (this.CurrentState == ActivationWindowState.ErrorCode)
            {
                this.CurrentState = ActivationWindowState.EnteringNumber;
            }
        }

        /// <summary>
        /// Transition table for the view: EnteringNumber from Activating or ErrorCode, Activating
        /// from EnteringNumber or ErrorCode, ErrorCode from Activating or EnteringNumber,
        /// SuccessCode only from Activating. Nothing may leave SuccessCode, so once it is reached
        /// the other views are never shown again.
        /// </summary>
        private static bool CanDoChange(ActivationWindowState oldVal, ActivationWindowState newVal)
        {
            switch (newVal)
            {
                case ActivationWindowState.EnteringNumber:

                    {
                        return oldVal == ActivationWindowState.Activating || oldVal == ActivationWindowState.ErrorCode;
                    }

                case ActivationWindowState.Activating:
                    {
                        return oldVal == ActivationWindowState.EnteringNumber || oldVal == ActivationWindowState.ErrorCode;
                    }

                case ActivationWindowState.ErrorCode:
                    {
                        return (oldVal == ActivationWindowState.Activating || oldVal == ActivationWindowState.EnteringNumber);
                    }

                case ActivationWindowState.SuccessCode:
                    {
                        return oldVal == ActivationWindowState.Activating;
                    }
            }

            return false;
        }

        /// <summary>
        /// Property-changed callback for CurrentState. The property has already taken the new value
        /// when this runs, so a transition refused by CanDoChange leaves the state changed but the
        /// controls as they were.
        /// </summary>
        private static void ChangeStateView(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ActivationWindow wnd = sender as ActivationWindow;

            if (wnd != null)
            {
                 if (CanDoChange((ActivationWindowState)e.OldValue,(ActivationWindowState)e.NewValue))
                { 
                       
                    switch(( ActivationWindowState ) e.NewValue)
                    {
                        case ActivationWindowState.EnteringNumber:
                    {
                        // Resets the key box to its normal colours and enables input again,
                        // undoing both the Activating and ErrorCode looks.
                        wnd.Spinner.Visibility = Visibility.Collapsed;
                        wnd.activationKey.Background = ( Brush ) new BrushConverter().ConvertFromString("#ffffff");
                        wnd.activationKey.BorderBrush = ( Brush ) new BrushConverter().ConvertFromString("#212429");
                        wnd.activationKey.RealTextForeground =( Brush ) new BrushConverter().ConvertFromString("#333333");
                        wnd.activationKey.IsEnabled = true;
                        bool focused = wnd.activationKey.Focus();

                        wnd.CongratulationText.Visibility = Visibility.Collapsed;
                        wnd.CongratulationButton.Visibility = Visibility.Collapsed;

                        wnd.enterKeyForm.Visibility = Visibility.Visible;
                        wnd.activateBtn.Content = "Register";
                        wnd.activateBtn.IsEnabled = true;
                        wnd.buyBtn.IsEnabled = true;
                        break;
                    }

                   case ActivationWindowState.Activating:
                    {
                        // Locks the key box and both buttons during the attempt so a second
                        // activation cannot start.
                        wnd.activationKey.IsEnabled = false;
                        wnd.buyBtn.IsEnabled = false;
                        wnd.Spinner.Visibility = Visibility.Visible;
                        wnd.activateBtn.Content = "Please wait...";
                        wnd.activateBtn.IsEnabled = false;
                        break;
                    }

                   case ActivationWindowState.ErrorCode:
                    {
                        wnd.Spinner.Visibility = Visibility.Collapsed;
                        // Marks the key box red and re-enables input so the user can correct the
                        // key; the next edit moves back to EnteringNumber.
                        wnd.activationKey.BorderBrush = ( Brush ) new BrushConverter().ConvertFromString("#ad1c1c");
                        wnd.activationKey.RealTextForeground = ( Brush ) new BrushConverter().ConvertFromString("#c01919");
                        wnd.activationKey.Background = ( Brush ) new BrushConverter().ConvertFromString("#392323");
                        wnd.activationKey.IsEnabled = true;
                        bool focused = wnd.activationKey.Focus();
                        wnd.activateBtn.IsEnabled = true;
                        wnd.activateBtn.Content = "Register";
                        wnd.buyBtn.IsEnabled = true;
                        break;
                    }

                   case ActivationWindowState.SuccessCode:
                    {
                        // Brings the window to the front so the success animation is seen.
                        wnd.Topmost = true;
                        wnd.Activate();

                        // Shared length, in milliseconds, for every slide and fade below.
                        int duration = 300;

                        Storyboard sb2  = wnd.buttonsForm.Create(wnd)
                            .EasingRenderTranslationSlideTo(duration,-20,null, new CubicEase(), FillBehavior.Stop)
                            .EasingRenderTranslationSlideTo(duration, -20,null, new CubicEase(), FillBehavior.Stop)
                            .EasingFadeOut(duration, new CubicEase(), FillBehavior.Stop).Begin();

                        // The completion callback of this storyboard does the swap: the entry and
                        // button forms are collapsed only after they have faded.
                        Storyboard sb = wnd.enterKeyForm.Create(wnd)
                            .EasingRenderTranslationSlideTo(duration,-20,null, new CubicEase(), FillBehavior.Stop)
                            .EasingFadeOut(duration, new CubicEase(), FillBehavior.Stop)
                            .Begin(
                                    delegate(object s, EventArgs ee)
                                        {
                                            wnd.CongratulationText.Opacity = 0;
                                            wnd.CongratulationText.Visibility = Visibility.Visible;
                                            wnd.CongratulationButton.Opacity = 0;
                                            wnd.CongratulationButton.Visibility = Visibility.Visible;
                                            wnd.enterKeyForm.Visibility = Visibility.Collapsed;
                                            wnd.buttonsForm.Visibility = Visibility.Collapsed;

                                            // The congratulation elements start transparent and
                                            // shifted 20 units right, then slide to 0 while fading
                                            // in.
                                            wnd.CongratulationText.FindOrAddRenderTransform<TranslateTransform>().X = 20;
                                            wnd.CongratulationButton.FindOrAddRenderTransform<TranslateTransform>().X = 20;

                                            wnd.CongratulationText.Create( wnd)
                                               .EasingRenderTranslationSlideTo(duration,0,null, new CubicEase(), FillBehavior.Stop)
                                                .EasingFadeIn(duration, new CubicEase(), FillBehavior.Stop)
                                                .Begin();

                                            wnd.CongratulationButton.Create(wnd)
                                                .EasingRenderTranslationSlideTo(duration, 0,null, new CubicEase(), FillBehavior.Stop)
                                                .EasingFadeIn(duration, new CubicEase(), FillBehavior.Stop)
                                                .Begin();
                                        }
                                );
                        break;
                    }
                   }
                }
            }
        }

        /// <summary>
        /// Close runs at once; the queued collapse runs later, once the dispatcher gets to it.
        /// </summary>
        private void controlBox_CloseInvoked()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => this.Visibility = Visibility.Collapsed));
            this.Close();
        }

        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closes the window from the congratulation button shown after success.
        /// </summary>
        private void OkBtn_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #endregion
    }
}
