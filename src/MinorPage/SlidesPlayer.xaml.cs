/*
 * Page that only loads its XAML layout. Its constructor has no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using Spire.Presentation;
using Microsoft.Win32;
using static DCS_100.Model.ViewModelCommunication;

namespace DCS_100.MinorPage
{
    public partial class SlidesPlayer : Page
    {
        public SlidesPlayer()
        {
            InitializeComponent();
        }
    }
}
