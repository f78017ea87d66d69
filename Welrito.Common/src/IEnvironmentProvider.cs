/*
 * Declares a single query that reports whether the current environment is production.
 */
namespace Welrito.Common {
    public interface IEnvironmentProvider {
        bool IsProductionEnvironment();
    }
}
