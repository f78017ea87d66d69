/*
 * Adapts a .NET stream to MediaDataSource so that MediaPlayer can read audio at absolute
 * positions. The stream must support seeking and Length.
 */
using System.IO;
using Android.Media;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class StreamMediaDataSource : MediaDataSource
    {
        private System.IO.Stream _data;

        public StreamMediaDataSource(System.IO.Stream data)
        {
            _data = data;
        }

        public override long Size => _data.Length;

        public override int ReadAt(long position, byte[] buffer, int offset, int size)
        {
            // Each read seeks first because MediaPlayer asks for arbitrary positions. Read may
            // return fewer bytes than requested.
            _data.Seek(position, SeekOrigin.Begin);
            return _data.Read(buffer, offset, size);
        }

        public override void Close()
        {
            // Close and Dispose each dispose the stream and set it to null, so whichever runs
            // second does nothing.
            if (_data == null) return;

            _data.Dispose();
            _data = null;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_data == null) return;

            _data.Dispose();
            _data = null;
        }
    }
}
