/*
 * Pairs a wave file's parsed header with the sample bytes that follow it.
 */
using Welrito.Common;

namespace Welrito.Mobile.AbstractBaseImpls
{
	public class WaveFileWithMetadata
	{
		public WaveFileMetadata Metadata { get; set; }
		public byte[] WaveFormData { get; set; }
	}
}
