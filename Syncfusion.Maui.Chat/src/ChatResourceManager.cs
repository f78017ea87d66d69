using System.Resources;
namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// The resource manager is a single static value shared by every chat in the process; setting
    /// it affects all of them.
    /// </summary>
    public static class ChatResourceManager
    {
        /// <summary> 
        /// Gets or sets the value to the resource manager
        /// </summary> 
        /// <value>The manager.</value> 
        public static ResourceManager Manager { get; set; }
    }
}
