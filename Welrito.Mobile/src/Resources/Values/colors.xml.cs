/*
 * Declares a Colors class whose single Statics region holds no members.
 */
namespace Welrito.Mobile.Resources.Values
{
    public class Colors
    {
        #region Statics

        #endregion
    }
}
