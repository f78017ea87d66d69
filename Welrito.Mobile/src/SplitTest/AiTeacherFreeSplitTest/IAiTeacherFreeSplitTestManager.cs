using Welrito.Mobile.SplitTest.Utility;

namespace Welrito.Mobile.SplitTest.AiTeacherFreeSplitTest
{
    // Make sure that the Firebase Split Test Parameter value IS NOT NESTED inside a Firebase JSON object, otherwise its not possible to get the value
    public enum AiTeacherFreeSplitTest
    {
        /// <summary>
        /// Zero is the paid branch, so an unset or default value means the AI teacher is paid.
        /// </summary>
        AiTeacherPaid = 0,
        AiTeacherFree = 1
    }

    public interface IAiTeacherFreeSplitTestManager : ISplitTestManager<AiTeacherFreeSplitTest>
    {
        bool IsAiTeacherFree();
    }
}
