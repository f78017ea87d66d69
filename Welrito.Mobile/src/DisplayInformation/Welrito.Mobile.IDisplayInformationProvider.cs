using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.DisplayInformation
{
    /// <summary>
    /// Provide display informations
    /// </summary>
    public interface IDisplayInformationProvider : IHasInitializeAsync, IEnsureInitialized
    {
        /// <summary>
        /// Gets the density
        /// </summary>
        /// <returns>The density</returns>
        double GetDensity();
    }
}
