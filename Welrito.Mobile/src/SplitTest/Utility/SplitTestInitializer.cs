/*
 * Initializes each registered split-test manager when this service is initialized. Before
 * Initialize, each one's type name is checked to be at most 24 characters. Each manager's check
 * and initialization run through one ExceptionAggregator.Execute call per manager.
 */
using System;
using Welrito.Common;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.SplitTest.AiTeacherFreeSplitTest;
using Welrito.Mobile.SplitTest.PromotionalOfferSplitTest;

namespace Welrito.Mobile.SplitTest.Utility
{
    public class SplitTestInitializer : InitializeRequiredServices, ISplitTestInitializer
    {
        /// <summary>
        /// Managers are initialized in the order of this array.
        /// </summary>
        public readonly ISplitTestManager[] RegisteredSplitTestManagers;

        public SplitTestInitializer(
            IAiTeacherFreeSplitTestManager aiTeacherFreeSplitTestManager,
            IPromotionOfferSplitTestManager promotionOfferSplitTestManager)
        {
            RegisteredSplitTestManagers = new ISplitTestManager[]
            {
                aiTeacherFreeSplitTestManager,
                promotionOfferSplitTestManager
            };
        }

        protected override void InternalInitialize()
        {
            // Disposed when the method ends, after the loop has tried every manager.
            using var exceptionAggregator = new ExceptionAggregator(nameof(InternalInitialize));
            
            foreach (var splitTestManager in RegisteredSplitTestManagers)
            {
                exceptionAggregator.Execute(() =>
                {
                    string splitTestTypeName = splitTestManager.GetSplitTestTypeName();
                    
                    // A name of 25 or more characters throws before Initialize, so that manager's
                    // test is not set up.
                    if (splitTestTypeName.Length > 24)
                    {
                        throw new Exception($"Split test type name {splitTestTypeName} is too long");
                    }
                    
                    splitTestManager.Initialize();
                });
            }
        }
    }
}
