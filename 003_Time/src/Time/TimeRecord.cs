/*
 * Represents one time entry, serialized with snake_case JSON names. The related User, Project and
 * Quest objects are JSON-ignored and must be attached separately for the name helpers to use them.
 * Its string helpers format the entry for display. Holiday, illness and feast-day entries show
 * "---" in place of times, and start/end and pause also show "---" when the net duration is
 * negative.
 */
using System;
using Newtonsoft.Json;

namespace Time
{
    public class TimeRecord : BaseModel
    {
        [JsonProperty(PropertyName = "pause")]
        public TimeSpan Pause { get; set; }

        [JsonProperty(PropertyName = "user_id")]
        public string User_Id { get; set; }

        [JsonProperty(PropertyName = "project_id")]
        public string Project_Id { get; set; }

        [JsonProperty(PropertyName = "task_id")]
        public string Task_Id { get; set; }

        [JsonProperty(PropertyName = "start_time")]
        public DateTime Start_Time { get; set; }

        [JsonProperty(PropertyName = "end_time")]
        public DateTime End_Time { get; set; }

        [JsonProperty(PropertyName = "time_zone")]
        public string Time_Zone { get; set; }

        [JsonProperty(PropertyName = "holiday")]
        public bool Holiday { get; set; }

        [JsonProperty(PropertyName = "illness")]
        public bool Illness { get; set; }

        [JsonProperty(PropertyName = "feast_day")]
        public bool Feast_Day { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonIgnore]
        public User User { get; set; }

        [JsonIgnore]
        public Project Project { get; set; }

        [JsonIgnore]
        public Quest Quest { get; set; }

        /// <summary>
        /// Net time is end minus start minus pause: for example, 09:00 to 10:00 with a 1:30 pause
        /// gives -0:30, so this is true.
        /// </summary>
        [JsonIgnore]
        public bool Negative { get { return End_Time - Start_Time - Pause < TimeSpan.Zero; } }

        public string StartEndTimeString()
        {
            if (Holiday == true || Illness == true || Feast_Day == true || Negative == true)
            {
                return "---";
            }
            // "HH" is the 24-hour clock, so only the time of day appears and the date is dropped.
            return Start_Time.ToString("HH:mm") + " - " + End_Time.ToString("HH:mm");
        }

        public string PauseString()
        {
            if (Holiday == true || Illness == true || Feast_Day == true || Negative == true)
            {
                return "---";
            }
            // The colon must be escaped in a custom TimeSpan format; "hh" is the hours component
            // without days, so a 25-hour pause shows as 01:00.
            return Pause.ToString("hh\\:mm");
        }

        public string DurationString()
        {
            // Unlike the other two helpers, a negative duration is not masked here and is passed
            // on to the formatter.
            if (Holiday == true || Illness == true || Feast_Day == true)
            {
                return "---";
            }
            return CPU.DefaultManager.TimeSpanAsHHMMString(End_Time - Start_Time - Pause);
        }

        /// <summary>
        /// Checks run in a fixed order, so an entry flagged as both holiday and illness reports
        /// holiday.
        /// </summary>
        public string ProjectNameString()
        {
            if (Holiday)
            {
                return Resx.AppResources.HolidayAddTimeRecord;
            }
            if (Illness)
            {
                return Resx.AppResources.IllnessAddTimeRecord;
            }
            if (Feast_Day)
            {
                return Resx.AppResources.FeastDayAddTimeRecord;
            }
            // Both the id and the loaded Project are required; an id without an attached object
            // falls back to the default label.
            if (Project_Id != null && Project != null)
            {
                return Project.Name;
            }
            return Resx.AppResources.DefaultProjectAddTimeRecord;
        }

        public string QuestNameString()
        {
            if (Holiday || Illness || Feast_Day)
            {
                return "---";
            }
            if (Task_Id != null && Quest != null)
            {
                return Quest.Name;
            }
            return Resx.AppResources.DefaultQuestAddTimeRecord;
        }

    }

}
