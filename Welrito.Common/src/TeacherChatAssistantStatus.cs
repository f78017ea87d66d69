/*
 * Nine serializable status values, numbered explicitly from 0 to 8, so stored numbers stay the
 * same if members are reordered.
 */
using System;

namespace Welrito.Common {
    [Serializable]
    public enum TeacherChatAssistantStatus {
        Queued = 0,
        InProgress = 1,
        RequiresAction = 2,
        Cancelling = 3,
        Cancelled = 4,
        Failed = 5,
        Completed = 6,
        Expired = 7,
        Unknown = 8,
    }
}
