/*
 * Carries the result of loading the learn path: active course, node grid as rows of nodes, premium
 * flag and per-lesson progress, in settable properties with no checks.
 */
using System.Collections.Generic;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader
{
    public class LearnPathData
    {
        public CourseModel ActiveCourse { get; set; }

        public bool IsCourseSelectionSupported { get; set; }

        public IReadOnlyList<IList<LearnPathNode>> PathGrid { get; set; }

        public bool IsUserPremium { get; set; }

        public IReadOnlyList<LessonProgressInfo> LessonProgress { get; set; }
    }
}
