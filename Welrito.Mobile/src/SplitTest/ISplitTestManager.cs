/*
 * Resolves split test branches for enum types, generically or through a runtime Type, and gives
 * each branch a string identifier.
 */
using System;

namespace Welrito.Mobile.SplitTest
{
    public interface ISplitTestManager
    {
        T GetSplitTestBranch<T>() where T : struct, Enum;
        object GetSplitTestBranch(Type enumType);

        
        string GetBranchIdentifier<T>(T splitTestBranch) where T : struct, Enum;
    }
}
