using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace DCS_100
{
    public class ScanThreader
    {
        #region 資料宣唌
        private AutoResetEvent _resetEvent = new AutoResetEvent(false); //執行緒網路中斷用
        private readonly object _locker = new object();
        #endregion

        #region 建構子
        #endregion

        #region 事件註冊
        public delegate void threadDosomething(object sender, EventArgs e);

        //執行緒啟動時的監聽事件
        public event threadDosomething DoSomethingEvent;
        private void OnDoSomethingEvent()
        {
            try
            {
                DoSomethingEvent?.Invoke(this, new EventArgs());
            }
            catch (Exception e)
            {
                DCS_100.BasicClass.Log.WriteLogToFile(e.ToString());
            }
        }
        #endregion

        #region 方法
        private bool _threadSwitch;
        private bool _pauseSwitch;
        private Thread _worker; //執行緒
        public int ErrorCounter;//強制結束失敗的次數

        //啟動執行緒用
        public void Start()
        {
            lock (_locker)
            {
                ErrorCounter = 0;
                if (_worker == null)
                {
                    _threadSwitch = true;
                    // A Continue or Stop that found no worker waiting left the event set.
                    _resetEvent.Reset();
                    // Run raises the event once and then the thread ends; _worker stays set until
                    // Stop, so Start does not create another thread before then.
                    _worker = new Thread(Run);
                    // A background thread does not keep the process alive after the windows close.
                    _worker.IsBackground = true;
                    _worker.Start();
                }
            }

        }

        //執行緒執行內容
        private void Run()
        {
            try
            {
                // A run paused before this check blocks here until Continue or Stop signals the
                // event; pausing after it has no effect on this run.
                if (_pauseSwitch) _resetEvent.WaitOne();
                OnDoSomethingEvent();
            }
            catch (Exception e)
            {

            }
            Thread.Sleep(0);
        }

        //繼續
        public void Continue()
        {
            lock (_locker)
            {
                if (!_pauseSwitch) return;
                _pauseSwitch = false;
                // The auto-reset event releases one waiting thread and then resets itself.
                _resetEvent.Set();
            }
        }

        //暫停
        public void Pause()
        {
            lock (_locker)
            {
                if (_pauseSwitch) return;
                _pauseSwitch = true;
            }
        }

        //結束執行緒用，仍在執行時會被強制關閉
        public void Stop()
        {
            lock (_locker)
            {
                if (_worker != null)
                {
                    _threadSwitch = false;
                    _pauseSwitch = false;
                    // Releases a worker blocked in Run so it can finish before the abort below.
                    _resetEvent.Set();
                    if (_worker.IsAlive)
                        try
                        {
                            _worker.Abort();
                        }
                        catch (Exception e)
                        {
                            ErrorCounter++;//強制關閉失敗一次計數一次
                        }
                    // Clearing the reference lets a later Start create a new thread.
                    _worker = null;
                }
            }
        }
        #endregion
    }
    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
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
                // WPF refuses an owner window that has not been shown yet, so Owner is set only
                // after Main.Show().
                minor.Owner = Main;
                DCS_100.Model.SystemModel.GetInstance().MainWindow = Main;
                DCS_100.Model.SystemModel.GetInstance().MinorWindow = minor;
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
            // Marking the exception handled keeps the application running after an unhandled
            // UI-thread error.
            e.Handled = true;
            DCS_100.BasicClass.Log.WriteLogToFile(e.Exception.ToString() + e.Exception.Source.ToString());
        }

        //從內嵌資源載入相依組件
        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var assemblyName = new AssemblyName(args.Name);
            var resourceName = assemblyName.Name + ".dll";
            if (assemblyName.CultureInfo != null && !assemblyName.CultureInfo.Equals(CultureInfo.InvariantCulture))
            {
                // A satellite assembly is looked up under its culture folder, e.g. "zh-TW\Foo.dll"
                // instead of "Foo.dll".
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
