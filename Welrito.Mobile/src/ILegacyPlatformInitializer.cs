using Prism.Ioc;

namespace Welrito.Mobile;

/// <summary>
///     Reason:
///     For each Platform there are de/initializers. Early initialization steps that don't need to inject classes, should be
///     done in there.
///     Code smell: This generic initialization is aimed to be phased out. For now there are to many places to introduce.
///     When using this interface, create a appropriate name for the feature and introduce a separate initializer.
/// </summary>
public interface ILegacyPlatformInitializer
{
    /// <summary>
    /// Runs at container registration time, before injected services exist, so implementations may
    /// only register types.
    /// </summary>
    void RegisterTypes(IContainerRegistry containerRegistry);
};
