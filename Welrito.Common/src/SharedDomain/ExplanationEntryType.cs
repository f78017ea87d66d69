/*
 * Tells explanation entries that show an image with text apart from video entries.
 */
using System;

namespace Welrito.Common.SharedDomain
{
    [Serializable]
    public enum ExplanationEntryType
    {
        ImageWithText,
        Video
    }
}
