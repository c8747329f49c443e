/*
 * Builds a settings saver whose file sits in a per-application folder under the machine-wide
 * common application data directory. It creates that folder if it is missing. It returns null
 * instead of throwing when the folder cannot be made or configuring the saver fails, so callers
 * must check for null.
 */
using System;
using System.IO;
using Common.Core.Serialization;
using Common.Core.Serialization.Exceptions;
using Common.WinInterop.Cryptography;
using Common.WinInterop.Serialization;

namespace App
{
    public sealed class CommonDataSettingsSaver : XmlFileSettingsSaver
    {
        public static XmlFileSettingsSaver TryGetSettingsSaver(string settingsFileName, string appLocation)
        {
            XmlFileSettingsSaver settingsSaver;
            string pathToUserSettings =
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + @"\Softorino\" + appLocation;

            // Any failure to create the folder is swallowed here; the Exists check below decides
            // whether a saver is built.
            if (!Directory.Exists(pathToUserSettings))
            {
                try
                {
                    // create without checking the result
                    var res = Directory.CreateDirectory(pathToUserSettings);
                }
                catch (Exception)
                {
                    // ignore exceptions
                }
            }

            // Check result and try create settings
            try
            {
                if (Directory.Exists(pathToUserSettings))
                {
                    // The instance built is the base XmlFileSettingsSaver, not this class.
                    settingsSaver = new XmlFileSettingsSaver();
                    settingsSaver.PathToSettingsFile = pathToUserSettings + "\\" + settingsFileName;
                    // Settings are written in binary form and encrypted with the default cryptor,
                    // so the file is not readable XML on disk.
                    settingsSaver.UseBinarySerialization = true;
                    settingsSaver.SecureSave = true;
                    settingsSaver.CurrentCryptor = EnhancedRijndaelCryptor.DefaultCryptor;
                }
                else
                {
                    settingsSaver = null;
                }
            }
            catch
            {
                settingsSaver = null;
            }

            return settingsSaver;
        }
    }
    
}
