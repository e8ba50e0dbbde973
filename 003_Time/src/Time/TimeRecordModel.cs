/*
 * Builds one list row from a set of time records and a view of "single", "day", "month" or "year".
 * It sums net worked hours, skipping holiday, illness and feast-day records. It sums target hours
 * from the user's work time model over the row's days inside the StartDate to EndDate filter, and
 * counts vacation and illness days. Display properties format these for binding, and overtime and
 * colour are derived from net minus target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Time
{
    /// <summary>One row of the time record lists: a single record, or the records of a day, month or year.</summary>
    public class TimeRecordModel
    {
        /// <summary>
        /// Compared against the strings "single", "day", "month" and "year"; any other value is
        /// treated like "day" by the period and date logic.
        /// </summary>
        readonly string view;

        public TimeRecordModel(DateTime date, string view, DateTime startDate, DateTime endDate)
        {
            Date = date;
            this.view = view;
            StartDate = startDate;
            EndDate = endDate;
            TimeRecords = new List<TimeRecord>();
        }

        public DateTime Date { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<TimeRecord> TimeRecords { get; set; }
        public User User { get; set; }

        /// <summary>
        /// Uses the row's user, or the default manager's puppet user when User is null; the result
        /// is null if that user has no model.
        /// </summary>
        WorkTimeModel Model => (User ?? CPU.DefaultManager.PuppetUser)?.WorkTimeModel;

        bool Special(TimeRecord r) => r.Holiday || r.Illness || r.Feast_Day;

        /// <summary>
        /// Each non-special record adds End_Time - Start_Time - Pause; an 08:00 to 16:30 record
        /// with 0:30 pause adds 8:00.
        /// </summary>
        public TimeSpan NetHours => TimeRecords.Where(r => !Special(r)).Aggregate(TimeSpan.Zero, (sum, r) => sum + (r.End_Time - r.Start_Time - r.Pause));

        /// <summary>Target hours of the work time model for the days of this row inside the filter; a holiday, illness or feast day has none.</summary>
        public TimeSpan TargetHours
        {
            get
            {
                var model = Model;
                // A single-record row has no target, so its overtime equals its net hours.
                if (model == null || view == "single")
                    return TimeSpan.Zero;
                // A year row spans Jan 1 of Date's year up to the next Jan 1; a month row spans
                // the 1st up to the next month's 1st; other views span Date's day only.
                DateTime first = view == "year" ? new DateTime(Date.Year, 1, 1) : view == "month" ? new DateTime(Date.Year, Date.Month, 1) : Date.Date;
                DateTime last = view == "year" ? first.AddYears(1) : view == "month" ? first.AddMonths(1) : first.AddDays(1);
                var target = TimeSpan.Zero;
                for (DateTime day = first; day < last; day = day.AddDays(1))
                {
                    // Days outside the filter are skipped, and so are days holding any holiday,
                    // illness or feast-day record. For example, a Monday with a holiday record
                    // adds nothing even if the model gives Monday 8 hours.
                    if (day < StartDate.Date || day > EndDate.Date || TimeRecords.Any(r => Special(r) && r.Start_Time.Date == day))
                        continue;
                    target += Target(model, day.DayOfWeek);
                }
                return target;
            }
        }

        /// <summary>
        /// Maps a weekday to the model's hours for that day; Sunday is reached through default.
        /// </summary>
        static TimeSpan Target(WorkTimeModel m, DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday: return m.Monday;
                case DayOfWeek.Tuesday: return m.Tuesday;
                case DayOfWeek.Wednesday: return m.Wednesday;
                case DayOfWeek.Thursday: return m.Thursday;
                case DayOfWeek.Friday: return m.Friday;
                case DayOfWeek.Saturday: return m.Saturday;
                default: return m.Sunday;
            }
        }

        public bool IsWeekend() => Date.DayOfWeek == DayOfWeek.Saturday || Date.DayOfWeek == DayOfWeek.Sunday;

        /// <summary>Days with such a record on which the work time model has target hours (all of them when there is no model).</summary>
        int WorkDays(Func<TimeRecord, bool> kind) => TimeRecords.Where(kind).Select(r => r.Start_Time.Date).Distinct().Count(d => Model == null || Target(Model, d.DayOfWeek) > TimeSpan.Zero);

        /// <summary>
        /// Holiday days, counted once per date, that are work days of the model.
        /// </summary>
        public int VacationDays() => WorkDays(r => r.Holiday);

        public int IllnessDays() => WorkDays(r => r.Illness);

        /// <summary>
        /// The first record, or null when there are none; the single-record display strings read
        /// it.
        /// </summary>
        TimeRecord Single => TimeRecords.FirstOrDefault();

        public string DisplayNetHours => CPU.DefaultManager.TimeSpanAsHHMMString(NetHours);
        public string DisplayTargetHours => CPU.DefaultManager.TimeSpanAsHHMMString(TargetHours);
        /// <summary>
        /// Negative when net hours fall short of the target.
        /// </summary>
        public string DisplayOvertimeHours => CPU.DefaultManager.TimeSpanAsHHMMString(NetHours - TargetHours);
        public string DisplayWeekDayName => Date.ToString("ddd");
        public string DisplayWeekDayNumber => Date.ToString("dd");
        public string DisplayWeekDayNameDate => Date.ToString("ddd") + " " + Date.ToString("d");
        public string DisplayDate => view == "year" ? Date.ToString("yyyy") : view == "month" ? Date.ToString("MMMM yyyy") : Date.ToString("d");
        public string DisplayStartEndTime => Single == null ? "" : Single.StartEndTimeString() + "  " + Single.PauseString();
        public string DisplayUserName => User?.Name;
        public string DisplayProjectQuest => Single == null ? "" : Single.ProjectNameString() + " / " + Single.QuestNameString();
        public string DisplayProjects => string.Join(", ", TimeRecords.Select(r => r.ProjectNameString()).Distinct());
        /// <summary>
        /// Single-record rows show nothing; other rows show localised holiday and illness labels
        /// with their day counts.
        /// </summary>
        public string DisplayVacationIllness => view == "single" ? "" : Resx.AppResources.HolidayAddTimeRecord + ": " + VacationDays() + "  " + Resx.AppResources.IllnessAddTimeRecord + ": " + IllnessDays();
        /// <summary>
        /// Only day rows that fall on a Saturday or Sunday get the grey background.
        /// </summary>
        public Color DisplayBgColor => IsWeekend() && view == "day" ? Color.FromHex("#E6E6E6") : Color.Transparent;
        /// <summary>
        /// The colour is red when the row's net hours fall below its target hours.
        /// </summary>
        public Color DisplayColor => NetHours < TargetHours ? Color.Red : Color.Default;
    }
}
