namespace Welrito.Mobile.Droid
{
    /// <summary>
    /// The app's resource ids (Resources/): the ids themselves are in the designer assembly that
    /// the Android build generates (_Microsoft.Android.Resource.Designer).
    /// </summary>
    public partial class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
