/*
 * Loads any dependency the runtime cannot find from resources embedded in this executable, then
 * prepares shared data and the model singleton, builds the main and minor windows, places them on
 * one or two monitors, and records both windows on the model so other code can reach them.
 * RecordLog marks unhandled UI-thread exceptions as handled and writes them to a log file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace DCS_100
{
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Subscribed first so that assemblies needed by the startup calls below can already be
            // found in embedded resources.
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
            base.OnStartup(e);
            MyDatas.OfficeData.VersionFunction();
            DCS_100.Model.SystemModel.GetInstance();
            var listScreens = System.Windows.Forms.Screen.AllScreens;
            var Main = new MainWindow();
            var minor = new MinorWindow();

            // One screen holds both windows; with two or more, the minor window goes to the second.
            if (listScreens.Count() == 1)
            {
                var mainScreen = System.Windows.Forms.Screen.AllScreens[0];
                var mainBounds = mainScreen.WorkingArea;
                Main.Top = mainBounds.Top;
                Main.Left = mainBounds.Left;
                minor.Top = mainBounds.Top;
                minor.Left = mainBounds.Left;
                Main.Show();
                // The owner is assigned only after Main.Show(), because WPF requires an owner
                // window to have been shown first; an owned window then follows its owner when it
                // is minimized or closed.
                minor.Owner = Main;
                DCS_100.Model.SystemModel.GetInstance().MainWindow = Main;
                DCS_100.Model.SystemModel.GetInstance().MinorWindow = minor;
                // The play window and the minor window are the same object.
                DCS_100.Model.SystemModel.GetInstance().MyPlayWindow = minor;
            }
            else if (listScreens.Count() >= 2)
            {
                var mainScreen = System.Windows.Forms.Screen.AllScreens[0];
                var minorScreen = System.Windows.Forms.Screen.AllScreens[1];
                var mainBounds = mainScreen.WorkingArea;
                var minorBounds = minorScreen.WorkingArea;
                Main.Top = mainBounds.Top;
                Main.Left = mainBounds.Left;
                // With two screens, the minor window goes to the second screen's working area,
                // e.g. a screen to the right of a 1920-pixel-wide primary gives minor.Left = 1920.
                minor.Top = minorBounds.Top;
                minor.Left = minorBounds.Left;
                Main.Show();
                minor.Owner = Main;
                DCS_100.Model.SystemModel.GetInstance().MainWindow = Main;
                DCS_100.Model.SystemModel.GetInstance().MinorWindow = minor;
                DCS_100.Model.SystemModel.GetInstance().MyPlayWindow = minor;
            }
        }
        private void RecordLog(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running instead of shutting
            // down.
            e.Handled = true;
            DCS_100.BasicClass.Log.WriteLogToFile(e.Exception.ToString() + e.Exception.Source.ToString());
        }

        //從內嵌資源載入相依組件
        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var assemblyName = new AssemblyName(args.Name);
            var resourceName = assemblyName.Name + ".dll";
            // A satellite request such as "Foo, Culture=zh-TW" becomes "zh-TW\Foo.dll"; a neutral
            // one stays "Foo.dll".
            if (assemblyName.CultureInfo != null && !assemblyName.CultureInfo.Equals(CultureInfo.InvariantCulture))
            {
                resourceName = string.Format("{0}\\{1}", assemblyName.CultureInfo, resourceName);
            }
            using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    return null;
                var rawAssembly = new byte[stream.Length];
                stream.Read(rawAssembly, 0, rawAssembly.Length);
                return Assembly.Load(rawAssembly);
            }
        }
    }
}
