/*
 * Base for one split test defined by an enum. Initialization skips disabled tests and installs
 * first made with a version older than StartVersion. Otherwise it gets the device's branch from
 * the branch provider, sends it to the behavior tracker as a user property named after the enum,
 * and keeps it in CurrentSplitTestGroup.
 */
using System;
using System.Collections.Generic;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.SplitTest.Utility
{
    public abstract class SplitTestManagerBase<TSplitTest> : InitializeRequiredServices, ISplitTestManager<TSplitTest> where TSplitTest : struct, Enum
    {
        private readonly IInitialInstallAppVersionProvider _initialInstallAppVersionProvider;
        private readonly ISplitTestBranchProvider _splitTestBranchProvider;
        private readonly IBehaviorTracker _behaviorTracker;
        
        /// <summary>
        /// Stays null when the test is disabled or the install predates StartVersion, so null means
        /// the device is not in the test.
        /// </summary>
        protected TSplitTest? CurrentSplitTestGroup;

        /// <summary>
        /// Returning null enrolls installs of any first version.
        /// </summary>
        protected abstract Version StartVersion { get; }

        protected SplitTestManagerBase(IInitialInstallAppVersionProvider initialInstallAppVersionProvider,
            ISplitTestBranchProvider splitTestBranchProvider, IBehaviorTracker behaviorTracker)
        {
            _initialInstallAppVersionProvider = initialInstallAppVersionProvider;
            _splitTestBranchProvider = splitTestBranchProvider;
            _behaviorTracker = behaviorTracker;
        }

        /// <summary>
        /// Sealed, so derived classes control enrollment only through Enabled and StartVersion.
        /// </summary>
        protected sealed override void InternalInitialize()
        {
            if (!Enabled) return;
            // This compares the version the app was first installed with, not the running one.
            // With StartVersion 2.0, a device first installed at 1.9 stays out even after
            // updating.
            if (StartVersion != null && _initialInstallAppVersionProvider.GetInitialInstallAppVersion() < StartVersion) return;
            
            TSplitTest initSplitTestBranch = _splitTestBranchProvider.GetSplitTestBranch<TSplitTest>();
            _behaviorTracker.SetUserProperties(new Dictionary<string, object> {{ GetSplitTestTypeName(),  initSplitTestBranch.ToString()}});
            CurrentSplitTestGroup = initSplitTestBranch;
        }

        protected virtual bool Enabled => true;

        public string GetSplitTestTypeName() => typeof(TSplitTest).Name;
    }
}
