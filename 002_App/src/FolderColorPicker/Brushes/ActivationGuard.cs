/*
 * Runs the trial-licence check for unlicensed installs. It keeps the trial count in step with two
 * encoded tokens, one in the current user's registry and one in a file under common app data.
 * CheckActivation is the entry point. On a first run it creates both tokens. After that it checks
 * both tokens against the saved trial count and the machine-wide install key, and marks the trial
 * as used up whenever something is missing or does not match. RefreshInstallToken raises the count
 * by one and rewrites both tokens so that the next check still passes.
 */
using System;
using System.IO;
using Common.WinInterop.Helpers;
using Microsoft.Win32;

namespace FolderColorPicker.Brushes
{
    public sealed class ActivationGuard
    {
        public ActivationGuard () { }

        /// <summary>
        /// Public and mutable, and used for both the token file path and the Settings.dat path, so
        /// changing it moves both.
        /// </summary>
        public static string commonAppDataPath = Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData);

        private static string UpdateTokenPath { get { return Path.Combine (commonAppDataPath, "Dratedex\\Folder Colorizer 2\\UpdateToken.dat"); } }

        /// <summary>
        /// Writes the registry token only when the user subkey already exists and has no InstallId,
        /// and writes the file token only when the file is absent. An existing token is never
        /// overwritten here. Any failure, such as a missing folder for the StreamWriter, goes to
        /// the licence service's error report.
        /// </summary>
        private static void CreateInstallToken ()
        {
            try
            {
                var installKey = RegistryHelper.SafeGetValue (RegistryHelper.SafeOpenSubKey (Registry.LocalMachine, @"SOFTWARE\Dratedex\FC2"), "InstallKey");
                // When no machine key exists, b is null and the concatenations below treat it as
                // empty, so the token encodes only the count.
                var b = installKey != null ? installKey.ToString () : null;

                var value = RegistryHelper.SafeGetValue (RegistryHelper.SafeOpenSubKey (Registry.CurrentUser, @"SOFTWARE\Folder Colorizer 2"), "InstallId");
                var key = RegistryHelper.SafeOpenSubKey (Registry.CurrentUser, @"SOFTWARE\Folder Colorizer 2", true);
                if (key != null && value == null)
                    RegistryHelper.SafeSetValue (key, "InstallId", TokenCodec.Encode (b + AppEnvironment.Current.GetTrialCount ()));
                if (File.Exists (UpdateTokenPath))
                    return;
                using (var streamWriter = new StreamWriter (UpdateTokenPath, append: false))
                    streamWriter.Write (TokenCodec.Encode (AppEnvironment.Current.GetTrialCount () + TokenFormatter.Format (b)));
            }
            catch (Exception)
            {
                LicenseStatusService.Current.ReportError ();
            }
        }

        /// <summary>
        /// Saves the incremented count before rewriting the tokens, so both tokens encode the new
        /// count. If an exception is thrown after Save, it is swallowed and the tokens keep the old
        /// count, so the next CheckActivation fails verification.
        /// </summary>
        public void RefreshInstallToken ()
        {
            try
            {
                // The bool result is not used.
                var countSet = AppEnvironment.Current.SetTrialCount (
                    AppEnvironment.Current.GetTrialCount () + 1);
                var saved = AppEnvironment.Current.Save ();

                var installKey = RegistryHelper.SafeGetValue (RegistryHelper.SafeOpenSubKey (Registry.LocalMachine, @"SOFTWARE\Dratedex\FC2"), "InstallKey");
                var b = installKey != null ? installKey.ToString () : null;
                var key = RegistryHelper.SafeOpenSubKey (Registry.CurrentUser, @"SOFTWARE\Folder Colorizer 2", true);
                if (key != null)
                    RegistryHelper.SafeSetValue (key, "InstallId", TokenCodec.Encode (b + AppEnvironment.Current.GetTrialCount ()));
                using (var streamWriter = new StreamWriter (UpdateTokenPath, append: false))
                    streamWriter.Write (TokenCodec.Encode (AppEnvironment.Current.GetTrialCount () + TokenFormatter.Format (b)));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Active or subscribed licences skip every trial check.
        /// </summary>
        public void CheckActivation ()
        {
            var licenseInfo = LicenseStatusService.Current.GetLicenseInfo ();
            if (LicenseStatusService.Current.GetLicenseState (licenseInfo) == LicenseState.Active)
                return;

            if (LicenseStatusService.Current.GetLicenseState (licenseInfo) == LicenseState.Subscribed)
                return;
            // Read before CreateInstallToken or any reset so that the file token is checked
            // against the count as it was at entry.
            var trialCount = AppEnvironment.Current.GetTrialCount ();
            var value = RegistryHelper.SafeGetValue (RegistryHelper.SafeOpenSubKey (Registry.CurrentUser, @"SOFTWARE\Folder Colorizer 2"), "InstallId")?.ToString ();

            // A first run is recognised only when all three are absent: no registry token, a count
            // of 0 and no token file.
            if (string.IsNullOrEmpty (value) && trialCount == 0 && !File.Exists (UpdateTokenPath))
                CreateInstallToken ();
            var settingsPathFormat = "{0}\\Dratedex\\Folder Colorizer 2\\Settings.dat";
            if (!File.Exists (String.Format (settingsPathFormat, commonAppDataPath)))
            {
                MarkTrialExpired ();

                return;
            }
            try
            {
                var ac = RegistryHelper.SafeGetValue (RegistryHelper.SafeOpenSubKey (Registry.LocalMachine, @"SOFTWARE\Dratedex\FC2"), "InstallKey")?.ToString ();
                // Read again because CreateInstallToken may have just written it.
                value = RegistryHelper.SafeGetValue (RegistryHelper.SafeOpenSubKey (Registry.CurrentUser, @"SOFTWARE\Folder Colorizer 2"), "InstallId")?.ToString ();
                // A count above 1 counts as used up. For example, a count of 2 from an earlier
                // reset takes this branch.
                if (string.IsNullOrEmpty (value) || !File.Exists (UpdateTokenPath) ||
                    AppEnvironment.Current.GetTrialCount () > 1)
                {
                    var countSet =
                        AppEnvironment.Current.SetTrialCount ((int) ActivationState.Activated);
                    var saved = AppEnvironment.Current.Save ();
                    ViewModelHost.Current.ActivationVm.TrialLeftCount =
                        Convert.ToInt32 ((int) ActivationState.None);
                    ViewModelHost.Current.ActivationVm.RefreshState ();
                    return;
                }
                // The registry token encodes install key then count. For example, key "K" and
                // count 1 give "K1".
                if (!TokenCodec.Verify (ac + AppEnvironment.Current.GetTrialCount (), value))
                {
                    MarkTrialExpired ();
                    return;
                }

                // The file token uses the reverse order: the count taken at entry, then
                // TokenFormatter.Format of the key.
                if (!TokenCodec.Verify (
                    trialCount + TokenFormatter.Format (ac), File.ReadAllText (UpdateTokenPath)))
                    MarkTrialExpired ();
            }
            catch (Exception)
            {
                MarkTrialExpiredQuietly ();
                ViewModelHost.Current.ActivationVm.RefreshState ();
            }
        }

        public enum ActivationState
        {
            None = 0,
            Trial,
            Activated,
            Expired,
            Blocked,
            Suspended,
            Pending,
            Revoked
        }

        /// <summary>
        /// Sets the count to 2 and zero trials left, saves, then refreshes the view model.
        /// MarkTrialExpiredQuietly does the same without the refresh.
        /// </summary>
        private static void MarkTrialExpired ()
        {
            var countSet =
                AppEnvironment.Current.SetTrialCount ((int) ActivationState.Activated);
            ViewModelHost.Current.ActivationVm.TrialLeftCount = 0;
            var saved = AppEnvironment.Current.Save ();
            ViewModelHost.Current.ActivationVm.RefreshState ();
        }

        private static void MarkTrialExpiredQuietly ()
        {
            var countSet =
                AppEnvironment.Current.SetTrialCount ((int) ActivationState.Activated);
            var saved = AppEnvironment.Current.Save ();

            ViewModelHost.Current.ActivationVm.TrialLeftCount = 0;
        }
    }
}
