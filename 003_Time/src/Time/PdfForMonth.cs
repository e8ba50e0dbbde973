/*
 * Builds the text of a JavaScript program that draws a working-time report with PDFDocument and
 * blobStream, and returns it for the caller to run. GenerateJsCode turns the days of a month into
 * table rows, and Report lays out the heading, the table and the summary. Report then stamps page
 * numbers on every page. Row emits the drawing calls for one table line and relies on variables
 * that Report's script defines first: colWidth, colHeight, yOffset, lineColor and marginLeft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Time.Resx;

namespace Time
{
	/// <summary>Simple working-time report of a month: one row per day with its target, net and overtime hours and projects.</summary>
	public static class PdfForMonth
	{
		/// <summary>
		/// Only group[0] is read. Its days are walked from last to first, so rows come out in the
		/// reverse of the group's order. Weekend flags are gathered alongside, so weekend[r]
		/// belongs to rows[r].
		/// </summary>
		public static string GenerateJsCode(TimeRecordModel item, List<GroupedTimeRecordModel> group, string dateString)
		{
			var rows = new List<string[]>();
			var weekend = new List<bool>();
			var element = group[0];
			for (int i = element.Count - 1; i >= 0; i--)
			{
				TimeRecordModel day = element[i];
				weekend.Add(day.IsWeekend());
				rows.Add(new[] { day.DisplayWeekDayNumber + " " + day.DisplayWeekDayName, day.DisplayTargetHours, day.DisplayNetHours, day.DisplayOvertimeHours, day.DisplayProjects });
			}
			return Report(dateString, new[] { AppResources.DayAllTimeRecords, AppResources.TargetHoursPdfViewer, AppResources.ActualHoursPdfViewer, AppResources.OvertimeHoursPdfViewer, AppResources.ProjectAddTimeRecord }, rows, weekend, item);
		}

		private static string JsEscape(string value)
		{
			// Backslashes are escaped first, so the backslashes added for quotes and line feeds
			// are not doubled again. Carriage returns are dropped. A null value stays null.
			return value?.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
		}

		/// <summary>Heading as in the complete month report, a table of rows (weekend rows shaded) over as many pages as needed, the summary and page numbers.</summary>
		internal static string Report(string dateString, string[] header, List<string[]> rows, List<bool> weekend, TimeRecordModel item)
		{
			var jsCode = "doc = new PDFDocument({size: \"A4\", margin: 0, layout: \"landscape\", bufferPages: true});";
			jsCode += "stream = doc.pipe(blobStream());";
			jsCode += "function cmToPt(cm) {var inches = cm / 2.54; return 72 * inches;}";
			jsCode += "var marginLeft = cmToPt(2.5);";
			jsCode += "var marginTop = cmToPt(2.7);";
			jsCode += "var remainingSpaceWidth = cmToPt(29.7) - marginLeft - cmToPt(2.0);";
			jsCode += "var headingAlign = \"center\";";
			jsCode += "var marginToLogo = 0;";

			var logoBase64 = CPU.DefaultManager.Default?.Logo;
			var address = JsEscape(CPU.DefaultManager.Default?.Address);
			// When a logo or an address is drawn at the left, the heading is right-aligned beside
			// them.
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
				// The address goes below the logo when both exist, because marginToLogo is then
				// 1.5 cm plus 10 pt; without a logo it is 0.
				jsCode += "doc.text(\"" + address + "\", marginLeft, marginTop + marginToLogo, {align: \"left\", width: remainingSpaceWidth, height: addressHeight, ellipsis: true});";
			}
			jsCode += "doc.font(\"Courier-Bold\");";
			jsCode += "doc.fontSize(26);";
			jsCode += "doc.text(\"" + JsEscape(AppResources.WorkingTimesReportPdfViewer) + "\", marginLeft, marginTop, {width: remainingSpaceWidth, align: headingAlign});";
			jsCode += "doc.font(\"Courier\");";
			jsCode += "doc.fontSize(20);";
			jsCode += "doc.text(\"" + JsEscape(CPU.DefaultManager.PuppetUser.Name) + "\", {width: remainingSpaceWidth, align: headingAlign});";
			jsCode += "doc.fontSize(16);";
			jsCode += "doc.text(\"" + JsEscape(dateString) + "\", marginLeft, doc.y + 5, {width: remainingSpaceWidth, align: headingAlign});";

			jsCode += "var lineColor = \"#AAAAAA\";";
			jsCode += "var bgColor = \"#FFFFFF\";";
			jsCode += "var bgColorWeekend = \"#E6E6E6\";";
			jsCode += "doc.font(\"Courier-Bold\");";
			jsCode += "doc.fontSize(10);";
			// The width is split into header.Length + 1 columns because Row draws the last header
			// cell two columns wide. With five header cells, each column is a sixth of the width.
			jsCode += "var colWidth = remainingSpaceWidth / " + (header.Length + 1) + ";";
			jsCode += "var colHeight = 18;";
			jsCode += "doc.lineWidth(1);";
			// The font's ascender is given per 1000 units of em, so it is scaled by the font size
			// to get points. yOffset then centres the text in the 18 pt cell.
			jsCode += "var ascenderHeight = doc._font.ascender / 1000 * doc._fontSize;";
			jsCode += "var yOffset = (colHeight - ascenderHeight) * 0.5;";

			// The first page's table starts at y 210, below the heading, and holds 17 lines
			// including the header. Later pages start at 77 and hold 24 lines.
			int top = 210;
			int pitch = 18;
			int linesOnPage = 17;
			int linesDone = 0;
			// This is the number of pages after the first: rows plus 5, less the 17 lines of the
			// first page, split into pages of 24. For example, 31 rows give ceil(19 / 24) = 1.
			int nPagesLeft = (int)Math.Ceiling(Math.Max(0, rows.Count + 5 - 17) / 24.0);

			jsCode += Row(header, top, "bgColorWeekend");
			linesDone++;
			jsCode += "doc.font(\"Courier\");";
			for (int r = 0; r < rows.Count; r++)
			{
				jsCode += Row(rows[r], top + linesDone * pitch, weekend[r] ? "bgColorWeekend" : "bgColor");
				linesDone++;
				// A page is added only while nPagesLeft allows it. Once none are left, further
				// rows keep going down the current page.
				if (linesDone == linesOnPage && nPagesLeft > 0)
				{
					jsCode += "doc.addPage();";
					linesDone = 0;
					top = 77;
					linesOnPage = 24;
					nPagesLeft--;
				}
			}
			// The summary needs a gap line and two rows. With fewer than 3 lines left and a page
			// still allowed, it moves to a new page with no gap; otherwise one blank line is
			// skipped.
			if (linesDone + 3 > linesOnPage && nPagesLeft > 0)
			{
				jsCode += "doc.addPage();";
				linesDone = 0;
				top = 77;
			}
			else
			{
				linesDone++;
			}

			// Summary
			jsCode += "doc.font(\"Courier-Bold\");";
			// Passing columns makes every cell one column wide, so the five summary cells fill
			// five of the header.Length + 1 columns.
			jsCode += Row(new[] { AppResources.TargetHoursPdfViewer, AppResources.ActualHoursPdfViewer, AppResources.OvertimeHoursPdfViewer, AppResources.HolidayAddTimeRecord, AppResources.IllnessAddTimeRecord }, top + linesDone * pitch, "bgColorWeekend", header.Length + 1);
			linesDone++;
			jsCode += "doc.font(\"Courier\");";
			jsCode += Row(new[] { item.DisplayTargetHours, item.DisplayNetHours, item.DisplayOvertimeHours, item.VacationDays().ToString(), item.IllnessDays().ToString() }, top + linesDone * pitch, "bgColor", header.Length + 1);

			// add page numbers
			jsCode += "var range = doc.bufferedPageRange();";
			jsCode += "doc.fontSize(12);";
			// bufferPages: true keeps every page switchable, so this loop can return to each page
			// and print "i/n" 50 pt above the 21 cm page bottom.
			jsCode += "for (var i = 0; i < range.count; i++) {doc.switchToPage(i); doc.text(\"" + JsEscape(AppResources.PagePdfViewer) + " \" + (i + 1) + \"/\" + range.count, marginLeft, cmToPt(21.0) - 50, {width: remainingSpaceWidth , align: \"center\"});}";
			return jsCode;
		}

		/// <summary>One table row at y; the last cell takes the width that is left over of columns.</summary>
		private static string Row(string[] cells, int y, string fillColor, int columns = 0)
		{
			var jsCode = "";
			for (int i = 0; i < cells.Length; i++)
			{
				string x = "marginLeft + " + i + " * colWidth";
				// Without columns, the last cell spans two columns to fill the extra one. With
				// five cells, the last one covers columns 4 and 5.
				string width = i == cells.Length - 1 && columns == 0 ? "2 * colWidth" : "colWidth";
				jsCode += $"doc.rect({x}, {y}, {width}, colHeight).fillAndStroke({fillColor}, lineColor);";
				jsCode += "doc.fillColor(\"#000000\");";
				// The doubled braces produce literal braces for the JavaScript options object.
				jsCode += $"doc.text(\"{JsEscape(cells[i])}\", {x}, {y} + yOffset, {{width: {width}, align: \"center\", ellipsis: true, height: colHeight}});";
			}
			return jsCode;
		}
	}
}
