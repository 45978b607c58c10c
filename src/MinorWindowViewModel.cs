/*
 * View model for the minor window that switches its framed page in response to messenger
 * notifications. Sign-in and vote messages send a switch command, show the minor window and
 * display the conference progress page; the PlayPPT message hides the window and displays the
 * slides player. Both pages are created once and reused, and the DuringSlides and DuringProgress
 * flags record which one is showing.
 */
using System.Windows.Controls;
using DCS_100.BasicClass;
using DCS_100.Model;
using static DCS_100.Model.ViewModelCommunication;
using DCS_100.MyDatas;
using DCS_100.MyInformations;
using DCS_100.MinorPage;

namespace DCS_100
{
    internal class MinorWindowViewModel : NotificationObject
    {
        public MinorWindowViewModel()
        {
            // The preview and start messages of one kind share a handler, so both lead to the same
            // page.
            MyMessager.Register(SignInPreview, SignInProgressExecute);
            MyMessager.Register(VotePreview, VoteProgressExecute);
            MyMessager.Register(StartVote, VoteProgressExecute);
            MyMessager.Register(StartSignIn, SignInProgressExecute);
            MyMessager.Register(PlayPPT, PlayPPTExecute);
        }

        private void PlayPPTExecute()
        {
            if (true == ScreenInformation.RefreshScreensInfo())
            {
                // Skipping when slides are already playing keeps a repeated PlayPPT from hiding
                // the window and reassigning the page again.
                if (false == DuringSlides)
                {
                    SystemModel.GetInstance().HideMinorWindow();
                    DuringSlides = true;
                    DuringProgress = false;
                    FrameContent = _SlidesPlayer;
                }
            }
        }

        ConferenceProgress _ConferenceProgress = new ConferenceProgress();
        SlidesPlayer _SlidesPlayer = new SlidesPlayer();
        #region public properties

        /// <summary>
        /// Each setter raises a change notification so bindings on the view refresh.
        /// </summary>
        public Page FrameContent
        {
            get { return _FrameContent; }
            set
            {
                _FrameContent = value;
                OnPropertyChanged(() => FrameContent);
            }
        }

        public bool DuringSlides
        {
            get { return _DuringSlides; }
            set
            {
                _DuringSlides = value;
                OnPropertyChanged(() => DuringSlides);
            }
        }

        public bool DuringProgress
        {
            get { return _DuringProgress; }
            set
            {
                _DuringProgress = value;
                OnPropertyChanged(() => DuringProgress);
            }

        }

        #endregion

        #region private members

        Page _FrameContent;
        bool _DuringSlides;
        bool _DuringProgress;

        #endregion

        private void SignInProgressExecute()
        {
            // The switch command is sent before the screen check, so it goes out even when the
            // screen refresh fails and the window is not shown.
            MainData.DCS100data.Sendcmd_Switch(10);
            if (true == ScreenInformation.RefreshScreensInfo())
            {
                SystemModel.GetInstance().ShowMinorWindow();
                DuringSlides = false;
                DuringProgress = true;
                FrameContent = _ConferenceProgress;
            }
        }

        private void VoteProgressExecute()
        {
            MainData.DCS100data.Sendcmd_Switch(1);

            if (true == ScreenInformation.RefreshScreensInfo())
            {
                SystemModel.GetInstance().ShowMinorWindow();
                DuringSlides = false;
                DuringProgress = true;
                FrameContent = _ConferenceProgress;
            }
        }

    }
}
