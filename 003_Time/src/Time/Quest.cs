/*
 * A named model whose Name maps to JSON "name" and serves as its display text.
 */
using Newtonsoft.Json;

namespace Time
{
	public class Quest: BaseModel
	{
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		public override string ToString (){
			return Name;
		}
	}
}
