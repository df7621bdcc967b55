/*
 * Schedules one timer model on a thread-pool timer and sends its command through a network
 * requester each time the timer fires. Start works out the first delay, the period and how many
 * sends make up the run. It then resets the model's worker event and returns the running timer,
 * and GetTimeout gives the wait limit for that run. Send counts each firing, sends the command and
 * sets the worker event once the count is reached, while ToString reports the next due time for
 * the logs.
 */
#define DEBUG
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using MELVOBEX.Model.Val;
using TimeSpan = System.TimeSpan;

namespace MELVOBEX
{
    class TimerTask
    {
        NetworkRequester m_requester;
        MELVOBEX.Model.Val.Timer m_model;
        /// <summary>
        /// Number of sends that ends the run: 1 without repeat, whole repeats per duration with
        /// one, -1 for a repeat with no duration.
        /// </summary>
        int repeatCount;
        int currentCount;
        DateTime firstTime;
        ControlLogHandler ControlLog;
        /// <summary>
        /// Milliseconds to wait for the run, or -1 for no limit.
        /// </summary>
        int Timeout;
        public TimerTask(NetworkRequester requester, MELVOBEX.Model.Val.Timer model, ControlLogHandler controlLog)
        {
            m_requester = requester;
            m_model = model;
            repeatCount = 0;
            currentCount = 0;
            this.ControlLog = controlLog;
        }
        public System.Threading.Timer Start()
        {
            int firstTimerInterval;
            TimeSpan interval = new TimeSpan();
            if (m_model.TimeRelative)
            {
                interval = m_model.WaitTime;
            }
            else
            {
                DateTime now = DateTime.Now;
                interval = m_model.InvokeTime - now;
                // A time already past moves forward one day at a time until it is ahead, e.g.
                // 08:00 asked at 09:30 becomes 08:00 the next day, 22.5 hours away; the model's
                // InvokeTime is changed in place.
                while (interval.TotalMilliseconds < 0)
                {
                    m_model.InvokeTime = m_model.InvokeTime.AddDays(+1);
                    now = DateTime.Now;
                    interval = m_model.InvokeTime - now;
                }
            }
            firstTimerInterval = (int)interval.TotalMilliseconds;
            // Without a usable repeat, the period stays equal to the first delay and the count
            // stays 1, so the first send already sets the worker event.
            int repeatInterval = firstTimerInterval;
            repeatCount = 1;
            if (m_model.EnableRepeat && 0 < m_model.Repeat.TotalMilliseconds)
            {
                repeatInterval = (int?)m_model.Repeat.TotalMilliseconds ?? 0;
                if (m_model.EnableDuration && 0 < m_model.Duration.TotalMilliseconds)
                {
                    if (0 < repeatInterval)
                    {
                        // The count is whole repeats in the duration, e.g. 2 hours at a 30-minute
                        // repeat gives 4; a duration shorter than the repeat still sends once.
                        repeatCount = Math.Max(1, (int)(m_model.Duration.TotalMilliseconds / repeatInterval));
                    }
                }
                else
                {
                    repeatCount = -1; //Keeping
                }
            }
            // A fresh unsignalled event goes to the timer as its state; Send sets it once the
            // counted sends are done.
            m_model.m_workerState = new AutoResetEvent(false);
            TimerCallback timerDelegate = new TimerCallback(Send);
            // Uses the clock again, so this can differ slightly from the delay given to the timer.
            firstTime = DateTime.Now.Add(interval);
            ControlLog(2, ToString());
            // Waiting limit: first delay plus all repeats plus 600000 ms, e.g. 60000 + 3 × 300000
            // + 600000 = 1560000 ms; a limit past int milliseconds waits without one.
            long limit = firstTimerInterval + (long)repeatCount * repeatInterval + 600000; //10min
            Timeout = (repeatCount < 0 || int.MaxValue < limit) ? -1 : (int)limit;
            return (new System.Threading.Timer(timerDelegate, m_model.m_workerState, firstTimerInterval, repeatInterval));
        }
        public int GetTimeout()
        {
            return (Timeout);
        }

        public void Send(Object stateInfo)
        {
            NetworkRequester requester = m_requester;
            bool tmprequester = false;
            if (requester == null)
            {
                // With no shared requester, a temporary one to localhost is made for this send and
                // closed in finally.
                requester = new NetworkRequester("localhost");
                tmprequester = true;
            }
            // Callbacks may overlap when a send outlasts the period, so the count is taken
            // atomically and a shared requester sends one line at a time.
            int count = Interlocked.Increment(ref currentCount);
            ControlLog.Invoke(2, string.Format("Timer[{0}] Invoke sending[{1}]:{2}", m_model.Name, count, m_model.Command));
            try
            {
                lock (requester) requester.Send(m_model.Command);
            }
            catch (Exception ex)
            {
                // A failed send is logged and still counts toward the run, so errors do not
                // lengthen it.
                ControlLog.Invoke(1, string.Format("Timer[{0}] {1}", m_model.Name, ex.Message));
            }
            finally
            {
                if (tmprequester) requester.CloseConnection();
            }
            // Only a positive repeatCount ends the run; -1 never sets the event.
            if (0 < repeatCount && repeatCount <= count)
            {
                (stateInfo as AutoResetEvent)?.Set();
            }
            else
            {
                ControlLog(2, ToString());
            }
        }

        public override string ToString()
        {
            if (currentCount == 0)
            {
                return string.Format("Timer[{0}] Ready to Send:{1} at {2}(after {3})", m_model.Name, m_model.Command, firstTime.ToString(), (firstTime - DateTime.Now).ToString());
            }
            else
            {
                DateTime time = firstTime;
                int n = 0;
                if(0 < currentCount)
                {
                    // Adds one Repeat per send made, so with firstTime 10:00, a 30-minute repeat
                    // and 2 sends, the next time is 11:00.
                    do
                    {
                        TimeSpan interval = m_model.Repeat;
                        time += interval;
                        n++;
                    } while (n < currentCount);
                }
                // A negative count has no end, so only the sends made are shown; otherwise it
                // shows sends out of the total.
                if(repeatCount < 0)
                {
                    return string.Format("Timer[{0}] Repeating. Sent {1} time(s) Next at {2}(after {3})", m_model.Name, currentCount, time.ToString(), (time - DateTime.Now).ToString());
                }
                else
                {
                    return string.Format("Timer[{0}] Repeating. Sent {1}/{2} Next at {3}(after {4})", m_model.Name, currentCount, repeatCount, time.ToString(), (time - DateTime.Now).ToString());
                }
            }
        }
    }
}
