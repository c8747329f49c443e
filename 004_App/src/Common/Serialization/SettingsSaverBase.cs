using System;
using System.IO;

using Common.Xml;

namespace Common.Serialization {
    /// <summary>
    /// Everything to save/load an object applicable for both WindowsForms and WPF.
    /// </summary>
    [Serializable]
    public abstract class SettingsSaverBase : IStreamCryptor {
        #region Constructor

        /// <summary>
        /// Every instance registers itself with SettingsSaverRegistry while it is being
        /// constructed, before any derived constructor body has run, so the registry can see a
        /// saver that is not yet fully initialised.
        /// </summary>
        public SettingsSaverBase() {
            SettingsSaverRegistry.Register(this);
        }
        #endregion

        
        #region abstract methods
        public abstract object Load(System.Type iType, string iBaseFolder=null);
        public abstract bool Save(object iObj, string iBaseFolder = null);
        #endregion

        #region properties
        /// <summary>
        /// One saver is shared by the whole app. Setting Current does not register anything, and
        /// Current stays null until something assigns it.
        /// </summary>
        private static SettingsSaverBase current;

        public static SettingsSaverBase Current {
            get { return current; }
            set {
                current = value;
            }
        }

        /// <summary>
        /// Whether save encrypted or in cleartext.
        /// </summary>
        public bool SecureSave { get; set; }

        /// <summary>
        /// The encryptor can be swapped at any time. This base class never reads it itself.
        /// </summary>
        private IStreamCryptor currentCryptor;
        public IStreamCryptor CurrentCryptor {
            get { return currentCryptor; }
            set { this.currentCryptor = value; }
        }

        #endregion

        #region virtual methods

        /// <summary>
        /// Transforms the stream used for loading. Returns it unchanged by default.
        /// </summary>
        public virtual Stream Decrypt(Stream inputStream) {
            // Derived savers override this, and the Encrypt override below, to wrap the stream.
            return inputStream;
        }

        /// <summary>
        /// Transforms the stream used for saving. Returns it unchanged by default.
        /// </summary>
        public virtual Stream Encrypt(Stream inputStream) {
            return inputStream;
        }
        #endregion
    }
}
