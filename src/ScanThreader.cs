/*
 * Runs the DoSomethingEvent handlers on one background thread and lets callers start, pause,
 * resume and stop it. Start, Continue, Pause and Stop take the same lock, so their flag and thread
 * changes don't interleave. The worker runs the handlers once per Start: if a pause is pending
 * when it begins, it blocks on the reset event until Continue or Stop sets it, then raises the
 * event and ends.
 */
using System;
using System.Threading;

namespace DCS_100
{
    public class ScanThreader
    {
        #region 資料宣告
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
            // A handler's exception is written to the log and not rethrown, so Run still reaches
            // its end.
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
                // A second Start while a worker exists only clears ErrorCounter and starts
                // nothing.
                if (_worker == null)
                {
                    _threadSwitch = true;
                    // A Continue or Stop that found no worker waiting left the event set.
                    _resetEvent.Reset();
                    _worker = new Thread(Run);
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
                // Pause only has an effect if it is set before this check; a handler that is
                // already running is not interrupted.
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
                    // Set releases a worker blocked in WaitOne before the thread is aborted.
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
                    // Cleared even when Abort failed, so the next Start creates a new thread.
                    _worker = null;
                }
            }
        }
        #endregion
    }
}
