/*
 * Groups time records into lists with a header for a list view: each group is a list of
 * TimeRecordModel plus a GroupHeader string. GetListSingle gives every record its own model.
 * GetList walks back from the end date one day, month or year at a time, and FindTimeRecords fills
 * each step's model with the matching records. Both start a new group the first time a header
 * string appears.
 */
using System;
using System.Collections.Generic;

namespace Time
{
	public class GroupedTimeRecordModel : List<TimeRecordModel>
	{
		public string GroupHeader { get; set; }

		public GroupedTimeRecordModel(string groupHeader)
		{
			this.GroupHeader = groupHeader;
		}

		/// <summary>
		/// Records keep their input order. A header that appeared before never reopens its group,
		/// so such a record joins whichever group is open at that moment. An empty input gives an
		/// empty list.
		/// </summary>
		public static List<GroupedTimeRecordModel> GetListSingle(List<TimeRecord> timeRecords)
		{
			List<string> groupHeaders = new List<string>();
			List<GroupedTimeRecordModel> list = new List<GroupedTimeRecordModel>();
			GroupedTimeRecordModel group = null;
			string groupNameFormat = Constants.MonthGroupNameFormat;
			foreach (TimeRecord timeRecord in timeRecords)
			{
				// Each record gets a model of its own, tagged "single", with the current time as
				// both range dates.
				TimeRecordModel timeRecordModel = new TimeRecordModel(timeRecord.Start_Time, "single", DateTime.Now, DateTime.Now);
				timeRecordModel.TimeRecords.Add(timeRecord);
				var groupHeader = timeRecordModel.Date.ToString(groupNameFormat);
				if (!groupHeaders.Contains(groupHeader))
				{
					groupHeaders.Add(groupHeader);
					if (group != null)
					{
						list.Add(group);
					}
					group = new GroupedTimeRecordModel(groupHeader);
				}
				group.Add(timeRecordModel);
			}
			if (group != null)
			{
				list.Add(group);
			}
			return list;
		}

		public static List<GroupedTimeRecordModel> GetList(List<TimeRecord> timeRecords, DateTime startDate, DateTime endDate, string selectedView)
		{
			List<string> groupHeaders = new List<string>();
			List<GroupedTimeRecordModel> list = new List<GroupedTimeRecordModel>();
			GroupedTimeRecordModel group = null;
			string groupNameFormat = GroupNameFormat(selectedView);
			DateTime tempStartDate = startDate;
			DateTime tempEndDate = endDate;
			// Month view moves the start to day 1 and the end to day 10 of their months; year view
			// does the same with January. Stepping back from day 10 never hits a missing day and
			// still reaches the first period. For example, start month 3 day 15 and end month 5
			// day 20 give steps at months 5, 4 and 3, and month 2 day 10 ends the loop.
			startDate = ModifyStartDate(startDate, selectedView);
			endDate = ModifyEndDate(endDate, selectedView);
			for (DateTime i = endDate; i >= startDate; i = Increment(selectedView, i))
			{
				// Every model keeps the unmodified start and end, not the widened loop bounds.
				TimeRecordModel timeRecordModel = new TimeRecordModel(i, selectedView, tempStartDate, tempEndDate);
				timeRecordModel = FindTimeRecords(timeRecords, timeRecordModel, selectedView);
				var groupHeader = timeRecordModel.Date.ToString(groupNameFormat);
				if (!groupHeaders.Contains(groupHeader))
				{
					groupHeaders.Add(groupHeader);
					if (group != null)
					{
						list.Add(group);
					}
					group = new GroupedTimeRecordModel(groupHeader);
				}
				group.Add(timeRecordModel);
			}
			list.Add(group);
			return list;
		}

		/// <summary>
		/// Only year view groups by year; day and month views both group by month.
		/// </summary>
		private static string GroupNameFormat(string selectedView)
		{
			if (selectedView == "year")
			{
				return Constants.YearGroupNameFormat;
			}
			return Constants.MonthGroupNameFormat;
		}

		private static DateTime ModifyStartDate(DateTime startDate, string selectedView)
		{
			if (selectedView == "month")
			{
				return new DateTime(startDate.Year, startDate.Month, 1);
			}
			if (selectedView == "year")
			{
				return new DateTime(startDate.Year, 1, 1);
			}
			return startDate;
		}

		private static DateTime ModifyEndDate(DateTime endDate, string selectedView)
		{
			if (selectedView == "month")
			{
				return new DateTime(endDate.Year, endDate.Month, 10, 23, 59, 59, 999);
			}
			if (selectedView == "year")
			{
				return new DateTime(endDate.Year, 1, 10, 23, 59, 59, 999);
			}
			return endDate;
		}

		/// <summary>
		/// Replaces the model's records with those starting on the same day, month or year as the
		/// model's Date. Other view strings leave the records untouched.
		/// </summary>
		private static TimeRecordModel FindTimeRecords(List<TimeRecord> timeRecords, TimeRecordModel model, string selectedView)
		{
			if (selectedView == "day")
			{
				model.TimeRecords = timeRecords.FindAll((TimeRecord x) => x.Start_Time.Date == model.Date.Date);
			}
			if (selectedView == "month")
			{
				model.TimeRecords = timeRecords.FindAll((TimeRecord x) => x.Start_Time.Month == model.Date.Month && x.Start_Time.Year == model.Date.Year);
			}
			if (selectedView == "year")
			{
				model.TimeRecords = timeRecords.FindAll((TimeRecord x) => x.Start_Time.Year == model.Date.Year);
			}
			return model;
		}

		private static DateTime Increment(string selectedView, DateTime date)
		{
			if (selectedView == "day")
			{
				date = date.AddDays(-1.0);
			}
			if (selectedView == "month")
			{
				date = date.AddMonths(-1);
			}
			if (selectedView == "year")
			{
				date = date.AddYears(-1);
			}
			return date;
		}
	}
}
