using System.Windows.Controls;

namespace DCS_100.MinorPage
{
    /// <summary>
    /// Sign-in or vote progress on the second display; its view model is set in the XAML.
    /// </summary>
    public partial class ConferenceProgress : Page
    {
        public ConferenceProgress()
        {
            InitializeComponent();
        }
    }
}
