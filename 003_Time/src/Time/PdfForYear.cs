using System.Collections.Generic;

namespace Time
{
    /// <summary>Working-time report of a year: one line per month with its target, net and overtime hours.</summary>
    public static class PdfForYear
    {
        public static string GenerateJsCode(TimeRecordModel item, List<GroupedTimeRecordModel> group, string dateString)
        {
            var lines = new List<string>();
            for (int month = 1; month <= 12; month++)
            {
                var monthModel = new TimeRecordModel(new System.DateTime(item.Date.Year, month, 1), "month", item.StartDate, item.EndDate) { User = item.User };
                monthModel.TimeRecords = item.TimeRecords.FindAll(r => r.Start_Time.Month == month);
                lines.Add(monthModel.Date.ToString("MMMM").PadRight(12) + monthModel.DisplayTargetHours + "  " + monthModel.DisplayNetHours + "  " + monthModel.DisplayOvertimeHours);
            }
            return PdfForMonth.Report(dateString, lines, item);
        }
    }
}
