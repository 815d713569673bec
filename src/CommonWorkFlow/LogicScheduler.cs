/*
 * Runs callbacks after a number of seconds, counted in logic loops (seconds times
 * TimeHelper.GameIndex, at least one loop). A non-empty key replaces the pending entry of the same
 * key; an empty key always adds an entry. OnLogicLoop runs what is due; what a callback schedules
 * waits for a later loop.
 */
using System.Collections.Generic;

namespace CommonWorkFlow
{
    public class LogicScheduler
    {
        class ScheduleItem
        {
            public Callback callback;
            public int dueLoop;
            public string key;
            public bool removed;
        }

        private List<ScheduleItem> mItems = new List<ScheduleItem>();
        private int mCurLoop;

        public void Schedule(Callback callback, float seconds, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                UnSchedule(key);
            }
            ScheduleItem item = new ScheduleItem();
            item.callback = callback;
            item.dueLoop = mCurLoop + System.Math.Max(1, (int)System.Math.Round(seconds * TimeHelper.GameIndex));
            item.key = key;
            mItems.Add(item);
        }

        public void UnSchedule(string key)
        {
            for (int i = mItems.Count - 1; i >= 0; i--)
            {
                if (mItems[i].key == key)
                {
                    mItems[i].removed = true;
                    mItems.RemoveAt(i);
                }
            }
        }

        public void OnLogicLoop(int loopIndex)
        {
            mCurLoop = loopIndex;
            List<ScheduleItem> dueItems = mItems.FindAll(item => item.dueLoop <= loopIndex);
            for (int i = 0; i < dueItems.Count; i++)
            {
                //回调中被取消或替换的项不再执行
                if (dueItems[i].removed)
                {
                    continue;
                }
                dueItems[i].removed = true;
                mItems.Remove(dueItems[i]);
                dueItems[i].callback();
            }
        }
    }
}
