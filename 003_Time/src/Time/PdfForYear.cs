using System.Collections.Generic;
using System.Linq;
using Time.Resx;

namespace Time
{
	/// <summary>Working-time report of a year: one row per month with its target, net and overtime hours, holidays and illness days.</summary>
	public static class PdfForYear
	{
		public static string GenerateJsCode(TimeRecordModel item, List<GroupedTimeRecordModel> group, string dateString)
		{
			var rows = new List<string[]>();
			foreach (TimeRecordModel month in group.SelectMany(g => g).OrderBy(m => m.Date))
			{
				rows.Add(new[] { month.Date.ToString("MMMM"), month.DisplayTargetHours, month.DisplayNetHours, month.DisplayOvertimeHours, month.VacationDays() + " / " + month.IllnessDays() });
			}
			return PdfForMonth.Report(dateString, new[] { AppResources.MonthAllTimeRecords, AppResources.TargetHoursPdfViewer, AppResources.ActualHoursPdfViewer, AppResources.OvertimeHoursPdfViewer, AppResources.HolidayAddTimeRecord + " / " + AppResources.IllnessAddTimeRecord }, rows, rows.Select(r => false).ToList(), item);
		}
	}
}
