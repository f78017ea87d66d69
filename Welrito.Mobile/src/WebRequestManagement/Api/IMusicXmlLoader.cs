/*
 * Declares loading a MusicXml Score from a URL, with the caller's UI handlers passed in.
 */
using System.Threading.Tasks;
using MusicXml.Lib.Domain;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public interface IMusicXmlLoader
    {
        Task<Score> GetScoreAsync(string musicXmlUrl, IHasUiHandlers hasUiHandlers);
    }
}
