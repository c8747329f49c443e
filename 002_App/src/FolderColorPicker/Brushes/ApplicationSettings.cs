/*
 * Holds the per-install settings: run number, trial data and timestamps for launch and update
 * checks. It also keeps one cached instance and one shared saver. SettingsSaverFactory builds a
 * file saver that writes the settings encrypted and in binary form. Load and Save then read and
 * write through that saver, which they remember as CurrentSaver, and both keep the static cache
 * current.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace FolderColorPicker.Brushes
{
    public static class SettingsSaverFactory
    {
        /// <summary>
        /// Returns null instead of throwing, either when the settings directory cannot be ensured
        /// or when any setup step fails, so callers must check for null.
        /// </summary>
        public static Common.WinInterop.Serialization.XmlFileSettingsSaver CreateSettingsSaver (string fileName)
        {
            Common.WinInterop.Serialization.XmlFileSettingsSaver saver;
            try
            {
                if (!SettingsAccess.EnsureSettingsDirectory (true))
                    return null;
                saver = new Common.WinInterop.Serialization.XmlFileSettingsSaver ();
                saver.PathToSettingsFile = SettingsAccess.GetSettingsFilePath (fileName);
                saver.UseBinarySerialization = true;
                saver.SecureSave = true;
                saver.CurrentCryptor = Common.WinInterop.Cryptography.EnhancedRijndaelCryptor.DefaultCryptor;
            }
            catch {
                saver = null; }
            return saver;
        }
    }

    [XmlRoot ("Settings")]
    public sealed class ApplicationSettings
    {
        /// <summary>
        /// Shared cache that Load returns and Save replaces.
        /// </summary>
        private static ApplicationSettings current;

        /// <summary>
        /// A new instance starts with AutoUpdate set to true.
        /// </summary>
        private bool autoUpdate = true;

        public ApplicationSettings () { }

        private int programRunNumber;
        [XmlElement]
        public int ProgramRunNumber  { get { return programRunNumber;  } set { programRunNumber = value;  } }

        private DateTime? lastLaunchTime;
        [XmlIgnore]
        public DateTime? LastLaunchTime  { get { return lastLaunchTime;  } set { lastLaunchTime = value;  } }

        /// <summary>
        /// Stored as text so that a null time can round-trip. The getter writes an empty string,
        /// and the setter turns that back into null because TryParse fails on it.
        /// </summary>
        [XmlElement ("LastLaunchTime")]
        public string LastLaunchTimeText
        {
            get
            {
                DateTime? time = LastLaunchTime;
                // ToString and TryParse both use the current culture, so text written under one
                // culture may not parse under another, and the time then reads back as null.
                return time.HasValue ? time.Value.ToString () : String.Empty;
            }

            set
            {
                DateTime date;
                if (value == null)
                {
                    LastLaunchTime = null;
                    return;
                }
                if (DateTime.TryParse (value, out date))
                {
                    LastLaunchTime = date;
                    return;
                }
                LastLaunchTime = null;
            }
        }

        private int trialCount;
        [XmlElement ("TrialCount")]
        public int TrialCount  { get { return trialCount;  } set { trialCount = value;  } }

        private string trialEmail;
        [XmlElement ("TrialEmail")]
        public string TrialEmail  { get { return trialEmail;  } set { trialEmail = value;  } }

        private bool trialExpiredSended;
        [XmlElement ("TrialExpiredSended")]
        public bool TrialExpiredSended  { get { return trialExpiredSended;  } set { trialExpiredSended = value;  } }

        [XmlElement ("AutoUpdate")]
        public bool AutoUpdate  { get { return autoUpdate;  } set { autoUpdate = value;  } }

        private DateTime? lastUpdateCheckTime;
        [XmlIgnore]
        public DateTime? LastUpdateCheckTime  { get { return lastUpdateCheckTime;  } set { lastUpdateCheckTime = value;  } }

        [XmlElement ("LastUpdateCheckTime")]
        public string LastUpdateCheckTimeText
        {
            get
            {
                DateTime? time = LastUpdateCheckTime;
                return time.HasValue ? time.Value.ToString () : String.Empty;
            }

            set
            {
                DateTime date;
                if (value == null)
                {
                    LastUpdateCheckTime = null;
                    return;
                }
                if (DateTime.TryParse (value, out date))
                {
                    LastUpdateCheckTime = date;
                    return;
                }
                LastUpdateCheckTime = null;
            }
        }

        /// <summary>
        /// Without an argument, Load reuses CurrentSaver. It reads from disk only when a different
        /// saver is given or nothing is cached. Otherwise it returns the cached instance, which is
        /// null when no saver was ever set.
        /// </summary>
        public static ApplicationSettings Load (Common.Core.Serialization.SettingsSaverBase saver = null)
        {
            if (saver == null)
                saver = CurrentSaver;

            if (saver != null && (saver != CurrentSaver || current == null))
            {
                CurrentSaver = saver;
                // The "as" cast gives null for a result of the wrong type. The cache then stays
                // null and the next call tries loading again.
                current
                    = saver.LoadSettings (typeof (ApplicationSettings)) as ApplicationSettings;
            }

            return current;
        }

        private static Common.Core.Serialization.SettingsSaverBase currentSaver;
        public static Common.Core.Serialization.SettingsSaverBase CurrentSaver  { get { return currentSaver;  } set { currentSaver = value;  } }

        /// <summary>
        /// Sets this instance as the cached one even when no saver exists or the save fails.
        /// Returns false when no saver is available.
        /// </summary>
        public bool Save (Common.Core.Serialization.SettingsSaverBase saver = null)
        {
            if (saver == null)
                saver = CurrentSaver;

            current = this;
            bool saved;

            if (saver != null)
            {
                // An explicit saver also becomes the default for later Load and Save calls.
                CurrentSaver = saver;
                saved = saver.SaveSettings (this);
            }
            else
                saved = false;

            return saved;
        }
    }
}
