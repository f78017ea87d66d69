/*
 * Declares read-only development settings: two base strings, a console-logging flag and a mail
 * address.
 */
namespace Welrito.Common
{
    public interface IDevConstants
    {
        string DevServiceBase { get; }
        string DevStorageBase { get; }

        bool PrintFeedbackLogToConsole { get; }
        string LogMailAddress { get; }
    }
}
