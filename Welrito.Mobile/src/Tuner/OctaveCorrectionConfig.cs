namespace Welrito.Mobile.Tuner
{
    /// <summary>
    /// One octave-correction rule of the ChromaticTuner: while the previously played frequency lies
    /// between the two limits, a pitch near previous / factor is multiplied by the factor.
    /// </summary>
    public class OctaveCorrectionConfig
    {
        public OctaveCorrectionConfig(double lowerFrequencyLimit, double upperFrequencyLimit, double correctionFactor)
        {
            LowerFrequencyLimit = lowerFrequencyLimit;
            UpperFrequencyLimit = upperFrequencyLimit;
            CorrectionFactor = correctionFactor;
        }

        public double LowerFrequencyLimit { get; }

        public double UpperFrequencyLimit { get; }

        public double CorrectionFactor { get; }
    }
}
