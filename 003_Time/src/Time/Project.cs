/*
 * A project that time records are booked to, read from and written to JSON under "name".
 */
using Newtonsoft.Json;

namespace Time
{
	public class Project : BaseModel
	{
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		public override string ToString() => Name;
	}
}
