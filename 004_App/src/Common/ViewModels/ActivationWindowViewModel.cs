using System;
using System.Threading.Tasks;
using App;
using Common.Licensing;
using Common.UI.Commands;
using Common.Windows;

namespace Common.ViewModels
{
    /// <summary>
    /// Sends the key typed in the activation window to the licence server and shows the answer
    /// through the window's state.
    /// </summary>
    public sealed class ActivationWindowViewModel
    {
        private readonly ActivationWindow window;

        public ActivationWindowViewModel(ActivationWindow window)
        {
            this.window = window;
            ActivateCommand = new RelayCommand(Activate);
        }

        public RelayCommand ActivateCommand { get; private set; }

        /// <summary>
        /// The server is asked off the UI thread; only a successful registration leads to
        /// SuccessCode, and anything else, a failed request included, to ErrorCode.
        /// </summary>
        private void Activate(object key)
        {
            window.CurrentState = ActivationWindow.ActivationWindowState.Activating;
            Task.Run(() => LicenseServer.Register(Convert.ToString(key))).ContinueWith(registration =>
            {
                bool registered = !registration.IsFaulted &&
                                  RegistrationResultConverter.FromRegistrationServiceResult(registration.Result) == (int)RegistrationResult.Successful;
                window.Dispatcher.BeginInvoke(new Action(() => window.CurrentState = registered
                    ? ActivationWindow.ActivationWindowState.SuccessCode
                    : ActivationWindow.ActivationWindowState.ErrorCode));
            });
        }
    }
}
