namespace Welrito.Mobile.SplitTest.Utility
{
    /// <summary>
    /// A split test whose branches are the values of TSplitTest.
    /// </summary>
    public interface ISplitTestManager<TSplitTest> : ISplitTestManager where TSplitTest : struct, Enum
    {
    }
}
