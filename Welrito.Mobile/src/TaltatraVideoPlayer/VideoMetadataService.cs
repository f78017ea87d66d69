using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.TaltatraVideoPlayer
{
    /// <summary>
    /// Resolves video length, summing HLS segment durations itself and leaving every other format
    /// to the native service.
    /// </summary>
    public class VideoMetadataService : IVideoMetadataService
    {
        /// <summary>
        /// Caps how many nested master playlists are followed; at depth 3 the native service is
        /// asked instead.
        /// </summary>
        private const int MaxDepth = 3;
        private const string StreamInfo = "#EXT-X-STREAM-INF:";
        private const string DurationInfo = "#EXTINF:";
        
        private readonly INativeVideoMetadataService _nativeVideoMetadataService;
        private readonly IFileDownloadManager _fileDownloadManager;
        private readonly Logger _logger;
        
        public VideoMetadataService(INativeVideoMetadataService nativeVideoMetadataService, IFileDownloadManager fileDownloadManager)
        {
            _nativeVideoMetadataService = nativeVideoMetadataService;
            _fileDownloadManager = fileDownloadManager;
            
            _logger = LogManager.GetCurrentClassLogger();
        }

        public Task<TimeSpan?> GetVideoDurationAsync(Uri videoUrl)
        {
            return GetM3U8VideoDurationAsync(videoUrl, 0);
        }

        private async Task<TimeSpan?> GetM3U8VideoDurationAsync(Uri videoUrl, int currentDepth)
        {
            // We only deal with local m3u8 duration calculation, other Mime-Types should be left to the video player.
            if (currentDepth >= MaxDepth || Path.GetExtension(videoUrl.LocalPath) != ".m3u8")
            {
                return _nativeVideoMetadataService.GetVideoDuration(videoUrl);
            }

            // Download the file from the given URI
            var byteResponse = await _fileDownloadManager.DownloadFileFromUrlAsync(videoUrl.ToString());
            
            // Convert the byte array response to a StreamReader
            using var byteResponseStream = new MemoryStream(byteResponse);
            using var streamReader = new StreamReader(byteResponseStream);
            // Read each line of the stream in order to get the URIs of the next video file...
            var contentLines = new List<string>();
            var nextContentLine = await streamReader.ReadLineAsync();

            while (nextContentLine is not null)
            {
                contentLines.Add(nextContentLine);
                nextContentLine = await streamReader.ReadLineAsync();
            }

            TimeSpan? totalvideoDuration = await CalculateTotalDuration(videoUrl, contentLines.ToArray(), currentDepth);

            // A null total falls back to the native duration.
            return totalvideoDuration ?? _nativeVideoMetadataService.GetVideoDuration(videoUrl);
        }

        /// <summary>
        /// Calculates the total video duration from m3u8 content lines.
        /// </summary>
        /// <param name="videoUrl">Calculate the total video duration for.</param>
        /// <param name="contentLines">The lines of content from the downloaded m3u8 file.</param>
        /// <param name="currentDepth">The current nesting depth of the playlist being resolved.</param>
        /// <returns>Returns the total video duration from m3u8 content lines.</returns>
        private Task<TimeSpan?> CalculateTotalDuration(Uri videoUrl, string[] contentLines, int currentDepth)
        {
            // A media playlist with segment entries is summed directly. Unparsable entries count
            // as zero, e.g. "#EXTINF:4.5," and "#EXTINF:bad," give 4.5 s.
            if (contentLines.Any(line => line.StartsWith(DurationInfo)))
            {
                return Task.FromResult((TimeSpan?)TimeSpan.FromMilliseconds(contentLines
                    .Where(line => line.StartsWith(DurationInfo))
                    .Sum((line) => (TryParseDuration(line, out double seconds) ? seconds : 0) * 1000)));
            }

            // Only the first variant stream is followed, assuming every variant has the same
            // length.
            for (int i = 0; i < contentLines.Length; i++)
            {
                if (contentLines[i].StartsWith(StreamInfo))
                {
                    // The variant's URI must be on the line after the tag.
                    if (i + 1 >= contentLines.Length)
                    {
                        _logger.Warn("Invalid video URL format, expected URL after #EXT-X-STREAM-INF: tag");
                        return Task.FromResult(_nativeVideoMetadataService.GetVideoDuration(videoUrl));
                    }

                    string firstVideoOfPlaylistUrl = GetFirstVideoOfPlaylist(videoUrl, contentLines[i + 1]);
                    return GetM3U8VideoDurationAsync(new Uri(firstVideoOfPlaylistUrl), currentDepth + 1);
                }
            }
            
            return Task.FromResult(_nativeVideoMetadataService.GetVideoDuration(videoUrl));
        }

        /// <summary>
        /// Strips the tag and commas, so a title after the comma must be absent or the parse fails.
        /// Invariant culture keeps "." as the decimal point.
        /// </summary>
        private static bool TryParseDuration(string line, out double seconds)
        {
            return double.TryParse(line.Replace(DurationInfo, "").Replace(",", ""), NumberStyles.Float,
                CultureInfo.InvariantCulture, out seconds);
        }

        private string GetFirstVideoOfPlaylist(Uri originalUrl, string newSegment)
        {
            if (newSegment.Contains("://"))
            {
                return newSegment;
            }

            var uriSegments = originalUrl.Segments;
            uriSegments[^1] = newSegment;
            var uriHostAndScheme = originalUrl.GetLeftPart(UriPartial.Authority);
            var uriPath = string.Join("", uriSegments);

            var uriQuery = newSegment.Contains('?') ? string.Empty : originalUrl.Query;

            return $"{uriHostAndScheme}{uriPath}{uriQuery}";
        }
    }
}
