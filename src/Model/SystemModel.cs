/*
 * Keeps one program-wide object, created lazily by GetInstance, that owns the device connection
 * and holds references to the main, minor and play windows. The ConnectionModel is built once in
 * the private constructor, so every caller shares it, and OnConnected reads straight through to
 * it. ShowMinorWindow and HideMinorWindow are the only members here that act on a window.
 */
using System.Windows;

namespace DCS_100.Model
{
    /// <summary>
    /// Holds the one connection to the device and the program's windows.
    /// </summary>
    public class SystemModel
    {
        private static SystemModel _SystemModel = null;
        private static readonly object _LockObject = new object();

        private SystemModel()
        {
            ConnectionModel = new ConnectionModel();
        }

        public static SystemModel GetInstance()
        {
            // The lock makes the null check and the creation one step, so two threads calling for
            // the first time still get the same instance.
            lock (_LockObject)
            {
                if (_SystemModel == null)
                {
                    _SystemModel = new SystemModel();
                }
                return _SystemModel;
            }
        }

        public ConnectionModel ConnectionModel { get; private set; }

        public bool OnConnected
        {
            get { return ConnectionModel.OnConnected; }
        }

        public Window MainWindow { get; set; }

        public Window MinorWindow { get; set; }

        public Window MyPlayWindow { get; set; }

        public bool PlayWindowVisible { get; set; }

        public void ShowMinorWindow()
        {
            SetMinorWindowVisible(true);
        }

        public void HideMinorWindow()
        {
            SetMinorWindowVisible(false);
        }

        // Callers are on any thread; the window is only touched on its own.
        private void SetMinorWindowVisible(bool visible)
        {
            // Read once into a local so the check and the dispatched call use the same window even
            // if MinorWindow is reassigned meanwhile; with no window the call does nothing and
            // PlayWindowVisible keeps its value.
            Window window = MinorWindow;
            if (window == null)
            {
                return;
            }
            // Invoke waits until the window's thread has run the body, so PlayWindowVisible is
            // already set when ShowMinorWindow or HideMinorWindow returns.
            window.Dispatcher.Invoke(() =>
            {
                if (visible)
                {
                    window.Show();
                }
                else
                {
                    window.Hide();
                }
                PlayWindowVisible = visible;
            });
        }
    }
}
