/*
 * Holds the shared constant "Exam", the exam entry's internal name.
 */
namespace Welrito.Mobile.Common
{
    public static class LearnPathConsts
    {
        public const string ExamInternalName = "Exam";
    }
}
