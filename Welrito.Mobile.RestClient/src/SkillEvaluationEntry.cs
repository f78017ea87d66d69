namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Defines a record of the results of a user's skill assessment.
    /// </summary>
    public class SkillEvaluationEntry
    {
        /// <summary>
        /// Initializes a new instance of the SkillEvaluationEntry class.
        /// </summary>
        public SkillEvaluationEntry() { }

        /// <summary>
        /// Initializes a new instance of the SkillEvaluationEntry class.
        /// </summary>
        public SkillEvaluationEntry(int? levelEntryNumber = default(int?), string musicXml = default(string))
        {
            // Both values are optional and never validated; MusicXml is kept as raw text and is
            // not parsed here.
            LevelEntryNumber = levelEntryNumber;
            MusicXml = musicXml;
        }

        /// <summary>
        /// Gets or sets the number of the level entry for a title
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "levelEntryNumber")]
        public int? LevelEntryNumber { get; set; }

        /// <summary>
        /// Gets or sets the MusicXml Music Score.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "musicXml")]
        public string MusicXml { get; set; }
    }
}
