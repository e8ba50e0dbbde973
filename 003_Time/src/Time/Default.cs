/*
 * Holds one record of default settings, serialized with Newtonsoft.Json under snake_case names and
 * inheriting any shared fields from BaseModel. Each property maps to exactly one JSON key through
 * its JsonProperty attribute, so renaming a C# property leaves the wire format unchanged. The
 * plural time fields are plain strings, while the singular ones are TimeSpan values.
 */
using System;
using Newtonsoft.Json;

namespace Time
{
	public class Default : BaseModel
	{
		[JsonProperty(PropertyName = "start_times")]
		public string Start_Times { get; set; }
		[JsonProperty(PropertyName = "end_times")]
		public string End_Times { get; set; }
		[JsonProperty(PropertyName = "pauses")]
		public string Pauses { get; set; }
		[JsonProperty(PropertyName = "minute_interval")]
		public int Minute_Interval { get; set; }
		[JsonProperty(PropertyName = "start_time")]
		public TimeSpan? Start_Time { get; set; }
		[JsonProperty(PropertyName = "end_time")]
		public TimeSpan? End_Time { get; set; }
		[JsonProperty(PropertyName = "pause")]
		public TimeSpan Pause { get; set; }
		/// <summary>
		/// Restricted and Round default to false when the JSON omits them.
		/// </summary>
		[JsonProperty(PropertyName = "restricted")]
		public bool Restricted { get; set; }
		[JsonProperty(PropertyName = "round")]
		public bool Round { get; set; }
		[JsonProperty(PropertyName = "logo")]
		public string Logo { get; set; }
		[JsonProperty(PropertyName = "address")]
		public string Address { get; set; }
		[JsonProperty(PropertyName = "currency")]
		public string Currency { get; set; }
		[JsonProperty(PropertyName = "font")]
		public string Font { get; set; }
		[JsonProperty(PropertyName = "filter_start")]
		public string Filter_Start { get; set; }
		[JsonProperty(PropertyName = "filter_end")]
		public string Filter_End { get; set; }
		[JsonProperty(PropertyName = "user_id")]
		public string User_Id { get; set; }

	}
}
