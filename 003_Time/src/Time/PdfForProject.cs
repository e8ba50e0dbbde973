using System.Linq;

namespace Time
{
    /// <summary>Work report of a project: the per-employee report of PdfForQuest over all the project's records, headed by the project and its tasks.</summary>
    public static class PdfForProject
    {
        public static string GenerateJsCode(ProjectModel item)
        {
            string tasks = string.Join(", ", item.TimeRecords.Select(r => r.QuestNameString()).Distinct());
            return PdfForQuest.GenerateJsCode(new QuestModel(new Quest { Name = tasks }) { TimeRecords = item.TimeRecords });
        }
    }
}
