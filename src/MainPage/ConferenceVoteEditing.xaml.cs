/*
 * Navigation page for editing votes. Apart from loading its XAML layout, it only carries the
 * movement auto-properties set by the navigator and a PageType of VotingEditor.
 */
using System.Windows;
using System.Windows.Controls;

using DCS_100.Model;
using DCS_100.BasicClass;

namespace DCS_100.MainPage
{

    public partial class ConferenceVoteEditing : Page, ICanMove
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this page and lives for the whole
        /// application.
        /// </summary>
        public static bool isStart;

        public ConferenceVoteEditing()
        {
            InitializeComponent();
        }

        public bool CanMoveForward
        {
            get;
            set;
        }

        public bool CanMoveBackward
        {
            get;
            set;
        }

        public int ForwardIndex
        {
            get;
            set;
        }

        public int BackwardIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed identity that lets navigation code tell this page apart from the VotingPage result
        /// page.
        /// </summary>
        public PageType PageType
        {
            get
            {
                return PageType.VotingEditor;
            }
        }

    }
}
