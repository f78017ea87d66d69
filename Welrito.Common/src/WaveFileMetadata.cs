using System.IO;
using System.Text;

namespace Welrito.Common
{
    /// <summary>
    /// The header of a RIFF/WAVE file, which the metronome providers read before the samples.
    /// FromReader leaves the reader at the first byte of the "data" chunk.
    /// </summary>
    public class WaveFileMetadata
    {
        public int AudioFormat { get; private set; }
        public int Channels { get; private set; }
        public int SampleRate { get; private set; }
        public int BitDepth { get; private set; }
        public int DataSize { get; private set; }

        public static WaveFileMetadata FromReader(BinaryReader reader)
        {
            if (ReadId(reader) != "RIFF")
            {
                throw new InvalidDataException("Not a RIFF file");
            }
            reader.ReadInt32();
            if (ReadId(reader) != "WAVE")
            {
                throw new InvalidDataException("Not a WAVE file");
            }

            var metadata = new WaveFileMetadata();
            while (true)
            {
                string chunkId = ReadId(reader);
                int chunkSize = reader.ReadInt32();
                if (chunkId == "data")
                {
                    metadata.DataSize = chunkSize;
                    return metadata;
                }
                if (chunkId == "fmt ")
                {
                    metadata.AudioFormat = reader.ReadInt16();
                    metadata.Channels = reader.ReadInt16();
                    metadata.SampleRate = reader.ReadInt32();
                    reader.ReadInt32(); // byte rate
                    reader.ReadInt16(); // block align
                    metadata.BitDepth = reader.ReadInt16();
                    chunkSize -= 16;
                }
                // Chunks are padded to an even size.
                reader.ReadBytes(chunkSize + (chunkSize & 1));
            }
        }

        private static string ReadId(BinaryReader reader) => Encoding.ASCII.GetString(reader.ReadBytes(4));
    }
}
