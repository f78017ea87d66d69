/*
 * Non-generic split test base: initializable and able to report its test type name.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.SplitTest.Utility
{
    public interface ISplitTestManager : IHasInitialize
    {
        string GetSplitTestTypeName();
    }
}
