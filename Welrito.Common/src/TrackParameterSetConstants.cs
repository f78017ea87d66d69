/*
 * Names the default track parameter set with one string constant.
 */
namespace Welrito.Common
{
    public static class TrackParameterSetConstants
    {
        public const string DefaultParameterSetName = "DEFAULT_TRACK_PARAMETER_SET";
    }
}
