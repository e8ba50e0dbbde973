/*
 * Builds one string of JavaScript that draws a work report PDF for a quest: a heading with an
 * optional logo and address, a table of each user's time records, a per-user summary of rate,
 * hours and money, a total row and page numbers. The script calls methods on a doc object that
 * must exist where it runs. GenerateJsCode appends to the static jsCode field and tracks the
 * current row in p. It calls AddNewPageIfNeeded before each drawn row so rows wrap onto new pages.
 * CreateUserModels supplies the grouped, sorted users that both the table and the summary loop
 * over. All layout state is static, so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Time
{
    public static class PdfForQuest
    {
        /// <summary>
        /// True until the first page break; the first page allows fewer rows because the heading
        /// sits above the table.
        /// </summary>
        static bool isFirstPage;
        /// <summary>
        /// Row index on the current page; a row's top in points is calendarStart + p * 18.
        /// </summary>
        static int p;
        /// <summary>
        /// Y position in points of row 0 on the current page: 210 on the first page, 77 after a
        /// break.
        /// </summary>
        static int calendarStart;
        static string jsCode;
        public static void AddNewPageIfNeeded()
        {
            // Breaks at 17 rows on the first page and 24 on later ones. The test uses >= because
            // blank gap rows raise p without a check: p can go from 16 to 18 across a user gap and
            // the footer gap, and the next check still breaks. The last row on page one is p=16 at
            // 210+16*18=498; on later pages it is p=23 at 77+23*18=491.
            if ((isFirstPage && p >= 17) || (!isFirstPage && p >= 24))
            {
                if (isFirstPage)
                {
                    isFirstPage = false;
                }
                p = 0;
                // Later pages have no heading, so the table starts higher.
                calendarStart = 77;
                jsCode += "doc.addPage();";
            }
        }
        static string JsEscape(string text)
        {
            // Makes text fit inside a double-quoted JS string literal. Backslashes are handled
            // first so the escapes added afterward are not doubled; carriage returns are dropped
            // and newlines become \n. Returns null for null input, which callers use to detect
            // absent values.
            return text?.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
        }
        public static string GenerateJsCode(QuestModel item)
        {
            // Starts a fresh script and discards any output left from a previous call.
            jsCode = "function cmToPt(cm) {{var inches = cm / 2.54; return 72 * inches;}}";

            //Horizontal values
            jsCode += "var marginLeft = cmToPt(2.5);";
            jsCode += "var marginTop = cmToPt(2.7);";
            // Usable width is a 29.7 cm page width minus the 2.5 cm left margin and a 2.0 cm right
            // margin.
            jsCode += "var remainingSpaceWidth = cmToPt(29.7) - marginLeft - cmToPt(2.0);";
            jsCode += "var spaceBetweenCol = 0;";
            jsCode += "var nameWidth = remainingSpaceWidth;";
            //Time Records
            jsCode += "doc.font(\"Courier\");";
            jsCode += "doc.fontSize(10);";
            // Column widths are measured from sample strings in 10pt Courier, so each column fits
            // its widest expected value plus an x of padding on each side.
            jsCode += "var dateWidth = doc.widthOfString(\"x00.00.0000x\");";
            jsCode += "var timeWidth = doc.widthOfString(\"x00:00x-x00:00x\");";
            jsCode += "var hoursWidth = doc.widthOfString(\"x-000:00x\");";
            // The task column takes whatever width remains; with spaceBetweenCol at 0 the columns
            // touch.
            jsCode += "var taskWidth = remainingSpaceWidth - 3 * spaceBetweenCol - dateWidth - timeWidth - hoursWidth;";
            jsCode += "var xPosTime = marginLeft + dateWidth + spaceBetweenCol;";
            jsCode += "var xPosHours = xPosTime + timeWidth + spaceBetweenCol;";
            jsCode += "var xPosTask = xPosHours + hoursWidth + spaceBetweenCol;";
            jsCode += "var niceSpace = 1;";
            //For all Columns
            jsCode += "var colHeight = 18;";
            jsCode += "var lineColor = \"#AAAAAA\";";
            jsCode += "var fillColor = \"#FFFFFF\";";
            jsCode += "var fillColorDark = \"#E6E6E6\";";
            jsCode += "doc.lineWidth(1);";
            // Font metrics are per 1000 units, so this scales the ascender to points at the
            // current size; yOffset then centres the ascender within the 18pt row.
            jsCode += "var ascenderHeight = doc._font.ascender / 1000 * doc._fontSize;";
            jsCode += "var yOffset = (colHeight - ascenderHeight) * 0.5;";
            //Heading

            var textLogo = CPU.DefaultManager.Default?.Logo;
            var textAddress = JsEscape(CPU.DefaultManager.Default?.Address)?.Replace("\n", "\\n");
            jsCode += "var headingAlign = \"center\";";
            jsCode += "var marginToLogo = 0;";

            // When a logo or address sits at the left, the title moves to the right so they don't
            // overlap.
            if (textLogo != null || textAddress != null)
            {
                jsCode += "headingAlign = \"right\";";
            }

            jsCode += "doc.font(\"Courier-Bold\");";
            jsCode += "doc.fontSize(26);";
            jsCode += "doc.text(\"" + Resx.AppResources.WorkReportPdfViewerProject + "\", marginLeft, marginTop, {width: remainingSpaceWidth, align: headingAlign});";

            jsCode += "doc.font(\"Courier\");";
            jsCode += "doc.fontSize(20);";
            // The project name comes from the first time record in list order. With no records,
            // the default project text is used.
            jsCode += "doc.text(\"" + JsEscape(item.TimeRecords.FirstOrDefault()?.Project?.Name ?? Resx.AppResources.DefaultProjectAddTimeRecord) + " - " + JsEscape(item.Name) + "\", {width: remainingSpaceWidth, align: headingAlign, ellipsis: true, height: colHeight});";
            jsCode += "doc.fontSize(12);";

            //Logo
            if (textLogo != null)
            {
                jsCode += "doc.image(\"data:image/png;base64," + textLogo + "\", marginLeft, marginTop, {height: cmToPt(1.5)});";
                // Pushes the address below the 1.5 cm logo plus 10pt.
                jsCode += "marginToLogo = cmToPt(1.5) + 10;";
            }
            //Address
            if (textAddress != null)
            {
                jsCode += "var addressWidth = doc.widthOfString(\"" + textAddress + "\");";
                // The height is measured at the address's own width and then caps the text box.
                jsCode += "var addressHeight = doc.heightOfString(\"" + textAddress + "\", {width: addressWidth});";
                jsCode += "doc.text(\"" + textAddress + "\", marginLeft, marginTop + marginToLogo, {align: \"left\", width: remainingSpaceWidth, height: addressHeight, ellipsis: true});";
            }
            jsCode += "doc.fontSize(10);";

            //Table
            isFirstPage = true;
            p = 0;
            calendarStart = 210;
            var pitch = 18;


            // Users are ordered by name, and each user's records are in start-time order.
            List<UserModel> UserModels = CreateUserModels(item);

            foreach (UserModel uModel in UserModels)
            {
                AddNewPageIfNeeded();
                // The user header row is a shaded, full-width bar with the user's name.
                jsCode += String.Format("doc.rect(marginLeft, {0}, nameWidth, colHeight).fillAndStroke(fillColorDark, lineColor);", calendarStart + p * pitch);
                jsCode += "doc.fillColor(\"#000000\");";
                jsCode += String.Format("doc.text(\"{0}\", marginLeft + niceSpace, {1} + yOffset, {{width: nameWidth, align: \"left\", ellipsis: true, height: colHeight}});", JsEscape(uModel.User.Name), calendarStart + p * pitch);
                p++;

                foreach (TimeRecord tr in uModel.TimeRecords)
                {
                    // Checked before each row so that no row starts past the page limit.
                    AddNewPageIfNeeded();
                    // Uses the current culture's short date with a two-digit year; for example,
                    // dd.MM.yyyy becomes dd.MM.yy.
                    var dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern.Replace("yyyy", "yy");
                    jsCode += String.Format("doc.rect(marginLeft, {0}, dateWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                    jsCode += "doc.fillColor(\"#000000\");";
                    jsCode += String.Format("doc.text(\"{0}\", marginLeft, {1} + yOffset, {{width: dateWidth, align: \"center\"}});", tr.Start_Time.ToString(dateFormat), calendarStart + p * pitch);
                    jsCode += String.Format("doc.rect(xPosTime, {0}, timeWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                    jsCode += "doc.fillColor(\"#000000\");";
                    jsCode += String.Format("doc.text(\"{0}\", xPosTime, {1} + yOffset, {{width: timeWidth, align: \"center\"}});", tr.StartEndTimeString(), calendarStart + p * pitch);
                    jsCode += String.Format("doc.rect(xPosHours, {0}, hoursWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                    jsCode += "doc.fillColor(\"#000000\");";
                    // Worked time is end minus start minus pause; for example, 08:00 to 12:30 with
                    // a 0:30 pause gives four hours.
                    jsCode += String.Format("doc.text(\"{0}\", xPosHours, {1} + yOffset, {{width: hoursWidth, align: \"center\"}});", Time.CPU.DefaultManager.TimeSpanAsHHMMString(tr.End_Time - tr.Start_Time - tr.Pause), calendarStart + p * pitch);
                    jsCode += String.Format("doc.rect(xPosTask, {0}, taskWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                    jsCode += "doc.fillColor(\"#000000\");";
                    // A null description prints as ---, while an empty one prints blank.
                    jsCode += String.Format("doc.text(\"{0}\", xPosTask, {1} + yOffset, {{width: taskWidth, align: \"center\", ellipsis: true, height: colHeight}});", JsEscape(tr.Description) ?? "---", calendarStart + p * pitch);

                    p++;
                }

                // Leaves one empty row after each user's records.
                p++;
            }

            // A further empty row separates the table from the summary.
            p++;
            //Footer
            //Horizontal values
            jsCode += "var nameWidthShort = dateWidth + timeWidth + spaceBetweenCol;";
            jsCode += "var rateWidth = 125;";
            jsCode += "var allHoursWidth = 125;";
            // The rate and hours columns are fixed at 125pt, and the money column takes the
            // remaining width.
            jsCode += "var allMoneyWidth = remainingSpaceWidth - 3 * spaceBetweenCol - nameWidthShort - rateWidth - allHoursWidth;";

            jsCode += "var xPosAllHours = marginLeft + nameWidthShort + spaceBetweenCol + rateWidth + spaceBetweenCol;";
            jsCode += "var xPosAllMoney = xPosAllHours + allHoursWidth + spaceBetweenCol;";

            //Legend
            AddNewPageIfNeeded();
            jsCode += String.Format("doc.rect(marginLeft, {0}, remainingSpaceWidth, colHeight).fillAndStroke(fillColorDark, lineColor);", calendarStart + p * pitch);
            jsCode += "doc.fillColor(\"#000000\");";
            // Falls back to Constants.DefaultCurrency when there are no defaults or no currency is
            // set.
            var currency = (CPU.DefaultManager.Default?.Currency) ?? Constants.DefaultCurrency;
            jsCode += String.Format("doc.text(\"{0}\", marginLeft + niceSpace, {1} + yOffset, {{width: nameWidthShort, align: \"left\"}});", Resx.AppResources.EmployeePdfViewerProject, calendarStart + p * pitch);
            jsCode += String.Format("doc.text(\"{0} ({1})\", xPosHours, {2} + yOffset, {{width: rateWidth, align: \"right\", ellipsis: true, height: colHeight}});", Resx.AppResources.RatePdfViewerProject, currency, calendarStart + p * pitch);
            jsCode += String.Format("doc.text(\"{0}\", xPosAllHours, {1} + yOffset, {{width: allHoursWidth, align: \"right\"}});", Resx.AppResources.HoursAllTimeRecords, calendarStart + p * pitch);
            jsCode += String.Format("doc.text(\"{0} ({1})\", xPosAllMoney, {2} + yOffset, {{width: allMoneyWidth, align: \"right\", ellipsis: true, height: colHeight}});", Resx.AppResources.SumPdfViewerProject, currency, calendarStart + p * pitch);

            p++;
            //Users
            TimeSpan allTimeSum = TimeSpan.Zero;
            double SumSum = 0;
            foreach (UserModel uModel in UserModels)
            {
                // Grand totals are summed over the same users that are printed, so the total row
                // matches the listed rows.
                allTimeSum += uModel.Hours;
                SumSum += uModel.Sum;

                AddNewPageIfNeeded();
                jsCode += String.Format("doc.rect(marginLeft, {0}, nameWidthShort, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                jsCode += "doc.fillColor(\"#000000\");";
                jsCode += String.Format("doc.text(\"{0}\", marginLeft + niceSpace, {1} + yOffset, {{width: nameWidthShort, align: \"left\", ellipsis: true, height: colHeight}});", JsEscape(uModel.User.Name), calendarStart + p * pitch);
                jsCode += String.Format("doc.rect(xPosHours, {0}, rateWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                jsCode += "doc.fillColor(\"#000000\");";
                // Formatted with two decimals, using the current culture's decimal separator.
                jsCode += String.Format("doc.text(\"{0}\", xPosHours, {1} + yOffset, {{width: rateWidth, align: \"right\"}});", uModel.User.Rate.ToString("0.00"), calendarStart + p * pitch);
                jsCode += String.Format("doc.rect(xPosAllHours, {0}, allHoursWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                jsCode += "doc.fillColor(\"#000000\");";
                jsCode += String.Format("doc.text(\"{0}\", xPosAllHours, {1} + yOffset, {{width: allHoursWidth, align: \"right\"}});", uModel.HoursDisplay(), calendarStart + p * pitch);
                jsCode += String.Format("doc.rect(xPosAllMoney, {0}, allMoneyWidth, colHeight).fillAndStroke(fillColor, lineColor);", calendarStart + p * pitch);
                jsCode += "doc.fillColor(\"#000000\");";
                jsCode += String.Format("doc.text(\"{0}\", xPosAllMoney, {1} + yOffset, {{width: allMoneyWidth, align: \"right\"}});", uModel.SumDisplay(), calendarStart + p * pitch);

                p++;
            }

            //Total
            AddNewPageIfNeeded();
            // The total row is bold; the font is set back to regular afterward so the page numbers
            // are not bold.
            jsCode += "doc.font(\"Courier-Bold\");";
            jsCode += String.Format("doc.rect(marginLeft, {0}, remainingSpaceWidth, colHeight).fillAndStroke(fillColorDark, lineColor);", calendarStart + p * pitch);
            jsCode += "doc.fillColor(\"#000000\");";
            jsCode += String.Format("doc.text(\"{0}\", marginLeft + niceSpace, {1} + yOffset, {{width: remainingSpaceWidth, align: \"left\"}});", Resx.AppResources.TotalPdfViewerProject, calendarStart + p * pitch);
            jsCode += String.Format("doc.text(\"{0}\", xPosAllHours, {1} + yOffset, {{width: allHoursWidth, align: \"right\"}});", CPU.DefaultManager.TimeSpanAsHHMMString(allTimeSum), calendarStart + p * pitch);
            jsCode += String.Format("doc.text(\"{0}\", xPosAllMoney, {1} + yOffset, {{width: allMoneyWidth, align: \"right\"}});", SumSum.ToString("0.00"), calendarStart + p * pitch);

            jsCode += "doc.font(\"Courier\");";
            //Page Count
            jsCode += "var range = doc.bufferedPageRange();";
            jsCode += "doc.fontSize(12);";
            // Each page gets the label with i/n, centred 50pt above the point 21 cm from the top.
            jsCode += "for (var i = 0; i < range.count; i++) {doc.switchToPage(i); doc.text(\"" + Resx.AppResources.PagePdfViewer + " \" + (i + 1) + \"/\" + range.count, marginLeft, cmToPt(21.0) - 50, {width: remainingSpaceWidth , align: \"center\"});}";

            return jsCode;
        }
        public static List<UserModel> CreateUserModels(QuestModel item)
        {
            List<UserModel> UserModels = new List<UserModel>();
            // Iterating the records by start time leaves each user's list in time order.
            foreach (TimeRecord timeRecord in item.TimeRecords.OrderBy(x => x.Start_Time))
            {
                // Groups records by matching each existing model's User.Id against the record's
                // User_Id. The first record for a user supplies the User object for that model.
                if (!UserModels.Exists(x => x.User.Id == timeRecord.User_Id))
                {
                    UserModel userModel = new UserModel(timeRecord.User);
                    userModel.TimeRecords.Add(timeRecord);
                    UserModels.Add(userModel);
                }
                else
                {
                    UserModels.Find(x => x.User.Id == timeRecord.User_Id).TimeRecords.Add(timeRecord);
                }
            }
            // OrderBy is stable, so users with equal names keep the order in which they first
            // appeared. An empty record list yields an empty list.
            return UserModels.OrderBy(x => x.User.Name).ToList();
        }
    }
}
