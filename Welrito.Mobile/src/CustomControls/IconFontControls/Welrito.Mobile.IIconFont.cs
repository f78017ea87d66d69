using System.Collections.Generic;

namespace Welrito.Mobile.CustomControls.IconFontControls
{
    public interface IIconFont
    {
        /// <summary>
        /// Gets the mapping of values to unicode characters
        /// </summary>
        ICollection<Icon> Characters { get; }

        /// <summary>
        /// Gets the assigned font family
        /// </summary>
        string FontFamily { get; }

        ICollection<string> Keys { get; }

        /// <summary>
        /// Looks up by key string; HasIcon checks an Icon instead, and Keys lists the accepted
        /// keys.
        /// </summary>
        Icon GetIcon(string iconKey);

        bool HasIcon(Icon icon);
    }
}
