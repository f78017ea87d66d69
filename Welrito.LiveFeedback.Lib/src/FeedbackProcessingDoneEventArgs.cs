using System;
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.LiveFeedback.Lib
{
	/// <summary>
	/// Event arguments for the event that a 
	/// <see cref="ILiveFeedback"/> finishes processing.
	/// </summary>
	public class FeedbackProcessingDoneEventArgs
	{
		private readonly ILiveFeedback _liveFeedback;
		private readonly Guid _trackId;
		private readonly int _assessedBpm;
		/// <summary>
		/// A null exception is what marks the run as successful; ResultValid reads only this field.
		/// </summary>
		private readonly Exception _processingException;

		/// <summary>
		/// Gets the <see cref="ILiveFeedback"/>.
		/// </summary>
		public ILiveFeedback LiveFeedback
		{
			get { return _liveFeedback; }
		}

		/// <summary>
		/// Gets the id of the track that that was processed by LiveFeedback.
		/// </summary>
		public Guid TrackId
		{
			get { return _trackId; }
		}

		/// <summary>
		/// Gets the assessed BPM.
		/// </summary>
		public int AssessedBpm
		{
			get { return _assessedBpm; }
		}

		/// <summary>
		/// Gets whether the processing resulted in a valid result.
		/// </summary>
		public bool ResultValid
		{
			// Valid means only that no exception was recorded; AssessedBpm is not checked, so a
			// run can be valid with any BPM value.
			get { return ProcessingException == null; }
		}

		/// <summary>
		/// Gets an <see cref="Exception"/> that occurred during processing.
		/// </summary>
		public Exception ProcessingException
		{
			get { return _processingException; }
		}

		/// <summary>
		/// Constructs the event arguments object.
		/// </summary>
		/// <param name="liveFeedback">The <see cref="ILiveFeedback"/> instance
		/// whose processing finished.</param>
		/// <param name="trackId">The id of the track that that was processed by LiveFeedback.</param>
		/// <param name="assessedBpm">The assessed BPM.</param>
		/// <param name="processingException">An <see cref="Exception"/> that occurred
		/// during processing.</param>
		public FeedbackProcessingDoneEventArgs(ILiveFeedback liveFeedback, Guid trackId, int assessedBpm, Exception processingException = null)
		{
			// No argument is checked for null, so LiveFeedback can be null and consumers must test
			// it themselves.
			_liveFeedback = liveFeedback;
			_trackId = trackId;
			_assessedBpm = assessedBpm;
			_processingException = processingException;
		}
	}
}
