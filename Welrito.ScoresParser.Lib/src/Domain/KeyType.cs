/*
 * The two key modes; GetKeyType in ScoreMapper maps every unrecognised mode to Major.
 */
namespace Welrito.ScoresParser.Lib.Domain
{
    public enum KeyType
    {
        Major, Minor
    }
}
