// Stands in for the namespaces Prism.Services.Dialogs and Prism.Logging, which our code imports
// without calling any of their members; these types only make the namespaces exist.
namespace Prism.Services.Dialogs
{
    internal static class DialogsNamespace
    {
    }
}

namespace Prism.Logging
{
    internal static class LoggingNamespace
    {
    }
}
