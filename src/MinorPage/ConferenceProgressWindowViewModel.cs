/*
 * View model for the conference progress display, covering two phases: sign-in and voting. The
 * constructor registers handlers with MyMessager, and each message moves the phase along. Preview
 * handlers reset the counts and show the full duration. Start handlers also start two timers: the
 * one-shot _Timer, which fires once when the phase runs out, and the repeating one-second
 * _countDownTimer, which ticks RestOfTimeString down. End handlers copy the final totals from
 * ConferenceData, and the sign-in end also writes records to the database. Both call EndTiming to
 * stop the timers. Voting length comes from the static MinuteCount and sign-in length from
 * ConferenceData.SignInTime.
 */
using System;
using System.Text;
using System.Timers;
using System.Windows.Input;
using System.Windows.Media;

using LocalizationLib;

using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Defaults;

using DCS_100.BasicClass;
using DCS_100.Model;
using static DCS_100.Model.ViewModelCommunication;
using DCS_100.MyDatas;



namespace DCS_100.MinorPage
{
  /// <summary>
  /// Each property setter raises change notification through NotificationObject, so the bound
  /// window updates whenever a handler assigns a value.
  /// </summary>
  public class ConferenceProgressWindowViewModel : NotificationObject
  {


    #region Definitions

    /// <summary>
    /// Main status line. Handlers set it from localized strings for voting and from ConferenceData
    /// slogans for sign-in.
    /// </summary>
    private string _SloganString;

    /// <summary>
    /// Second line, set only when a phase ends, to the localized result heading.
    /// </summary>
    private string _SloganString2;

    private int _AgreeCount;

    private int _DisagreeCount;

    private int _AbandonCount;

    private int _AttendanceCount;

    private int _AbsenceCount;

    private int _MemberSumCount;

    private int _VotersCount;

    /// <summary>
    /// DuringVoting and DuringSigningIn select the phase. Timer_Elapsed uses them to decide which
    /// device command to send, and ChangeSlogan skips its work while sign-in is active.
    /// </summary>
    private bool _DuringVoting;

    private bool _DuringSigningIn;

    private string _RestOfTimeString;

    /// <summary>
    /// Set to true by the end handlers, by EndTiming, and by the countdown once it reaches zero.
    /// Preview and start handlers clear it.
    /// </summary>
    private bool _End;

    private bool _HasSave;

    private bool _VoteStart;

    private bool _SignInStart;

    private bool _IsShowVotePie;

    private SeriesCollection _VoteSeries;

    /// <summary>
    /// Seconds left in the current phase. It is set alongside _Timer.Interval and lowered by one on
    /// each countdown tick.
    /// </summary>
    private int _RemainingSeconds;

    public string SloganString
    {
      get { return _SloganString; }
      set 
      {
        _SloganString = value;
        OnPropertyChanged(() => this.SloganString);
      }
    }

    public string SloganString2
    {
      get { return _SloganString2; }
      set
      {
        _SloganString2 = value;
        OnPropertyChanged(() => this.SloganString2);
      }
    }

    public int AgreeCount
    {
      get { return _AgreeCount; }
      set
      {
        _AgreeCount = value;
        OnPropertyChanged(() => this.AgreeCount);
      }
    }

    public int DisagreeCount
    {
      get { return _DisagreeCount; }
      set
      {
        _DisagreeCount = value;
        OnPropertyChanged(() => this.DisagreeCount);
      }
    }

    public int AbandonCount
    {
      get { return _AbandonCount; }
      set
      {
        _AbandonCount = value;
        OnPropertyChanged(() => this.AbandonCount);
      }
    }

    public int AttendanceCount
    {
      get { return _AttendanceCount; }
      set
      {
        _AttendanceCount = value;
        OnPropertyChanged(() => this.AttendanceCount);
      }
    }

    public int AbsenceCount
    {
      get { return _AbsenceCount; }
      set
      {
        _AbsenceCount = value;
        OnPropertyChanged(() => this.AbsenceCount);
      }
    }

    public int MemberSumCount
    {
      get { return _MemberSumCount; }
      set
      {
        _MemberSumCount = value;
        OnPropertyChanged(() => this.MemberSumCount);
      }
    }

    public int VotersCount
    {
      get { return _VotersCount; }
      set
      {
        _VotersCount = value;
        OnPropertyChanged(() => this.VotersCount);
      }
    }

    public bool DuringVoting
    {
      get { return _DuringVoting; }
      set
      {
        _DuringVoting = value;
        OnPropertyChanged(() => this.DuringVoting);
      }
    }

    public bool DuringSigningIn
    {
      get { return _DuringSigningIn; }
      set
      {
        _DuringSigningIn = value;
        OnPropertyChanged(() => this.DuringSigningIn);
      }
    }

    public string RestOfTimeString
    {
      get { return _RestOfTimeString; }
      set
      {
        _RestOfTimeString = value;
        OnPropertyChanged(() => this.RestOfTimeString);
      }
    }

    public bool End
    {
      get { return _End; }
      set
      {
        _End = value;
        OnPropertyChanged(() => this.End);
      }
    }

    public bool HasSave
    {
      get { return _HasSave; }
      set
      {
        _HasSave = value;
        OnPropertyChanged(() => this.HasSave);
      }
    }
    public bool VoteStart
    {
      get { return _VoteStart; }
      set
      {
        _VoteStart = value;
        OnPropertyChanged(() => this.VoteStart);
      }
    }

    public bool SignInStart
    {
      get { return _SignInStart; }
      set
      {
        _SignInStart = value;
        OnPropertyChanged(() => this.SignInStart);
      }
    }

    public bool IsShowVotePie
    {
      get { return _IsShowVotePie; }
      set
      {
        _IsShowVotePie = value;
        OnPropertyChanged(() => this.IsShowVotePie);
      }
    }

    public SeriesCollection VoteSeries
    {
      get { return _VoteSeries; }
      set 
      {
        _VoteSeries = value;
        OnPropertyChanged(() => this.VoteSeries);
      }
    }

    /// <summary>
    /// Color is a struct, so VoteColors holds the value that was added in the constructor. Setting
    /// AgreeColor afterwards does not change the collection (the same applies to the other two
    /// colors).
    /// </summary>
    public System.Windows.Media.Color AgreeColor
    {
      get { return _agreeColor; }
      set 
      {
        _agreeColor = value;
        OnPropertyChanged(() => this.AgreeColor);
      }
    }

    public System.Windows.Media.Color DisagreeColor
    {
      get { return _disagreeColor; }
      set
      {
        _disagreeColor = value;
        OnPropertyChanged(() => this.DisagreeColor);
      }
    }

    public System.Windows.Media.Color AbandonColor
    {
      get { return _abandonColor; }
      set
      {
        _abandonColor = value;
        OnPropertyChanged(() => this.AbandonColor);
      }
    }

    public ColorsCollection VoteColors
    {
      get { return _VoteColors; }
      set
      {
        _VoteColors = value;
        OnPropertyChanged(() => this.VoteColors);
      }
    }

    /// <summary>
    /// Filled in agree, disagree, abandon order. This matches the order in which the pie series are
    /// built, so each slice gets its color by position.
    /// </summary>
    private ColorsCollection _VoteColors = new ColorsCollection();

    /// <summary>
    /// One-shot phase timer. Its Interval is set in milliseconds by each preview or start handler.
    /// </summary>
    private Timer _Timer = new Timer();

    /// <summary>
    /// Constructed with a 1000 ms interval, so each tick stands for one second.
    /// </summary>
    private Timer _countDownTimer = new Timer(1000);

    /// <summary>
    /// DateTime ticks per second (one tick is 100 ns). For example, 120 s × 10,000,000 gives a
    /// DateTime of 00:02:00, which "mm:ss" formats as "02:00". The format shows only minutes within
    /// the hour and seconds.
    /// </summary>
    private long _DateTimeRate = 10000000;

    /// <summary>
    /// Milliseconds per second, used to turn minutes into a timer interval. For example, 2 minutes
    /// × 60 × 1000 gives 120,000 ms.
    /// </summary>
    private int _TimerRate = 1000;

    private System.Windows.Media.Color _agreeColor = Colors.LimeGreen;

    private System.Windows.Media.Color _disagreeColor = Colors.OrangeRed;

    private System.Windows.Media.Color _abandonColor = Colors.SkyBlue;

    #endregion

    #region Constructor
    public ConferenceProgressWindowViewModel()
    {
      VoteColors.Add(AgreeColor);
      VoteColors.Add(DisagreeColor);
      VoteColors.Add(AbandonColor);

      _Timer.Elapsed += Timer_Elapsed;
      // With AutoReset false, Elapsed fires once per Start, which matches one end event per phase.
      _Timer.AutoReset = false;
      // Neither timer runs until StartTiming is called, so preview handlers can set intervals
      // without starting the countdown.
      _Timer.Stop();

      // Repeats every 1000 ms to count _RemainingSeconds down.
      _countDownTimer.Elapsed += CountDownTimer_Elapsed;
      _countDownTimer.AutoReset = true;
      _countDownTimer.Stop();

      // Message keys are matched as given. The string keys "Lanuage", "HiddenPie" and "NOVOTER"
      // must be spelled exactly as the notifying code spells them.
      MyMessager.Register(ViewModelCommunication.VotePreview, VotePreviewExecute);
      MyMessager.Register(ViewModelCommunication.SignInPreview, SignInPreviewExecute);
      MyMessager.Register(ViewModelCommunication.StartVote, StartVoteExecute);
      MyMessager.Register(ViewModelCommunication.StartSignIn, StartSignInExecute);
      MyMessager.Register(ViewModelCommunication.UpdateSignIn, UpdateSignInExecute);
      MyMessager.Register(ViewModelCommunication.UpdateVote, UpdateVoteExecute);
      MyMessager.Register(ViewModelCommunication.EndSignIn, EndSignInExecute);
      MyMessager.Register(ViewModelCommunication.VoteEndDataReceive, EndVoteExecute);
      MyMessager.Register("Lanuage", ChangeSlogan);
      MyMessager.Register("HiddenPie", HidePieExecute);
      MyMessager.Register("NOVOTER", NoVoterExecute);
    }

    #endregion





    //將畫面隱藏的部分
    private void HidePieExecute()
    {

      // Hides the result chart without touching the counts or the timers.
      IsShowVotePie = false;
    }

    #region VotePreview Execution Function

    /// <summary>
    /// Execution function of the message: ViewModelCommunication.VotePreview  是啟動投票時會被呼叫的函數 會進入投票預備
    /// while entering voting status(setting status)
    /// </summary>

    private void VotePreviewExecute()
    {
        // Resets the display before the vote begins but does not start the timers. VotersCount
        // shows every member here, while StartVoteExecute later replaces it with VoteSumCount.
        SloganString = LocalizationManager.GetString("vote_prepare_S");
        DuringSigningIn = false;
        DuringVoting = true;

        VoteStart = false;
        End = false;

        VotersCount = ConferenceData.ConferenceAllMemberCount;
        AgreeCount = 0;
        DisagreeCount = 0;
        AbandonCount = 0;

        // With the default MinuteCount of 1, Interval is 60,000 ms, _RemainingSeconds is 60, and
        // the clock reads "01:00".
        _Timer.Interval = _MinuteCount * 60 * _TimerRate;
        _RemainingSeconds = _MinuteCount * 60;

        RestOfTimeString = new DateTime(_RemainingSeconds * _DateTimeRate).ToString("mm:ss");
        IsShowVotePie = false;
    }

    #endregion

    //無人投票
    private void NoVoterExecute()
    {
        // Sets every count and flag to zero or false, then calls EndTiming. EndTiming stops both
        // timers and sets End back to true, so the final state is ended.
        SloganString = LocalizationManager.GetString("vote_NV");
        DuringSigningIn = false;
        DuringVoting = false;
        VoteStart = false;
        End = false;
        VotersCount = 0;
        AgreeCount = 0;
        DisagreeCount = 0;
        AbandonCount = 0;
        IsShowVotePie = false; 

        EndTiming();
    }
    #region SignInPreview Execution Function

    /// <summary>
    /// Execution function of the message: ViewModelCommunication.SignInPreview
    /// while entering signing in status(setting status)
    /// </summary>

    private void SignInPreviewExecute()
    {
      // Prepares sign-in with the configured slogan and duration but leaves the timers stopped.
      // For example, a SignInTime of 5 shows "05:00".
      SloganString = ConferenceData.SignInPreparationSlogan;

      DuringSigningIn = true;
      DuringVoting = false;
      SignInStart = false;
      End = false;

      MemberSumCount = ConferenceData.ConferenceAllMemberCount;
      AttendanceCount = 0;
      AbsenceCount = 0;

      _Timer.Interval = ConferenceData.SignInTime * 60 * _TimerRate;
      _RemainingSeconds = ConferenceData.SignInTime * 60;

      RestOfTimeString = new DateTime(_RemainingSeconds * _DateTimeRate).ToString("mm:ss");
    }

    #endregion

    #region EndVote Execution Function

    /// <summary>
    /// Execution function of the message: while voting finished
    /// 投票結束時呼叫的function 
    /// </summary>
    private void EndVoteExecute()
    {
        // Runs synchronously on the UI dispatcher because it builds PieSeries, which are WPF
        // objects, and changes bound properties. The handler can be reached from a non-UI thread
        // such as the timer's.
        System.Windows.Application.Current.Dispatcher.Invoke(delegate
        {
            this.End = true;
            this.VoteStart = false;

            this.AgreeCount = ConferenceData.AgreeCount;
            this.DisagreeCount = ConferenceData.DisagreeCount;
            this.AbandonCount = ConferenceData.AbandonCount;
            // The result total comes from VoteSumCount rather than the member count used at
            // preview time.
            this.VotersCount = ConferenceData.VoteSumCount;

            this.SloganString = LocalizationManager.GetString("vote_stop_S");
            this.SloganString2 = LocalizationManager.GetString("Str_ResultOfVote");

            IsShowVotePie = true;
            // The series are built in the same order as VoteColors, so agree, disagree and abandon
            // get their matching colors.
            VoteSeries = new SeriesCollection()
            {
                new PieSeries
                {
                    Title = LocalizationManager.GetString("Str_Agree"),
                    Values = new ChartValues<ObservableValue> { new ObservableValue(this.AgreeCount) },
                    DataLabels = true
                },
                new PieSeries
                {
                    Title = LocalizationManager.GetString("Str_Disagree"),
                    Values = new ChartValues<ObservableValue> { new ObservableValue(this.DisagreeCount) },
                    DataLabels = true
                },
                 new PieSeries
                 {
                     Title = LocalizationManager.GetString("Str_Abandon"),
                     Values = new ChartValues<ObservableValue> { new ObservableValue(this.AbandonCount) },
                     DataLabels = true
                 }
            };
        });

        // Called after Invoke returns, so the timers stop only once the results are on screen.
        EndTiming();
    }

    #endregion

    #region EndSignIn Execution Function

    /// <summary>
    /// Execution function of the message: ViewModelCommunication.EndSignIn
    /// while signing in finished
    /// </summary>
    private void EndSignInExecute()
    {
        // The device is told to stop only while sign-in is still running. If the countdown already
        // reached zero, End is true and this branch is skipped; in that case Timer_Elapsed sends
        // the stop command itself.
        if(End==false)
        {   //如果簽到還未結束, 此時必須再次送出簽到指令才能讓DCS-100停止簽到
            if ((SignInStart && DuringSigningIn))
            {
                MainData.DCS100data.SendCMD_SignIn(false);
                DeviceData.SilentAbsentMember();

            }
        }
        
      System.Windows.Application.Current.Dispatcher.Invoke(
        delegate
        {
          End = true;
          SignInStart = true;

          SloganString = ConferenceData.SignInStopSlogan;

          AttendanceCount = ConferenceData.ConferenceAttendanceCount;
          MemberSumCount = ConferenceData.ConferenceAllMemberCount;
          // Absence is derived rather than counted. For example, 10 members with 7 signed in gives
          // 3 absent.
          AbsenceCount = MemberSumCount - AttendanceCount;
          SloganString2 = LocalizationManager.GetString("Str_ResultOfSignIn");
        });

      // Quorum needs strictly more than half, using integer division. With 10 members, 10/2 = 5,
      // so 6 are needed. With 9 members, 9/2 = 4, so 5 are needed.
      int quorumReached = 0;
      if(AttendanceCount > (MemberSumCount / 2))
      {
        quorumReached = 1;
      }
      // Database writes happen only when a conference name is set. The two updates find the
      // Conferences row by Name. The insert goes into a table named after the conference plus the
      // attendance suffix and records the quorum flag, duration, counts and the three sign-in
      // slogans.
      if(string.IsNullOrWhiteSpace(ConferenceData.PresentConferenceName)==false)
      {
        DatabaseData.SystemDatabase.UpdateRecord(SQL.Table_Conferences, "Name", 
        ConferenceData.PresentConferenceName, "TotalMember", ConferenceData.ConferenceAllMemberCount);

        DatabaseData.SystemDatabase.UpdateRecord(SQL.Table_Conferences, "Name",
        ConferenceData.PresentConferenceName, "Attendances", ConferenceData.ConferenceAttendanceCount);

        DatabaseData.SystemDatabase.InsertNewAttendance(ConferenceData.PresentConferenceName + SQL.Table_ConferenceAttendanceSuffix,
            quorumReached, 0, ConferenceData.SignInTime, ConferenceData.ConferenceAllMemberCount, ConferenceData.ConferenceAttendanceCount,
           ConferenceData.SignInPreparationSlogan, ConferenceData.SignInStartSlogan, ConferenceData.SignInStopSlogan);
      }
      // Stops both timers whether the sign-in ended by message or by timeout.
      EndTiming();
    }

    #endregion

    #region UpdateVote Execution Function

    /// <summary>
    /// Execution function of the message: while voting's status change
    /// </summary>
    private void UpdateVoteExecute()
    {
    }

    #endregion

    #region UpdateSignIn Execution Function

    /// <summary>
    /// Execution function of the message: ViewModelCommunication.UpdateSignIn
    /// while signing in process updating
    /// </summary>
    private void UpdateSignInExecute()
    {
      // Refreshes the live tallies on the UI thread each time the device reports a sign-in.
      // Absence is recomputed as total minus attendance.
      System.Windows.Application.Current.Dispatcher.Invoke(
        delegate
        {
          AttendanceCount = ConferenceData.ConferenceAttendanceCount;
          MemberSumCount = ConferenceData.ConferenceAllMemberCount;
          AbsenceCount = MemberSumCount - AttendanceCount;
        });
    }

    #endregion

    #region StartSignIn Execution Function

    /// <summary>
    /// Execution function of the message: ViewModelCommunication.StartSignIn
    /// while entering official signing in status
    /// </summary>
    private void StartSignInExecute()
    {
      // Clearing the list of signed-in members means a new session counts from zero rather than
      // carrying over earlier sign-ins.
      DeviceData.SignInMembers.Clear();

      MemberSumCount = ConferenceData.ConferenceAllMemberCount;
      AttendanceCount = 0;
      AbsenceCount = 0;

      DuringSigningIn = true;
      DuringVoting = false;
      SignInStart = true;
      End = false;

      SloganString = ConferenceData.SignInStartSlogan;

      // Interval and _RemainingSeconds are set before StartTiming so both timers run from the same
      // length.
      _Timer.Interval = ConferenceData.SignInTime * 60 * _TimerRate;
      _RemainingSeconds = ConferenceData.SignInTime *60;

      RestOfTimeString = new DateTime(_RemainingSeconds * _DateTimeRate).ToString("mm:ss");

        StartTiming();
    }

    #endregion

    #region StartVote Execution Function

    /// <summary>
    /// Execution function of the message: ViewModelCommunication.StartVote
    /// 開始投票時呼叫的function
    /// while entering official voting status
    /// </summary>
    private void StartVoteExecute()
    {

        // Uses VoteSumCount as the number of voters, unlike VotePreviewExecute, which uses the
        // full member count.
        VotersCount = ConferenceData.VoteSumCount;
      AgreeCount = 0;
      DisagreeCount = 0;
      AbandonCount = 0;

      DuringVoting = true;
      DuringSigningIn = false;
      VoteStart = true;
      End = false;

      SloganString = LocalizationManager.GetString("vote_start_S");

      // The length is read from the static MinuteCount when the vote starts. Changing the
      // selection afterwards does not affect the running vote.
      _Timer.Interval = _MinuteCount * 60 * _TimerRate;
      _RemainingSeconds = _MinuteCount * 60;

      RestOfTimeString = new DateTime(_RemainingSeconds * _DateTimeRate).ToString("mm:ss");

      StartTiming();
      IsShowVotePie = false;
    }

    #endregion

    #region CountDown Timer Execute Function

    /// <summary>
    /// Elapsed handler of _countDownTimer
    /// </summary>
    /// 

    private void CountDownTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Runs on each one-second tick. For example, 120 seconds reaches "00:00" after 120 ticks,
      // and the 121st tick sets End. The timer keeps ticking after that until EndTiming stops it.
      if(_RemainingSeconds > 0)
      {
            _RemainingSeconds--;
            RestOfTimeString = new DateTime(_RemainingSeconds * _DateTimeRate).ToString("mm:ss");
      }
      else
      {
            End = true;
      }
    }

    #endregion

    #region Timer Execute Function

    /// <summary>
    /// Elapsed handler of _Timer (the one-shot phase timer)
    /// </summary>
    /// 
    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
        // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the end
        // handlers it triggers marshal their UI work through the dispatcher.
        if (DuringSigningIn == true)
        {
           MyMessager.Notify(ViewModelCommunication.EndSignIn);
           MainData.DCS100data.SendCMD_SignIn(false);
           DeviceData.SilentAbsentMember();
        }
        // For voting, the only action here is the device command. Results appear when
        // VoteEndDataReceive runs EndVoteExecute.
        if(DuringVoting==true)
        {
            MainData.DCS100data.Sendcmd_VoteControl(true);
        }
      

        _Timer.Stop();
    }

    #endregion

    #region TimeClock Start Function

    /// <summary>
    /// Callers set _Timer.Interval and _RemainingSeconds before calling this, so the end event and
    /// the clock run from the same duration.
    /// </summary>
    public void StartTiming()
    {
      _Timer.Start();
      _countDownTimer.Start();
    }

    #endregion
    #region TimeClock End Function

    /// <summary>
    /// InvalidateRequerySuggested makes WPF re-check CanExecute on its commands, so controls that
    /// depend on the phase state refresh. Each timer is stopped only if it is running, so calling
    /// this twice is harmless.
    /// </summary>
    public void EndTiming()
    {
        CommandManager.InvalidateRequerySuggested();
        End = true;
        if (_Timer.Enabled == true)
        {
            _Timer.Stop();
        }
        if (_countDownTimer.Enabled == true)
        {
            _countDownTimer.Stop();
        }

    }
    #endregion

    /// <summary>
    /// Handler for the "Lanuage" message: reloads the vote slogans in the current language,
    /// choosing by ConferenceData.DuringVoting rather than this view model's flag. After the end,
    /// the pie is rebuilt so the slice titles change language too. A sign-in keeps its own slogans.
    /// </summary>
    public void ChangeSlogan()
    {
        if (DuringSigningIn)
            return;
        // The branches are checked in order. Before a vote, when neither voting nor ended, the
        // prepare text is shown. While ConferenceData reports voting, the start text wins even if
        // End is set. Only after that does End select the result text and rebuild the pie.
        if (ConferenceData.DuringVoting == false && End == false)
        {
            SloganString = LocalizationManager.GetString("vote_prepare_S");
        }
        else if (ConferenceData.DuringVoting == true)
        {
            SloganString = LocalizationManager.GetString("vote_start_S");
        }
        else if (End == true)
        {
            SloganString = LocalizationManager.GetString("vote_stop_S");
            SloganString2 = LocalizationManager.GetString("Str_ResultOfVote");
            VoteSeries = new SeriesCollection()
            {
                new PieSeries
                {
                    Title = LocalizationManager.GetString("Str_Agree"),
                    Values = new ChartValues<ObservableValue> { new ObservableValue(this.AgreeCount) },
                    DataLabels = true
                },
                new PieSeries
                {
                    Title = LocalizationManager.GetString("Str_Disagree"),
                    Values = new ChartValues<ObservableValue> { new ObservableValue(this.DisagreeCount) },
                    DataLabels = true
                },
                 new PieSeries
                 {
                     Title = LocalizationManager.GetString("Str_Abandon"),
                     Values = new ChartValues<ObservableValue> { new ObservableValue(this.AbandonCount) },
                     DataLabels = true
                 }
            };
 

        }
    }
    /// <summary>
    /// Static with a default of 1 minute. It is shared by all instances and set from the voting
    /// page's timeselect list.
    /// </summary>
    private static int _MinuteCount = 1;
    public static int MinuteCount
    {
        get
        {
            return _MinuteCount;
        }
        set
        {
            _MinuteCount = value;
        }
    }
  }
}
