/*
 * Holds a named set of seven durations, one per weekday, mapped to lowercase JSON keys so
 * Newtonsoft.Json can read and write it; ToString yields the name.
 */
using System;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace Time
{
    public class WorkTimeModel : BaseModel
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// A weekday key missing from the JSON leaves its property at TimeSpan.Zero.
        /// </summary>
        [JsonProperty(PropertyName = "monday")]
        public TimeSpan Monday { get; set; }

        [JsonProperty(PropertyName = "tuesday")]
        public TimeSpan Tuesday { get; set; }

        [JsonProperty(PropertyName = "wednesday")]
        public TimeSpan Wednesday { get; set; }

        [JsonProperty(PropertyName = "thursday")]
        public TimeSpan Thursday { get; set; }

        [JsonProperty(PropertyName = "friday")]
        public TimeSpan Friday { get; set; }

        [JsonProperty(PropertyName = "saturday")]
        public TimeSpan Saturday { get; set; }

        [JsonProperty(PropertyName = "sunday")]
        public TimeSpan Sunday { get; set; }

        /// <summary>
        /// Returns Name unchanged, so null when no name is set.
        /// </summary>
        public override string ToString() => this.Name;
    }
}
