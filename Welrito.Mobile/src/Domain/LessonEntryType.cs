/*
 * Serializable lesson entry kinds; Unknown is zero, the default for unset values.
 */
using System;

namespace Welrito.Mobile.Domain
{
    [Serializable]
    public enum LessonEntryType
    {
        Unknown,
        Exercise,
        Explanation,
    }
}
