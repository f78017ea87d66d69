#nullable disable

using System;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ChallengeEntryResultCreationRequest. </summary>
    public partial class ChallengeEntryResultCreationRequest
    {
        /// <summary> Initializes a new instance of ChallengeEntryResultCreationRequest. </summary>
        /// <param name="challengeEntryId"> The challenge entry id. </param>
        /// <param name="assessedBpm"> The assessed bpm. </param>
        /// <param name="isPracticeMode"> Indicates, whether the result was assessed in practice mode or in real challenge execution. Practice mode results will never impact personal scores or the leaderboard. </param>
        /// <param name="overallScore"> The overall score. </param>
        /// <param name="playedSeconds"> The played seconds. </param>
        /// <param name="finishedSong"> Indicates, whether the entire song was played or the recording was aborted by the user. Once a song was completely played, the score of the challenge will be marked as completed, otherwise only the score is recorded. </param>
        public ChallengeEntryResultCreationRequest(Guid challengeEntryId, int assessedBpm, bool isPracticeMode, double overallScore, int playedSeconds, bool finishedSong)
        {
            // Public constructor for required fields only. The optional scores and OperationId
            // stay null, so they are left unset until a caller assigns them.
            ChallengeEntryId = challengeEntryId;
            AssessedBpm = assessedBpm;
            IsPracticeMode = isPracticeMode;
            OverallScore = overallScore;
            PlayedSeconds = playedSeconds;
            FinishedSong = finishedSong;
        }

        /// <summary> Initializes a new instance of ChallengeEntryResultCreationRequest. </summary>
        /// <param name="challengeEntryId"> The challenge entry id. </param>
        /// <param name="assessedBpm"> The assessed bpm. </param>
        /// <param name="isPracticeMode"> Indicates, whether the result was assessed in practice mode or in real challenge execution. Practice mode results will never impact personal scores or the leaderboard. </param>
        /// <param name="intonationScore"> The intonation score. </param>
        /// <param name="rhythmScore"> The rhythm score. </param>
        /// <param name="overallScore"> The overall score. </param>
        /// <param name="qualityScore"> The quality score. </param>
        /// <param name="operationId"> The operation id. </param>
        /// <param name="playedSeconds"> The played seconds. </param>
        /// <param name="finishedSong"> Indicates, whether the entire song was played or the recording was aborted by the user. Once a song was completely played, the score of the challenge will be marked as completed, otherwise only the score is recorded. </param>
        internal ChallengeEntryResultCreationRequest(Guid challengeEntryId, int assessedBpm, bool isPracticeMode, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, Guid? operationId, int playedSeconds, bool finishedSong)
        {
            // Internal constructor used by the deserializers. It sets the optional values
            // directly, including explicit nulls, so a round trip keeps them as read.
            ChallengeEntryId = challengeEntryId;
            AssessedBpm = assessedBpm;
            IsPracticeMode = isPracticeMode;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            OverallScore = overallScore;
            QualityScore = qualityScore;
            OperationId = operationId;
            PlayedSeconds = playedSeconds;
            FinishedSong = finishedSong;
        }

        /// <summary> The challenge entry id. </summary>
        public Guid ChallengeEntryId { get; set; }
        /// <summary> The assessed bpm. </summary>
        public int AssessedBpm { get; set; }
        /// <summary> Indicates, whether the result was assessed in practice mode or in real challenge execution. Practice mode results will never impact personal scores or the leaderboard. </summary>
        public bool IsPracticeMode { get; set; }
        /// <summary> The intonation score. </summary>
        public double? IntonationScore { get; set; }
        /// <summary> The rhythm score. </summary>
        public double? RhythmScore { get; set; }
        /// <summary> The overall score. </summary>
        public double OverallScore { get; set; }
        /// <summary> The quality score. </summary>
        public double? QualityScore { get; set; }
        /// <summary> The operation id. </summary>
        public Guid? OperationId { get; set; }
        /// <summary> The played seconds. </summary>
        public int PlayedSeconds { get; set; }
        /// <summary> Indicates, whether the entire song was played or the recording was aborted by the user. Once a song was completely played, the score of the challenge will be marked as completed, otherwise only the score is recorded. </summary>
        public bool FinishedSong { get; set; }
    }
}
