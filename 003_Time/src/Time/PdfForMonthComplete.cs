using System;
using System.Collections.Generic;
using Time.Resx;

namespace Time
{
	public static class PdfForMonthComplete
	{
		private static readonly int linesBetweenEndAndSummary = 2;
		private static readonly int linesSummary = 2;

		public static int NumberOfPages(GroupedTimeRecordModel element, int firstPageLines, int nPageLines)
		{
			int nTotalLines = 0;
			foreach (TimeRecordModel e in element)
			{
				nTotalLines++;
				nTotalLines += e.TimeRecords.Count;
			}
			nTotalLines += linesBetweenEndAndSummary + linesSummary;

			//fit all on first page
			if (nTotalLines <= firstPageLines)
			{
				return 1;
			}

			int remainingLines = nTotalLines - firstPageLines;
			int nextPages = (int)Math.Ceiling(1.0 * remainingLines / nPageLines); // number of additional complete pages
			return nextPages + 1;
		}

		private static string JsEscape(string value)
		{
			return value?.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
		}

		public static string GenerateJsCode(TimeRecordModel item, List<GroupedTimeRecordModel> group, string dateString)
		{
			const string jsCmToPt = "function cmToPt(cm) {{var inches = cm / 2.54; return 72 * inches;}}";
			var jsCode = jsCmToPt;

			jsCode += "var marginLeft = cmToPt(2.5);";
			jsCode += "var marginTop = cmToPt(2.7);";
			jsCode += "var remainingSpaceWidth = cmToPt(29.7) - marginLeft - cmToPt(2.0);";
			jsCode += "var headingAlign = \"center\";";
			jsCode += "var marginToLogo = 0;";

			var logoBase64 = CPU.DefaultManager.Default?.Logo;
			var address = JsEscape(CPU.DefaultManager.Default?.Address);

			if (logoBase64 != null || address != null)
			{
				jsCode += "headingAlign = \"right\";";
			}

			jsCode += "doc.font(\"Courier\");";
			jsCode += "doc.fontSize(12);";
			if (logoBase64 != null)
			{
				jsCode += "doc.image(\"data:image/png;base64," + logoBase64 + "\", marginLeft, marginTop, {height: cmToPt(1.5)});";
				jsCode += "marginToLogo = cmToPt(1.5) + 10;";
			}

			if (address != null)
			{
				jsCode += "var addressWidth = doc.widthOfString(\"" + address + "\");";
				jsCode += "var addressHeight = doc.heightOfString(\"" + address + "\", {width: addressWidth});";
				jsCode += "doc.text(\"" + address + "\", marginLeft, marginTop + marginToLogo, {align: \"left\", width: remainingSpaceWidth, height: addressHeight, ellipsis: true});";
			}

			jsCode += "doc.font(\"Courier-Bold\");";
			jsCode += "doc.fontSize(26);";
			jsCode += "doc.text(\"" + AppResources.WorkingTimesReportPdfViewer + "\", marginLeft, marginTop, {width: remainingSpaceWidth, align: headingAlign});";
			jsCode += "doc.font(\"Courier\");";
			jsCode += "doc.fontSize(20);";
			jsCode += "doc.text(\"" + JsEscape(CPU.DefaultManager.PuppetUser.Name) + "\", {width: remainingSpaceWidth, align: headingAlign});";
			jsCode += "doc.fontSize(16);";
			jsCode += "doc.text(\"" + dateString + "\", marginLeft, doc.y + 5, {width: remainingSpaceWidth, align: headingAlign});";


			jsCode += "var lineColor = \"#AAAAAA\";";
			jsCode += "var bgColor = \"#FFFFFF\";";
			jsCode += "var bgColorWeekend = \"#E6E6E6\";";
			jsCode += "var spaceBetweenCol = 0;";
			jsCode += "doc.font(\"Courier-Bold\");";
			jsCode += "doc.fontSize(10);";
			jsCode += "var oneCharWidth = 1.0 * doc.widthOfString(\"0\");";
			jsCode += "var leftRightSpacing = oneCharWidth;";
			jsCode += "var dateWidth = 5 * oneCharWidth + 2 * leftRightSpacing;"; // 5 -> DD/MMM
			jsCode += "var timeWidth = 13 * oneCharWidth + 2 * leftRightSpacing;"; // 13 -> HH:mm-HH:mm
			jsCode += "var pauseWidth = dateWidth;"; 
			jsCode += "var durationWidth = 7 * oneCharWidth + 2 * leftRightSpacing;"; // 7 -> 000:00h
			jsCode += "var projectWidth = 0.5 * (remainingSpaceWidth - 5 * spaceBetweenCol - dateWidth - timeWidth - pauseWidth - durationWidth);";
			jsCode += "var colHeight = 18;";
			jsCode += "doc.lineWidth(1);";
			jsCode += "var ascenderHeight = doc._font.ascender / 1000 * doc._fontSize;";
			jsCode += "var yOffset = (colHeight - ascenderHeight) * 0.5;";
			jsCode += "var xPosTime = marginLeft + dateWidth + spaceBetweenCol;";
			jsCode += "var xPosPause = xPosTime + timeWidth + spaceBetweenCol;";
			jsCode += "var xPosDuration = xPosPause + pauseWidth + spaceBetweenCol;";
			jsCode += "var xPosProject = xPosDuration + durationWidth + spaceBetweenCol;";
			jsCode += "var xPosTask = xPosProject + projectWidth + spaceBetweenCol;";
			jsCode += "var fillColor = bgColor;";
			var pitch = 18;
			var top = 210;

			var element = group[0];
			int linesOnPage = 17;
			int linesDone = 0;
			int nPagesLeft = NumberOfPages(element, 17, 24) - 1;

			// Header
			jsCode += "fillColor = bgColorWeekend;";
			jsCode += $"doc.rect(marginLeft, {top + linesDone * pitch}, dateWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.DayAllTimeRecords}\", marginLeft, {top + linesDone * pitch} + yOffset, {{width: dateWidth, align: \"center\"}});";
			jsCode += $"doc.rect(xPosTime, {top + linesDone * pitch}, timeWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.PeriodPdfViewer}\", xPosTime, {top + linesDone * pitch} + yOffset, {{width: timeWidth, align: \"center\"}});";
			jsCode += $"doc.rect(xPosPause, {top + linesDone * pitch}, pauseWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.PauseAddTimeRecord}\", xPosPause, {top + linesDone * pitch} + yOffset, {{width: pauseWidth, align: \"center\"}});";
			jsCode += $"doc.rect(xPosDuration, {top + linesDone * pitch}, durationWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.HoursAllTimeRecords}\", xPosDuration, {top + linesDone * pitch} + yOffset, {{width: durationWidth, align: \"center\"}});";
			jsCode += $"doc.rect(xPosProject, {top + linesDone * pitch}, projectWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.ProjectAddTimeRecord}\", xPosProject, {top + linesDone * pitch} + yOffset, {{width: projectWidth, align: \"center\", ellipsis: true, height: colHeight}});";
			jsCode += $"doc.rect(xPosTask, {top + linesDone * pitch}, projectWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.QuestAddTimeRecord}\", xPosTask, {top + linesDone * pitch} + yOffset, {{width: projectWidth, align: \"center\", ellipsis: true, height: colHeight}});";

			linesDone++;

			// Main content 
			for (int i = element.Count - 1; i >= 0; i--)
			{
				// Sum row
				TimeRecordModel sumRecord = element[i];

				jsCode += "fillColor = bgColor;";
				if (sumRecord.IsWeekend())
				{
					jsCode += "fillColor = bgColorWeekend;";
				}
				jsCode += "doc.font(\"Courier-Bold\");";
				jsCode += $"doc.rect(marginLeft, {top + linesDone * pitch}, dateWidth, colHeight).fillAndStroke(fillColor, lineColor);";
				jsCode += "doc.fillColor(\"#000000\");";
				jsCode += $"doc.text(\"{sumRecord.DisplayWeekDayNumber} {sumRecord.DisplayWeekDayName}\", marginLeft, {top + linesDone * pitch} + yOffset, {{width: dateWidth, align: \"center\"}});";
				jsCode += $"doc.rect(xPosTime, {top + linesDone * pitch}, timeWidth + spaceBetweenCol + pauseWidth, colHeight).fillAndStroke(fillColor, lineColor);";
				jsCode += $"doc.rect(xPosDuration, {top + linesDone * pitch}, durationWidth, colHeight).fillAndStroke(fillColor, lineColor);";
				jsCode += "doc.fillColor(\"#000000\");";
				jsCode += $"doc.text(\"{sumRecord.DisplayNetHours}\", xPosDuration, {top + linesDone * pitch} + yOffset, {{width: durationWidth, align: \"center\"}});";
				jsCode += $"doc.rect(xPosProject, {top + linesDone * pitch}, projectWidth + spaceBetweenCol + projectWidth, colHeight).fillAndStroke(fillColor, lineColor);";
				jsCode += "doc.fillColor(\"#000000\");";
				jsCode += $"doc.text(\" {sumRecord.DisplayOvertimeHours}\", xPosProject, {top + linesDone * pitch} + yOffset, {{width: projectWidth + spaceBetweenCol + projectWidth, align: \"left\"}});";
				jsCode += "doc.font(\"Courier\");";

				linesDone++;

				if (linesDone == linesOnPage && nPagesLeft > 0)
				{
					jsCode += "doc.addPage();";
					linesDone = 0;
					top = 77;
					linesOnPage = 24;
					nPagesLeft--;
				}

				// Detail rows
				for (int j = sumRecord.TimeRecords.Count - 1; j >= 0; j--)
				{
					TimeRecord record = sumRecord.TimeRecords[j];

					jsCode += $"doc.rect(marginLeft, {top + linesDone * pitch}, dateWidth, colHeight).fillAndStroke(fillColor, lineColor);";
					jsCode += "doc.fillColor(\"#000000\");";
					jsCode += $"doc.text(\">>>\", marginLeft, {top + linesDone * pitch} + yOffset, {{width: dateWidth, align: \"center\"}});";
					jsCode += $"doc.rect(xPosTime, {top + linesDone * pitch}, timeWidth, colHeight).fillAndStroke(fillColor, lineColor);";
					jsCode += "doc.fillColor(\"#000000\");";
					jsCode += $"doc.text(\"{record.StartEndTimeString()}\", xPosTime, {top + linesDone * pitch} + yOffset, {{width: timeWidth, align: \"center\"}});";
					jsCode += $"doc.rect(xPosPause, {top + linesDone * pitch}, pauseWidth, colHeight).fillAndStroke(fillColor, lineColor);";
					jsCode += "doc.fillColor(\"#000000\");";
					jsCode += $"doc.text(\"{record.PauseString()}\", xPosPause, {top + linesDone * pitch} + yOffset, {{width: pauseWidth, align: \"center\"}});";
					jsCode += $"doc.rect(xPosDuration, {top + linesDone * pitch}, durationWidth, colHeight).fillAndStroke(fillColor, lineColor);";
					jsCode += "doc.fillColor(\"#000000\");";
					jsCode += $"doc.text(\"{record.DurationString()}\", xPosDuration, {top + linesDone * pitch} + yOffset, {{width: durationWidth, align: \"center\"}});";
					jsCode += $"doc.rect(xPosProject, {top + linesDone * pitch}, projectWidth, colHeight).fillAndStroke(fillColor, lineColor);";
					jsCode += "doc.fillColor(\"#000000\");";
					jsCode += $"doc.text(\"{JsEscape(record.ProjectNameString())}\", xPosProject, {top + linesDone * pitch} + yOffset, {{width: projectWidth, align: \"center\", ellipsis: true, height: colHeight}});";
					jsCode += $"doc.rect(xPosTask, {top + linesDone * pitch}, projectWidth, colHeight).fillAndStroke(fillColor, lineColor);";
					jsCode += "doc.fillColor(\"#000000\");";
					jsCode += $"doc.text(\"{JsEscape(record.QuestNameString())}\", xPosTask, {top + linesDone * pitch} + yOffset, {{width: projectWidth, align: \"center\", ellipsis: true, height: colHeight}});";

					linesDone++;

					if (linesDone == linesOnPage && nPagesLeft > 0)
					{
						jsCode += "doc.addPage();";
						linesDone = 0;
						top = 77;
						linesOnPage = 24;
						nPagesLeft--;
					}
				}
			}

			// End of foreach mostly leaves you in a half empty page, add a new page
			if (linesDone != 0)
			{
				// Reserve space to not split inside page break
				linesDone += linesBetweenEndAndSummary;
			}

			if (nPagesLeft > 0)
			{
				jsCode += "doc.addPage();";
				linesDone = 0;
				top = 77;
				linesOnPage = 24;
				nPagesLeft--;
			}

			// Summary start
			jsCode += "var targetHoursWidth = remainingSpaceWidth / 5.0;";
			jsCode += "var actualHoursWidth = remainingSpaceWidth / 5.0;";
			jsCode += "var resultHoursWidth = remainingSpaceWidth / 5.0;";
			jsCode += "var holidayDaysWidth = remainingSpaceWidth / 5.0;";
			jsCode += "var illnessDaysWidth = remainingSpaceWidth / 5.0;";
			jsCode += "var xPosActualHours = marginLeft + targetHoursWidth + spaceBetweenCol;";
			jsCode += "var xPosResultHours = xPosActualHours + actualHoursWidth + spaceBetweenCol;";
			jsCode += "var xPosHolidayDays = xPosResultHours + resultHoursWidth + spaceBetweenCol;";
			jsCode += "var xPosIllnessDays = xPosHolidayDays + holidayDaysWidth + spaceBetweenCol;";

			jsCode += "doc.font(\"Courier-Bold\");";
			jsCode += "fillColor = bgColorWeekend;";
			jsCode += $"doc.rect(marginLeft, {top + linesDone * pitch}, targetHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.TargetHoursPdfViewer}\", marginLeft, {top + linesDone * pitch} + yOffset, {{width: targetHoursWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosActualHours, {top + linesDone * pitch}, actualHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.ActualHoursPdfViewer}\", xPosActualHours, {top + linesDone * pitch} + yOffset, {{width: actualHoursWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosResultHours, {top + linesDone * pitch}, resultHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.OvertimeHoursPdfViewer}\", xPosResultHours, {top + linesDone * pitch} + yOffset, {{width: resultHoursWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosHolidayDays, {top + linesDone * pitch}, holidayDaysWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.HolidayAddTimeRecord}\", xPosHolidayDays, {top + linesDone * pitch} + yOffset, {{width: holidayDaysWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosIllnessDays, {top + linesDone * pitch}, illnessDaysWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{AppResources.IllnessAddTimeRecord}\", xPosIllnessDays, {top + linesDone * pitch} + yOffset, {{width: illnessDaysWidth, align: \"center\"}});";

			linesDone++;


			jsCode += "doc.font(\"Courier\");";
			jsCode += "fillColor = bgColor;";
			jsCode += $"doc.rect(marginLeft, {top + linesDone * pitch}, targetHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{item.DisplayTargetHours}\", marginLeft, {top + linesDone * pitch} + yOffset, {{width: targetHoursWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosActualHours, {top + linesDone * pitch}, actualHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{item.DisplayNetHours}\", xPosActualHours, {top + linesDone * pitch} + yOffset, {{width: actualHoursWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosResultHours, {top + linesDone * pitch}, resultHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{item.DisplayOvertimeHours}\", xPosResultHours, {top + linesDone * pitch} + yOffset, {{width: resultHoursWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosHolidayDays, {top + linesDone * pitch}, holidayDaysWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{item.VacationDays()}\", xPosHolidayDays, {top + linesDone * pitch} + yOffset, {{width: holidayDaysWidth, align: \"center\"}});";

			jsCode += $"doc.rect(xPosIllnessDays, {top + linesDone * pitch}, illnessDaysWidth, colHeight).fillAndStroke(fillColor, lineColor);";
			jsCode += "doc.fillColor(\"#000000\");";
			jsCode += $"doc.text(\"{item.IllnessDays()}\", xPosIllnessDays, {top + linesDone * pitch} + yOffset, {{width: illnessDaysWidth, align: \"center\"}});";

			// Summary end


			// add page numbers
			jsCode += "var range = doc.bufferedPageRange();";
			jsCode += "doc.fontSize(12);";
			jsCode += "for (var i = 0; i < range.count; i++) {doc.switchToPage(i); doc.text(\"" + AppResources.PagePdfViewer + " \" + (i + 1) + \"/\" + range.count, marginLeft, cmToPt(21.0) - 50, {width: remainingSpaceWidth , align: \"center\"});}";


			return jsCode;
		}

	}
}
