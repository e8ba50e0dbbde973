/*
 * Wraps one quest and its time records for list binding. Name and Hours are recomputed on every
 * read from Quest and TimeRecords.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Time
{
    public class QuestModel
    {
        public string Name
        {
            get
            {
                return this.Quest.Name;
            }
        }

        public string Hours
        {
            get
            {
                // Sums the worked time per record, e.g. 09:00–17:00 with a 00:30 pause adds 7:30.
                // An empty list yields zero.
                TimeSpan allHours = TimeSpan.Zero;
                foreach (var item in TimeRecords)
                {
                    allHours += item.End_Time - item.Start_Time;
                    allHours -= item.Pause;
                }

                return CPU.DefaultManager.TimeSpanAsHHMMString(allHours);
            }
        }

        public Quest Quest { get; set; }

        public List<TimeRecord> TimeRecords { get; set; }

        public QuestModel(Quest quest)
        {
            Quest = quest;
            TimeRecords = new List<TimeRecord>();
        }
    }

}
