/*
 * Track is a data model that carries one track's identifiers, instrument, parameter set,
 * concurrency timestamp and optional media URLs between the client and a REST service.
 * Newtonsoft.Json maps each property to the camelCase JSON name in its attribute. Both
 * constructors end by calling CustomInit. Validate checks the required references for null and
 * then delegates to the nested Instrument and TrackParameterSet validators, so one call checks the
 * whole object graph.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public partial class Track
    {
        /// <summary>
        /// Initializes a new instance of the Track class.
        /// </summary>
        public Track()
        {
            // CustomInit is a partial method, so the call does nothing unless another part of this
            // partial class gives it a body.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the Track class.
        /// </summary>
        public Track(System.Guid id, System.Guid generalTrackId, Instrument
            instrument, string internalName, TrackParameterSet trackParameterSet,
            byte[] timestamp, string soloTrackOpusUrl = null, string
            soloTrackCafUrl = null, string backingTrackOpusUrl = null, string
            backingTrackCafUrl = null, string soloTrackMkvUrl = null, string
            backingTrackMkvUrl = null)
        {
            Id = id;
            GeneralTrackId = generalTrackId;
            Instrument = instrument;
            InternalName = internalName;
            TrackParameterSet = trackParameterSet;
            SoloTrackOpusUrl = soloTrackOpusUrl;
            SoloTrackCafUrl = soloTrackCafUrl;
            BackingTrackOpusUrl = backingTrackOpusUrl;
            BackingTrackCafUrl = backingTrackCafUrl;
            SoloTrackMkvUrl = soloTrackMkvUrl;
            BackingTrackMkvUrl = backingTrackMkvUrl;
            Timestamp = timestamp;
            // CustomInit runs after every property is assigned, so a body for it can read or
            // override the values passed in.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// These JSON names must match the service's payload, so renaming a string changes what is
        /// sent and read.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "generalTrackId")]
        public System.Guid GeneralTrackId { get; set; }

        [JsonProperty(PropertyName = "instrument")]
        public Instrument Instrument { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "trackParameterSet")]
        public TrackParameterSet TrackParameterSet { get; set; }

        /// <summary>
        /// Validate rejects only a null Timestamp, so an array of any length passes.
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The six URL properties default to null in the constructor and Validate never checks
        /// them, so any of them may be absent.
        /// </summary>
        [JsonProperty(PropertyName = "soloTrackOpusUrl")]
        public string SoloTrackOpusUrl { get; set; }

        [JsonProperty(PropertyName = "soloTrackCafUrl")]
        public string SoloTrackCafUrl { get; set; }

        [JsonProperty(PropertyName = "backingTrackOpusUrl")]
        public string BackingTrackOpusUrl { get; set; }

        [JsonProperty(PropertyName = "backingTrackCafUrl")]
        public string BackingTrackCafUrl { get; set; }

        [JsonProperty(PropertyName = "soloTrackMkvUrl")]
        public string SoloTrackMkvUrl { get; set; }

        [JsonProperty(PropertyName = "backingTrackMkvUrl")]
        public string BackingTrackMkvUrl { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The checks stop at the first failure, so a Track missing both Instrument and
            // Timestamp reports only "Instrument".
            if (Instrument == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Instrument");
            }
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (TrackParameterSet == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "TrackParameterSet");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (Instrument != null)
            {
                // The nested validation starts only after all four required references pass their
                // null checks, and it checks Instrument before TrackParameterSet.
                Instrument.Validate();
            }
            if (TrackParameterSet != null)
            {
                TrackParameterSet.Validate();
            }
        }
    }
}
