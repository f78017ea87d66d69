/*
 * Declares a Styles class with two regions, both holding no members.
 */
namespace Welrito.Mobile.Resources.Values
{
    public class Styles
    {
        #region Public static final variables
        #endregion

        #region Statics

        #endregion
    }
}
