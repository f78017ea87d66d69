using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// A medal the user earned on an entry (bronze, silver or gold), with the stars it stands for.
    /// </summary>
    public class AccomplishmentModel
    {
        public AccomplishmentModel(Accomplishment accomplishment)
        {
            InternalName = accomplishment.InternalName;
            PictureIdentifier = accomplishment.PictureIdentifier;
            ScoreThreshold = accomplishment.ScoreThreshold;
            Accomplishment = new ClientAccomplishment(accomplishment.InternalName, accomplishment.DefaultName, accomplishment.IconIdentifier, accomplishment.ScoreThreshold)
            {
                Id = accomplishment.Id
            };
        }

        /// <summary>
        /// The medal in the client form the learn path and the results send.
        /// </summary>
        public AccomplishmentModel(ClientAccomplishment accomplishment)
        {
            InternalName = accomplishment.InternalName;
            PictureIdentifier = accomplishment.IconIdentifier;
            ScoreThreshold = accomplishment.ScoreThreshold;
            Accomplishment = accomplishment;
        }

        /// <summary>
        /// The medal as the server's client model, handed back to the lesson page with a result.
        /// </summary>
        public ClientAccomplishment Accomplishment { get; }

        public string InternalName { get; }

        public string PictureIdentifier { get; }

        public double ScoreThreshold { get; }

        /// <summary>
        /// Bronze 1, silver 2, gold 3; any other name 0.
        /// </summary>
        public int NumberOfStars
        {
            get
            {
                switch (InternalName?.ToLowerInvariant())
                {
                    case "bronze":
                        return 1;
                    case "silver":
                        return 2;
                    case "gold":
                        return 3;
                    default:
                        return 0;
                }
            }
        }
    }
}
