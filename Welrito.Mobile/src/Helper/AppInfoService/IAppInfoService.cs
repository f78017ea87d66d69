/*
 * Contract that returns app information as a single string from Get.
 */
namespace Welrito.Mobile.Helper.AppInfoService
{
    public interface IAppInfoService
    {
        string Get();
    }
}
