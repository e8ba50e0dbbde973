using System;

namespace TIME.DataTypes.Metadata {
    /// <summary>
    /// Base for attributes that denote allowed time steps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple=true)]
    public class AllowedTimeStepAttribute : Attribute {
    }

    /// <summary>
    /// Attribute for determining if the class or property can have a monthly time step (or less).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple = true)]
    public class MonthlyTimeStepAttribute : AllowedTimeStepAttribute {}

    /// <summary>
    /// Attribute for determining if a class or property can have a daily time step (or less).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple = true)]
    public class DailyTimeStepAttribute : AllowedTimeStepAttribute {}

    /// <summary>
    /// Attribute for determining if a class or property can have an annual time step.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        AllowMultiple = true)]
    public class AnnualTimeStepAttribute : AllowedTimeStepAttribute {}
}
