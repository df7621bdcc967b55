/*
 * Schedules one timer model onto a System.Threading.Timer and sends its command each time that
 * timer fires. Start works out the first delay from a relative wait or from the next occurrence of
 * an absolute clock time. It also picks the period and how many sends to make, and hands the
 * model's AutoResetEvent to the timer as state. Send counts firings and sets that event once the
 * planned count is reached. GetTimeout gives a bound for waiting on it, and ToString builds the
 * status line both methods log.
 */
using MELVOBEX.Model.Val;
using System;
using System.Threading;

namespace MELVOBEX
{
    internal class TimerTask
    {

        NetworkRequester m_requester;
        MELVOBEX.Model.Val.Timer m_model;
        /// <summary>
        /// repeatCount is -1 for endless repetition; otherwise it is the number of sends after
        /// which the event is set.
        /// </summary>
        private int repeatCount;
        private int currentCount;
        private DateTime firstTime;
        private ControlLogHandler ControlLog;
        /// <summary>
        /// Wait bound in milliseconds for the model's event; -1 means no deadline.
        /// </summary>
        int Timeout;

        public TimerTask(NetworkRequester requester, MELVOBEX.Model.Val.Timer model, ControlLogHandler controlLog)
        {
            m_requester = requester;
            m_model = model;
            repeatCount = 0;
            currentCount = 0;
            ControlLog = controlLog;
        }

        public System.Threading.Timer Start()
        {
            TimeSpan dueTime;
            int period;
            if(m_model.TimeRelative)
            {
                //相対時間
                dueTime = m_model.WaitTime;
            }
            else
            {
                //絶対時間
                var now = DateTime.Now;
                TimeSpan timeSpan = m_model.InvokeTime - now;
                // An absolute time already past is pushed forward a day at a time until it lies
                // ahead, and the model itself is updated. For example, 08:00 requested at 09:30
                // becomes 08:00 tomorrow, 22.5 hours away.
                while (timeSpan.TotalMilliseconds < 0)
                {
                    m_model.InvokeTime = m_model.InvokeTime.AddDays(1);
                    var fefTime = DateTime.Now;
                    timeSpan = m_model.InvokeTime - fefTime;
                }
                dueTime = timeSpan;
            }

            // The delay is truncated to whole milliseconds. Without repetition the period equals
            // the delay, so the timer keeps firing at that gap, while repeatCount 1 sets the event
            // on the first send.
            int dueMSTime = (int)dueTime.TotalMilliseconds;
            period = dueMSTime;
            repeatCount = 1;
            if(m_model.EnableRepeat && 0 < m_model.Repeat.TotalMilliseconds)
            {
                //繰り返し
                period = (int)m_model.Repeat.TotalMilliseconds;
                // For example, a 10-minute duration with a 3-minute repeat gives 600 000 / 180 000
                // = 3.33, truncated to 3 sends.
                if(m_model.EnableDuration && 0 < m_model.Duration.TotalMilliseconds)
                {
                    if(0 < period)
                    {
                        //繰り返し回数指定 (a duration shorter than the repeat still sends once)
                        repeatCount = Math.Max(1, (int)(m_model.Duration.TotalMilliseconds / period));
                    }
                }
                else
                {
                    //永久繰り返す
                    repeatCount = -1;
                }
            }
            // A fresh event is made on each Start and stored on the model, and the same handle is
            // passed as timer state so Send signals it.
            m_model.m_workerState = new AutoResetEvent(false);
            var cb = new TimerCallback(Send);
            var now2 = DateTime.Now;
            var time = now2.Add(dueTime);
            firstTime = time;
            ControlLog(2, ToString());
            // The timer starts counting down as soon as it is constructed, after firstTime is set
            // and the ready status is logged.
            var timer = new System.Threading.Timer(cb, m_model.m_workerState, dueMSTime, period);

            if(repeatCount < 0)
            {
                Timeout = -1;
            }
            else
            {
                // Deadline for waiting on the handle: first delay plus all repeats plus a
                // 10-minute margin, e.g. 5 s + 3 × 60 s + 600 s = 785 000 ms; one past int
                // milliseconds waits without a deadline.
                long deadline = dueMSTime + (long)repeatCount * period + 10 * 60 * 1000; // 最後の設定待機時間10分
                Timeout = (int.MaxValue < deadline) ? -1 : (int)deadline;
            }
            return timer;
        }

        public int GetTimeout()
        {
            return Timeout;
        }



        /// <summary>
        /// Without a shared requester, each firing opens its own connection to the local machine
        /// and closes it in finally, even when sending throws.
        /// </summary>
        public void Send(Object stateInfo)
        {
            NetworkRequester requester;
            if(m_requester == null)
            {
                //独立したタスク
                requester = new NetworkRequester("localhost");
            }
            else
            {
                requester = m_requester;
            }
            // Callbacks may overlap when a send outlasts the period, so the count is taken
            // atomically and a shared requester sends one line at a time.
            int count = Interlocked.Increment(ref currentCount);
            ControlLog(2, string.Format("Timer[{0}] Invoke sending[{1}]:{2}", m_model.Name, count, m_model.Command));
            try
            {
                lock(requester) requester.Send(m_model.Command);
            }
            catch(Exception ex)
            {
                ControlLog(1, string.Format("Timer[{0}] {1}", m_model.Name, ex.Message));
            }
            finally
            {
                if(m_requester == null)
                {
                    requester.CloseConnection();
                }
            }
            // The event is set once the count reaches repeatCount. Endless timers never set it and
            // instead log a fresh status on every firing, as finite ones do before their last
            // send.
            if(0 < repeatCount && repeatCount <= count)
            {
                var autoEvent = stateInfo as AutoResetEvent;
                if(autoEvent != null)
                {
                    autoEvent.Set();
                }
            }
            else
            {
                ControlLog(2, ToString());
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// The next firing is estimated as the first time plus one Repeat per send done; first at
        /// 10:00 with a 5-minute repeat gives 10:10 after 2 sends.
        /// </summary>
        public override string ToString()
        {
            if(currentCount == 0)
            {
                string result = string.Format("Timer[{0}] Ready to Send:{1} at {2}(after {3})", m_model.Name, m_model.Command, firstTime, firstTime - DateTime.Now);
                GC.KeepAlive(this);
                return result;
            }

            var next = firstTime;
            for(int i=0; i<currentCount; ++i)
            {
                next += m_model.Repeat;
            }
            if(repeatCount < 0)
            {
                string result = string.Format("Timer[{0}] Repeating. Sent {1} time(s) Next at {2}(after {3})", m_model.Name, currentCount, next, next - DateTime.Now);
                GC.KeepAlive(this);
                return result;
            }
            else
            {
                string result = string.Format("Timer[{0}] Repeating. Sent {1}/{2} Next at {3}(after {4})", m_model.Name, currentCount, repeatCount, next, next - DateTime.Now);
                GC.KeepAlive(this);
                return result;
            }
        }
    }
}
