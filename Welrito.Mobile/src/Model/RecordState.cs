/*
 * States of an activity rating; only Open counts as still unfinished.
 */
namespace Welrito.Mobile.Model
{
    public enum RecordState
    {
        Open,
        OK,
        NOK
    }
}
