/*
 * Times a labelled operation: the constructor records a start time through TimeHelper, and each
 * Log call writes the milliseconds since that same start as a warning.
 */
using UnityEngine;
using System;

namespace CommonWorkFlow
{
	public struct TimerCounter
	{
        string logTag;
        DateTime orginTime;
        float threshold;
        
        public TimerCounter(string logTag, float threshold = 0)
        {
            this.logTag = logTag;
            orginTime = TimeHelper.GetCurrentTime();
            this.threshold = threshold;
        }
        public void Log()
        {
            DateTime curTime = TimeHelper.GetCurrentTime();
            TimeSpan timeSpan = curTime - orginTime;
            double ms = timeSpan.TotalMilliseconds;            
            Debug.LogWarningFormat("Invoke:{0} 耗时:{1}毫秒", logTag, ms);
        }
	}
}
