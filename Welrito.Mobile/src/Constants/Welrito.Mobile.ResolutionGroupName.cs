namespace Welrito.Mobile.Constants
{
    public static class ResolutionGroupName
    {
        /// <summary>
        /// As an effect resolution group name, effect ids take the form WelritoApp.EffectName.
        /// </summary>
        public const string Name = "WelritoApp";
    }
}
