/*
 * Plain holder for a lesson id and the current instrument id.
 */
using System;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class LessonDetailPageNavParam
    {
        public Guid LessonId { get; set; }

        public Guid CurrentInstrumentId { get; set; }
    }
}
