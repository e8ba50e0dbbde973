namespace Time
{
    /// <summary>Work report of a project: the same per-employee report as for a task, over the project's records.</summary>
    public static class PdfForProject
    {
        public static string GenerateJsCode(ProjectModel item)
        {
            return PdfForQuest.GenerateJsCode(new QuestModel(new Quest { Name = item.Name }) { TimeRecords = item.TimeRecords });
        }
    }
}
