/*
 * Holds one shared instance of the values the main page binds to: the speaker and monitor volumes,
 * the playing file's name, length, position and progress-line end, the recording time text, and a
 * tag for the file name text. Each property setter stores the new value and then calls the base
 * class's OnPropertyChanged with a lambda that names that property. It does this on every write,
 * even when the value is unchanged.
 */
using DCS_100.BasicClass;

namespace DCS_100.ViewModel
{
    /// <summary>
    /// The volumes and the music player's and recorder's state that the main page binds to;
    /// the connection writes them from its own thread.
    /// </summary>
    public class DataBinding : NotificationObject
    {
        /// <summary>
        /// Created once, during type initialization. With the private constructor below,
        /// GetDataBinding gives every caller this same object, so the bindings and the writers
        /// share one state.
        /// </summary>
        private static readonly DataBinding _DataBinding = new DataBinding();

        private DataBinding()
        {
        }

        public static DataBinding GetDataBinding()
        {
            return _DataBinding;
        }

        private int _SpeakerVol;
        public int SpeakerVol
        {
            get { return _SpeakerVol; }
            set
            {
                _SpeakerVol = value;
                // Every setter follows this order: assign first, then notify. A handler that reads
                // the property during the notification therefore sees the new value.
                OnPropertyChanged(() => SpeakerVol);
            }
        }

        private int _MonitorVol;
        public int MonitorVol
        {
            get { return _MonitorVol; }
            set
            {
                _MonitorVol = value;
                OnPropertyChanged(() => MonitorVol);
            }
        }

        private string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                OnPropertyChanged(() => FileName);
            }
        }

        // Seconds, as FileCurrentTime.
        private int _FileTotalTime;
        public int FileTotalTime
        {
            get { return _FileTotalTime; }
            set
            {
                _FileTotalTime = value;
                OnPropertyChanged(() => FileTotalTime);
            }
        }

        private int _FileCurrentTime;
        public int FileCurrentTime
        {
            get { return _FileCurrentTime; }
            set
            {
                _FileCurrentTime = value;
                OnPropertyChanged(() => FileCurrentTime);
            }
        }

        // The end (X2) of the progress line: 2 (empty) to 99.
        private double _MusicProgress = 2;
        /// <summary>
        /// The setter stores the value without a check, so keeping it within 2 to 99 is up to
        /// whoever writes it.
        /// </summary>
        public double MusicProgress
        {
            get { return _MusicProgress; }
            set
            {
                _MusicProgress = value;
                OnPropertyChanged(() => MusicProgress);
            }
        }

        private string _RecordTime;
        public string RecordTime
        {
            get { return _RecordTime; }
            set
            {
                _RecordTime = value;
                OnPropertyChanged(() => RecordTime);
            }
        }

        // A UIStringTag as int: which text FileName was last set to.
        private int _StrTag;
        public int StrTag
        {
            get { return _StrTag; }
            set
            {
                _StrTag = value;
                OnPropertyChanged(() => StrTag);
            }
        }
    }
}
