using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.SplitTest.Utility
{
    /// <summary>
    /// Initializes every registered split test once at start.
    /// </summary>
    public interface ISplitTestInitializer : IHasInitialize
    {
    }
}
