// Stands in for Prism.DryIoc.PrismApplication (Prism.DryIoc.Forms 7.2): the Prism application on
// the container of this stand-in.
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication()
        {
        }

        protected PrismApplication(IPlatformInitializer platformInitializer)
            : base(platformInitializer)
        {
        }

        protected override IContainerExtension CreateContainerExtension()
        {
            return new DryIocContainerExtension();
        }
    }
}
