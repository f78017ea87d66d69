/*
 * Holds one instrument's data and validates it once, when built: the constructor rejects null for
 * the four reference-typed arguments and stores all seven values. Its System.Text.Json converter
 * is bound here by the JsonConverter attribute, which resolves to the System.Text.Json one through
 * this file's imports; the Newtonsoft binding sits on the serialization part of the same partial
 * class.
 */
#nullable disable

using System;
using System.Text.Json.Serialization;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(ClientPublicInstrumentConverter))]
    public partial class ClientPublicInstrument
    {
        /// <summary> Initializes a new instance of ClientPublicInstrument. </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="pictureIdentifier"></param>
        /// <param name="instrumentGroup"></param>
        /// <param name="localizedName"></param>
        /// <param name="ordinal"></param>
        /// <param name="transposition"></param>
        /// <exception cref="ArgumentNullException"> <paramref name="name"/>, <paramref name="pictureIdentifier"/>, <paramref name="instrumentGroup"/> or <paramref name="localizedName"/> is null. </exception>
        public ClientPublicInstrument(Guid id, string name, string pictureIdentifier, ClientPublicInstrumentGroup instrumentGroup, string localizedName, int ordinal, int transposition)
        {
            // Checks run in parameter order and the first null throws, so when both name and
            // localizedName are null the exception names name. Id, ordinal and transposition take
            // any value, including Guid.Empty or negative numbers.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (pictureIdentifier == null)
            {
                throw new ArgumentNullException(nameof(pictureIdentifier));
            }
            if (instrumentGroup == null)
            {
                throw new ArgumentNullException(nameof(instrumentGroup));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }

            Id = id;
            Name = name;
            PictureIdentifier = pictureIdentifier;
            InstrumentGroup = instrumentGroup;
            LocalizedName = localizedName;
            Ordinal = ordinal;
            Transposition = transposition;
        }

        /// <summary>
        /// The setters are public and run no checks, so the constructor's non-null rule holds only
        /// until a caller assigns null afterwards.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string PictureIdentifier { get; set; }
        public ClientPublicInstrumentGroup InstrumentGroup { get; set; }
        public string LocalizedName { get; set; }
        public int Ordinal { get; set; }
        public int Transposition { get; set; }
    }
}
