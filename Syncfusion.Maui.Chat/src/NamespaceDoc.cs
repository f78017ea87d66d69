#region Namespace Declaration

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// NamespaceDoc.
    /// </summary>
    class NamespaceDoc
    {
    }
}
#endregion
