/*
 * A user record whose properties are mapped by JsonProperty to snake_case JSON names. It refers to
 * its work time model and rule by string ids, and holds a resolved WorkTimeModel that is excluded
 * from serialisation.
 */
using Newtonsoft.Json;

namespace Time
{
    public class User : BaseModel
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "local_password")]
        public string LocalPassword { get; set; }

        [JsonProperty(PropertyName = "admin")]
        public bool Admin { get; set; }

        [JsonProperty(PropertyName = "owner")]
        public bool Owner { get; set; }

        [JsonProperty(PropertyName = "photo")]
        public string Photo { get; set; }

        [JsonProperty(PropertyName = "rate")]
        public double Rate { get; set; }

        [JsonProperty(PropertyName = "work_time_model_id")]
        public string Work_Time_Model_Id { get; set; }

        [JsonProperty(PropertyName = "rule_id")]
        public string Rule_Id { get; set; }

        /// <summary>
        /// Not filled from JSON, so it stays null until code sets it; TimeRecordModel then finds no
        /// model for this user and uses zero targets.
        /// </summary>
        [JsonIgnore]
        public WorkTimeModel WorkTimeModel { get; set; }

        /// <summary>
        /// Lists and pickers that call ToString show the user's name.
        /// </summary>
        public override string ToString() => Name;
    }
}
