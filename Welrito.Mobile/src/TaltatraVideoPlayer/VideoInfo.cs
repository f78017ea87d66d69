/*
 * Describes one video to play: its source, display and playback options, an optional start offset
 * and an optional duration. Every property is fixed at construction except the start offset, which
 * ResetInitialTimePlay sets back to zero. Equality and hashing ignore IsAutoContinue and
 * InitialTimePlay, so two descriptions that differ only in where playback starts count as the same
 * video.
 */
using System;

namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public class VideoInfo : IEquatable<VideoInfo>
    {
        public Uri SourceUri { get; }
        public bool ShowNativeControls { get; }
        public AspectRatio AspectRatio { get; }
        public bool AutoPlay { get; }
        public VideoRepeatMode RepeatMode { get; }
        public bool IsAutoContinue { get; } = false;
        public TimeSpan InitialTimePlay { get; private set; } = TimeSpan.Zero;
        public TimeSpan? Duration { get; } = null;

        public VideoInfo(
            Uri sourceUri, 
            bool showNativeControls,
            AspectRatio aspectRatio,
            bool autoPlay,
            VideoRepeatMode repeatMode,
            bool isAutoContinue = false,
            TimeSpan? initialTimePlay = null,
            TimeSpan? duration = null)
        {
            SourceUri = sourceUri;
            ShowNativeControls = showNativeControls;
            AspectRatio = aspectRatio;
            AutoPlay = autoPlay;
            RepeatMode = repeatMode;
            IsAutoContinue = isAutoContinue;
            // A missing start offset becomes zero, so passing null gives 00:00:00.
            InitialTimePlay = initialTimePlay ?? TimeSpan.Zero;
            Duration = duration;
        }

        public void ResetInitialTimePlay()
        {
            InitialTimePlay = new TimeSpan();
        }

        public bool Equals(VideoInfo other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            
            // Duration counts only when both sides agree on having one: two null durations match,
            // but 30s against null or against 45s does not.
            return  
                Equals(SourceUri, other.SourceUri) &&
                ShowNativeControls == other.ShowNativeControls &&
                AspectRatio == other.AspectRatio &&
                AutoPlay == other.AutoPlay &&
                RepeatMode == other.RepeatMode &&
                Duration.HasValue == other.Duration.HasValue &&
                (!Duration.HasValue || Duration.GetValueOrDefault() == other.Duration.GetValueOrDefault());
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so a subclass instance never equals a plain
            // VideoInfo even when all fields match.
            return obj.GetType() == GetType() && Equals((VideoInfo) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplies by 397 and XORs in each field; overflow wraps inside unchecked.
                // Duration is left out, and since equal objects also agree on every hashed field,
                // they still get equal hashes.
                var hashCode = SourceUri != null ? SourceUri.GetHashCode() : 0;

                // ReSharper disable once NonReadonlyMemberInGetHashCode Following generated code from ReSharper, see  https://stackoverflow.com/a/30758064
                hashCode = (hashCode * 397) ^ ShowNativeControls.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)AspectRatio;
                // ReSharper disable once NonReadonlyMemberInGetHashCode
                hashCode = (hashCode * 397) ^ AutoPlay.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)RepeatMode;
                return hashCode;
            }
        }

        public static bool operator ==(VideoInfo left, VideoInfo right)
        {
            // The static object.Equals returns true for two nulls and false for one null before
            // reaching the typed Equals, so neither operator throws on null.
            return Equals(left, right);
        }

        public static bool operator !=(VideoInfo left, VideoInfo right)
        {
            return !Equals(left, right);
        }
    }
}
