using System;
using App.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using FolderColorPicker;

namespace App.Interop
{
    public sealed class ColorizeApplication : Application
    {
        public const string ApplicationName = "FolderColorize";

        private string appDataFolder;
        private bool _contentLoaded;

        private static bool hasColor;
        private static System.Drawing.Color color;

        public ColorizeApplication()
        {
        }

        public static List<string> folderPaths = new List<string>();
        public static bool HasColor
        {
            get { return hasColor; }
            set { hasColor = value; }
        }
        public static System.Drawing.Color Color
        {
            get { return color; }
            set { color = value; }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            var handler = new SourceChangeHandler();

            base.OnStartup(e);

            CreateAppDataFolder();

            handler.FolderPath = Path.Combine(appDataFolder, ResourceStrings.ReadString(444));

            if (!ColorRegistry.Instance.LoadColors(handler.FolderPath))
            {
                var registry1 = ColorRegistry.Instance;

                var colorData1 = new ColorData();
                colorData1.Name = ResourceStrings.ReadString(465);
                colorData1.AssignedColor = System.Drawing.Color.Red;
                registry1.Add(colorData1);

                var registry2 = ColorRegistry.Instance;

                var colorData2 = new ColorData();
                colorData2.Name = ResourceStrings.ReadString(478);
                colorData2.AssignedColor = System.Drawing.Color.Orange;
                registry2.Add(colorData2);

                var registry3 = ColorRegistry.Instance;

                var colorData3 = new ColorData();
                colorData3.Name = ResourceStrings.ReadString(497);
                colorData3.AssignedColor = System.Drawing.Color.Yellow;
                registry3.Add(colorData3);

                var registry4 = ColorRegistry.Instance;

                var colorData4 = new ColorData();
                colorData4.Name = ResourceStrings.ReadString(504);
                colorData4.AssignedColor = System.Drawing.Color.Green;
                registry4.Add(colorData4);

                var registry5 = ColorRegistry.Instance;

                var colorData5 = new ColorData();
                colorData5.Name = ResourceStrings.ReadString(513);
                colorData5.AssignedColor = System.Drawing.Color.Blue;
                registry5.Add(colorData5);

                var registry6 = ColorRegistry.Instance;

                var colorData6 = new ColorData();
                colorData6.Name = ResourceStrings.ReadString(526);
                colorData6.AssignedColor = System.Drawing.Color.Purple;
                registry6.Add(colorData6);

                var registry7 = ColorRegistry.Instance;

                var colorData7 = new ColorData();
                colorData7.Name = ResourceStrings.ReadString(539);
                colorData7.AssignedColor = System.Drawing.Color.Pink;
                registry7.Add(colorData7);

                var registry8 = ColorRegistry.Instance;

                var colorData8 = new ColorData();
                colorData8.Name = ResourceStrings.ReadString(560);
                colorData8.AssignedColor = System.Drawing.Color.Gray;
                registry8.Add(colorData8);

                ColorRegistry.Instance.SaveColors(handler.FolderPath);
            }

            ColorRegistry.Instance.CollectionChanged += new NotifyCollectionChangedEventHandler(handler.OnFolderPathsChanged);

            var args = e.Args;
            for (var i = 0; i < args.Length; i++)
            {
                string arg = args[i];

                if (arg.StartsWith(ResourceStrings.ReadString(581)) && !HasColor)
                {
                    string value = arg.Substring(3);
                    string colorName = value.Trim(new[] { '"' });

                    if (colorName == ResourceStrings.ReadString(588))
                    {
                        HasColor = true;
                        Color = System.Drawing.Color.Empty;
                    }
                    else if (ColorRegistry.Instance.ContainsName(colorName))
                    {
                        HasColor = true;
                        Color = ColorRegistry.Instance[colorName].AssignedColor;
                    }
                }
                else if (Directory.Exists(arg))
                {
                    if (!HasFullAccess(arg))
                    {
                        RestartAsAdministrator(e);

                        return;
                    }
                    folderPaths.Add(arg);
                }
            }

            if (folderPaths.Count == 0)
            {
                Current.Shutdown();
            }

            StartupUri = new Uri(ResourceStrings.ReadString(591), UriKind.Relative);
        }

        private bool HasFullAccess(string path)
        {
            try
            {
                var security = Directory.GetAccessControl(path);

                var rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
                var identity = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(identity);

                foreach (AuthorizationRule rule in rules)
                {
                    var accessRule = rule as FileSystemAccessRule;

                    if (accessRule != null)
                    {
                        if (accessRule.IdentityReference != null)
                        {
                            var sid = accessRule.IdentityReference as SecurityIdentifier;
                            if (sid != null)
                            {
                                if (principal.IsInRole(sid) &&
                                ((accessRule.FileSystemRights & FileSystemRights.ReadData) != 0 &&
                                (accessRule.FileSystemRights & FileSystemRights.WriteData) != 0 &&
                                (accessRule.FileSystemRights & FileSystemRights.ReadData) != 0 &&
                                (accessRule.FileSystemRights & FileSystemRights.ExecuteFile) != 0 &&
                                (accessRule.FileSystemRights & FileSystemRights.ReadAttributes) != 0 &&
                                (accessRule.FileSystemRights & FileSystemRights.ReadExtendedAttributes) != 0))
                                {
                                    return true;
                                }

                            }
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        private void RestartAsAdministrator(StartupEventArgs e)
        {
            if (!IsAdministrator())
            {
                var startInfo = new ProcessStartInfo(Assembly.GetEntryAssembly().Location, string.Concat(ResourceStrings.ReadString(622), string.Join(ResourceStrings.ReadString(625), e.Args), ResourceStrings.ReadString(622)));
                startInfo.Verb = ResourceStrings.ReadString(632);
                var info = startInfo;
                try { Process.Start(info); } catch { }
            }

            Shutdown();
        }

        private bool IsAdministrator()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private void CreateAppDataFolder()
        {
            appDataFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                ResourceStrings.ReadString(643));

            if (!Directory.Exists(appDataFolder))
            {
                var directory = Directory.CreateDirectory(appDataFolder);
            }
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded) { return; }
            _contentLoaded = true;
            var resourceLocater = new Uri(ResourceStrings.ReadString(672), UriKind.Relative);
            LoadComponent(this, resourceLocater);
        }

        [STAThread]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public static void Main()
        {
            var app = new ColorizeApplication();
            app.InitializeComponent();
            var exitCode = app.Run();
        }

        private sealed class SourceChangeHandler
        {
            public string FolderPath;

            public void OnFolderPathsChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                ColorRegistry.Instance.SaveColors(FolderPath);
            }
        }
    }
}
