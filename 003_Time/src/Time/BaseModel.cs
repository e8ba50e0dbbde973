/*
 * Defines the shared base for the app's data records and the exception types used to report
 * validation errors. BaseModel maps its id, version, archived flag and timestamps to lowercase
 * JSON names. A serialization hook gives a record without an id a new GUID and fresh creation and
 * update times; otherwise it only refreshes the update time. Each exception class takes its
 * message from the localized app resources, so its text follows the current UI language rather
 * than being fixed in code.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace Time
{
    /// <summary>
    /// Base for every model stored through ModelManager&lt;T&gt;, which requires T to derive from
    /// this class and reads Id to decide between insert and update.
    /// </summary>
    public class BaseModel
    {
        /// <summary>
        /// Null until the record is first serialized or assigned, and a null Id is what marks a
        /// record as new.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// The Mobile Services Version attribute marks this as the concurrency token, so the server
        /// can reject an update made against an outdated copy.
        /// </summary>
        [Version]
        public string Version { get; set; }

        /// <summary>
        /// Serialized as "archived"; ModelManager's AutoSync reads this flag on the Default record.
        /// </summary>
        [JsonProperty(PropertyName = "archived")]
        public bool Archived { get; set; }

        [JsonProperty(PropertyName = "created_at")]
        public DateTime Created_At { get; set; }

        [JsonProperty(PropertyName = "updated_at")]
        public DateTime Updated_At { get; set; }

        /// <summary>
        /// Runs just before Json.NET, or any serializer that honors OnSerializing, writes the
        /// object, so ids and timestamps are stamped at save time rather than at construction.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext ctx)
        {
            // Uses the same null-Id test that ModelManager.SaveTaskAsync uses to choose between
            // insert and update.
            if (Id == null)
            {
                Id = Guid.NewGuid().ToString();
                // Uses UTC so timestamps compare correctly across devices and the server
                // regardless of time zone.
                Created_At = DateTime.UtcNow;
                // Copies Created_At instead of reading the clock again, so a brand-new record has
                // identical creation and update times.
                Updated_At = Created_At;
            }
            else
            {
                // An existing record keeps its Created_At and only gets a new Updated_At.
                Updated_At = DateTime.UtcNow;
            }
        }
    }



    /// <summary>
    /// Each exception below has only a parameterless constructor, and its message comes from the
    /// same-named AppResources entry.
    /// </summary>
    public class UserNameException : Exception
    {
        public UserNameException() : base(Time.Resx.AppResources.UserNameException) { }
    }

    public class UserNameTooLongException : Exception
    {
        public UserNameTooLongException() : base(Time.Resx.AppResources.UserNameTooLongException) { }
    }

    public class UserWorkTimeModelException : Exception
    {
        public UserWorkTimeModelException() : base(Time.Resx.AppResources.UserWorkTimeModelException) { }
    }

    public class UserEmailException : Exception
    {
        public UserEmailException() : base(Time.Resx.AppResources.UserEmailException) { }
    }

    public class UserEmailTooLongException : Exception
    {
        public UserEmailTooLongException() : base(Time.Resx.AppResources.UserEmailTooLongException) { }
    }

    public class UserPasswordLengthException : Exception
    {
        public UserPasswordLengthException() : base(Time.Resx.AppResources.UserPasswordLengthException) { }
    }

    public class UserPasswordComplexityException : Exception
    {
        public UserPasswordComplexityException() : base(Time.Resx.AppResources.UserPasswordComplexityException) { }
    }

    public class UserPasswordTooLongException : Exception
    {
        public UserPasswordTooLongException() : base(Time.Resx.AppResources.UserPasswordTooLongException) { }
    }

    public class UserNameNotUniqueException : Exception
    {
        public UserNameNotUniqueException() : base(Time.Resx.AppResources.UserNameNotUniqueException) { }
    }

    public class UserEmailNotUniqueException : Exception
    {
        public UserEmailNotUniqueException() : base(Time.Resx.AppResources.UserEmailNotUniqueException) { }
    }

    public class ProjectNameException : Exception
    {
        public ProjectNameException() : base(Time.Resx.AppResources.ProjectNameException) { }
    }

    public class ProjectNameTooLongException : Exception
    {
        public ProjectNameTooLongException() : base(Time.Resx.AppResources.ProjectNameTooLongException) { }
    }

    public class ProjectNameNotUniqueException : Exception
    {
        public ProjectNameNotUniqueException() : base(Time.Resx.AppResources.ProjectNameNotUniqueException) { }
    }

    public class QuestNameException : Exception
    {
        public QuestNameException() : base(Time.Resx.AppResources.QuestNameException) { }
    }

    public class QuestNameTooLongException : Exception
    {
        public QuestNameTooLongException() : base(Time.Resx.AppResources.QuestNameTooLongException) { }
    }

    public class QuestNameNotUniqueException : Exception
    {
        public QuestNameNotUniqueException() : base(Time.Resx.AppResources.QuestNameNotUniqueException) { }
    }

    public class WorkTimeModelNameException : Exception
    {
        public WorkTimeModelNameException() : base(Time.Resx.AppResources.WorkTimeModelNameException) { }
    }

    public class WorkTimeModelNameTooLongException : Exception
    {
        public WorkTimeModelNameTooLongException() : base(Time.Resx.AppResources.WorkTimeModelNameTooLongException) { }
    }

    public class WorkTimeModelNameNotUniqueException : Exception
    {
        public WorkTimeModelNameNotUniqueException() : base(Time.Resx.AppResources.WorkTimeModelNameNotUniqueException) { }
    }

    public class WorkTimeModelFormatException : Exception
    {
        public WorkTimeModelFormatException() : base(Time.Resx.AppResources.WorkTimeModelFormatException) { }
    }

    public class TimeRecordEndBeforeStartException : Exception
    {
        public TimeRecordEndBeforeStartException() : base(Time.Resx.AppResources.TimeRecordEndBeforeStartException) { }
    }

    public class TimeRecordSpecialDayException : Exception
    {
        public TimeRecordSpecialDayException() : base(Time.Resx.AppResources.TimeRecordSpecialDayException) { }
    }
}
