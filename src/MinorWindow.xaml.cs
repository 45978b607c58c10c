/*
 * Code-behind for a window that uses a MinorWindowViewModel as its data context, maximizes itself
 * on the second entry of the screen list when loaded, and hides instead of closing.
 */
using System.Windows;
using System.Windows.Controls;

namespace DCS_100
{
    /// <summary>
    ///     MinorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MinorWindow : Window
    {
        public MinorWindow()
        {
            InitializeComponent();
            DataContext = new MinorWindowViewModel();
        }

        private void Window_Closing(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled so this instance survives and can be shown again, and the
            // shared PlayWindowVisible flag is cleared to match.
            e.Cancel = true;
            Model.SystemModel.GetInstance().PlayWindowVisible = false;
            Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (true != MyInformations.ScreenInformation.RefreshScreensInfo())
            {
                MessageBox.Show("Screen Error");
                Hide();
                return;
            }
            WindowStartupLocation = WindowStartupLocation.Manual;
            this.Top = MyInformations.ScreenInformation.Screens[1].WorkingArea.Top;
            this.Left = MyInformations.ScreenInformation.Screens[1].WorkingArea.Left;
            // Going through Normal before Maximized makes the maximize happen on the screen where
            // Top and Left were just placed.
            this.WindowStyle = WindowStyle.SingleBorderWindow;
            this.WindowState = WindowState.Normal;
            WindowStyle = WindowStyle.None;
            this.WindowState = WindowState.Maximized;
        }
    }
}
