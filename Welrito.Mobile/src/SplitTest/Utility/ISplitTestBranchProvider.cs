/*
 * Resolves the current branch of an enum-typed split test and gives a branch's identifier string.
 */
namespace Welrito.Mobile.SplitTest.Utility
{
    public interface ISplitTestBranchProvider
    {
        T GetSplitTestBranch<T>() where T : struct, Enum;
        object GetSplitTestBranch(Type enumType);
        string GetBranchIdentifier<T>(T splitTestBranch) where T : struct, Enum;
    }
}
