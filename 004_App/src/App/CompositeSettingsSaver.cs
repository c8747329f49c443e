/*
 * Loads and saves settings through an ordered list of other savers, using the first one that
 * succeeds, and remembers which saver succeeded so the next call tries it first. The mode decides
 * whether that remembered saver is tried: None skips it for both operations, NoLoad skips it for
 * loading and NoSave for saving. Persistent mode also shares the remembered saver between loading
 * and saving.
 */
using System;
using System.Collections.Generic;
using Common.Core.Serialization;

namespace App
{
    public sealed class CompositeSettingsSaver: SettingsSaverBase
    {
        #region Enums

        public enum SaverMode
        {
            None,
            NoSave,
            NoLoad,
            Shared,
            Persistent
        }

        #endregion

        #region Private Vars

        private SaverMode mode;
        private List<SettingsSaverBase> savers = new List<SettingsSaverBase>();
        /// <summary>
        /// -1 means no saver is remembered; otherwise this is the position in Savers of the last
        /// saver that returned a result.
        /// </summary>
        private int lastLoadIndex = -1;
        private int lastSaveIndex = -1;

        #endregion

        #region Public Properties

        public List<SettingsSaverBase> Savers
        {
            get { return savers; }
            set { savers = value; }
        }

        public SaverMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        protected int LastLoadIndex
        {
            get { return lastLoadIndex; }
            set { lastLoadIndex = value; }
        }

        protected int LastSaveIndex
        {
            get { return lastSaveIndex; }
            set { lastSaveIndex = value; }
        }

        #endregion

        #region Public Methods

        public override object LoadSettings(Type settingsType, string path = null)
        {
            object loadResult = null;
            switch (Mode)
            {
                // These modes skip the remembered saver, but the scan below still runs.
                case SaverMode.None:
                case SaverMode.NoLoad:
                    break;

                default:
                    if (LastLoadIndex >= 0)
                    {
                        int index = LastLoadIndex;
                        loadResult = Savers[index]
                            .LoadSettings(settingsType, path);
                    }
                    break;
            }

            // A null result from the remembered saver also falls through to a full scan from
            // position 0, which may call that saver again.
            if (loadResult == null)
            {
                int index = 0;
                while (loadResult == null && index < Savers.Count)
                {
                    loadResult = Savers[index]
                        .LoadSettings(settingsType, path);
                    index++;
                }

                // The loop has already stepped past the hit, so success at Savers[2] leaves index
                // at 3 and stores 2.
                LastLoadIndex = loadResult == null ? -1 : index - 1;

                // The saver that just loaded becomes the first one tried on the next save.
                if (Mode == SaverMode.Persistent)
                {
                    LastSaveIndex = LastLoadIndex;
                }
            }

            return loadResult;
        }

        public override bool SaveSettings(object settingsObject, string path = null)
        {
            bool saveResult = false;
            switch (Mode)
            {
                case SaverMode.None:
                case SaverMode.NoSave:
                    break;

                default:
                    if (LastSaveIndex >= 0)
                    {
                        int index = LastSaveIndex;
                        saveResult = Savers[index]
                            .SaveSettings(settingsObject, path);
                    }
                    break;
            }

            if (!saveResult)
            {
                int index = 0;
                while (!saveResult && index < Savers.Count)
                {
                    saveResult = Savers[index]
                        .SaveSettings(settingsObject, path);
                    index++;
                }

                // If every saver returns false, or the list is empty, the remembered save position
                // is cleared to -1.
                LastSaveIndex = saveResult ? index - 1 : -1;

                // The saver that just saved becomes the first one tried on the next load.
                if (Mode == SaverMode.Persistent)
                {
                    LastLoadIndex = LastSaveIndex;
                }
            }

            return saveResult;
        }

        #endregion
    }
}
