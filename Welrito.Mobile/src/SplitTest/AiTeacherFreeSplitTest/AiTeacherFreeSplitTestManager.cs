/*
 * Decides whether the current user is in the free AI-teacher group of a split test. It relies on
 * SplitTestManagerBase, to which the constructor forwards its three dependencies, and gives that
 * base a start version.
 */
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.SplitTest.Utility;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using System;

namespace Welrito.Mobile.SplitTest.AiTeacherFreeSplitTest
{
    public class AiTeacherFreeSplitTestManager
        : SplitTestManagerBase<AiTeacherFreeSplitTest>, IAiTeacherFreeSplitTestManager
    {
        /// <summary>
        /// Version 5.41, handed to the base class.
        /// </summary>
        protected override Version StartVersion => new System.Version(5, 41);

        public AiTeacherFreeSplitTestManager(
            IInitialInstallAppVersionProvider initialInstallAppVersionProvider,
            ISplitTestBranchProvider splitTestBranchProvider,
            IBehaviorTracker behaviorTracker
        )
            : base(initialInstallAppVersionProvider, splitTestBranchProvider, behaviorTracker)
        {
        }

        /// <summary>
        /// Returns true only when the current group equals AiTeacherFree; every other group returns
        /// false.
        /// </summary>
        public bool IsAiTeacherFree()
        {
            return CurrentSplitTestGroup == AiTeacherFreeSplitTest.AiTeacherFree;
        }
    }
}
