/*
 * Holds one instrument group's course list and the account-creation cutoff that decides whether
 * its legacy course is offered.
 */
using Welrito.Mobile.Model.LearnPath;
using System;
using System.Collections.Generic;

namespace Welrito.Mobile.ViewModels._Helper.CourseSelectionManager
{
    public class CourseSelectionConfig
    {
        public string InstrumentGroupInternalName { get; set; }

        public DateTime ShowLegacyCourseForUsersCreatedUntil { get; set; }

        public List<CourseModel> Courses { get; set; }
    }
}
