using System;

namespace Com.Taltatra.Exoplayerslim
{
	/// <summary>
	/// Managed ExoPlayerSlimListener that hands each player event to the delegate set for it; an
	/// event whose delegate is not set is dropped.
	/// </summary>
	public class ExoPlayerDelegatingListener : global::Java.Lang.Object, IExoPlayerSlimListener
	{
		public Action<global::Java.Lang.Exception> PlayerErrorHandler { get; set; }

		public Action<int> PlaybackStateChangedHandler { get; set; }

		public Action<bool> PlayingChangedHandler { get; set; }

		public void OnIsPlayingChanged (bool isPlaying) => PlayingChangedHandler?.Invoke (isPlaying);

		public void OnPlaybackStateChanged (int playbackState) => PlaybackStateChangedHandler?.Invoke (playbackState);

		public void OnPlayerError (global::Java.Lang.Exception error) => PlayerErrorHandler?.Invoke (error);
	}
}
