/*
 * Declares course selection: whether it is supported, the available courses, the selected course,
 * and a notification when a course is chosen. ClearAsync is inherited from IClearable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Model.LearnPath;

namespace Welrito.Mobile.ViewModels._Helper.CourseSelectionManager
{
    public interface ICourseSelectionManager : IClearable
    {
        bool IsCourseSelectionSupported();

        IList<CourseModel> GetAvailableCourses();

        Task<CourseModel> GetSelectedCourseAsync();

        bool ShowLegacyCourse();

        void NotifyCourseSelected(CourseModel courseModel);
    }
}
