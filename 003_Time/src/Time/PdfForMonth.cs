using System.Collections.Generic;
using Time.Resx;

namespace Time
{
    /// <summary>Simple working-time report of a month: one line per record with its time, pause and net hours.</summary>
    public static class PdfForMonth
    {
        public static string GenerateJsCode(TimeRecordModel item, List<GroupedTimeRecordModel> group, string dateString)
        {
            var lines = new List<string>();
            foreach (TimeRecord record in item.TimeRecords)
                lines.Add(record.Start_Time.ToString("d") + "  " + record.StartEndTimeString() + "  " + record.PauseString() + "  " + record.DurationString() + "  " + record.ProjectNameString());
            return Report(dateString, lines, item);
        }

        internal static string Report(string dateString, List<string> lines, TimeRecordModel total)
        {
            string js = "doc = new PDFDocument({size: \"A4\", margin: 0, bufferPages: true});";
            js += "stream = doc.pipe(blobStream());";
            js += "function cmToPt(cm) {var inches = cm / 2.54; return 72 * inches;}";
            js += "var marginLeft = cmToPt(2.5);";
            js += "doc.font(\"Courier-Bold\");doc.fontSize(20);";
            js += "doc.text(\"" + Escape(AppResources.WorkingTimesReportPdfViewer) + "\", marginLeft, cmToPt(2.5));";
            js += "doc.font(\"Courier\");doc.fontSize(14);";
            js += "doc.text(\"" + Escape(CPU.DefaultManager.PuppetUser?.Name) + "\");";
            js += "doc.text(\"" + Escape(dateString) + "\");";
            js += "doc.moveDown();doc.fontSize(10);";
            foreach (string line in lines)
                js += "doc.text(\"" + Escape(line) + "\");";
            js += "doc.moveDown();";
            js += "doc.text(\"" + Escape(AppResources.TargetHoursPdfViewer + ": " + total.DisplayTargetHours + "  " + AppResources.ActualHoursPdfViewer + ": " + total.DisplayNetHours + "  " + AppResources.OvertimeHoursPdfViewer + ": " + total.DisplayOvertimeHours) + "\");";
            return js;
        }

        static string Escape(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
        }
    }
}
