using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Something whose run covers a period that can be set
    /// </summary>
    public interface IPeriodDefinition
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        void SetPeriod(DateTime startDate, DateTime endDate);
    }
}
