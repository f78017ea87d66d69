using System.IO;
using System.Threading.Tasks;
using System.Xml;
using MusicXml.Lib;
using MusicXml.Lib.Domain;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// Loads a song's score: the MusicXML file is downloaded (and cached) by the file download
    /// manager and parsed into the score model; the caller's requests token cancels the download.
    /// </summary>
    public class MusicXmlLoader : IMusicXmlLoader
    {
        private readonly IFileDownloadManager _fileDownloadManager;

        public MusicXmlLoader(IFileDownloadManager fileDownloadManager)
        {
            _fileDownloadManager = fileDownloadManager;
        }

        public async Task<Score> GetScoreAsync(string musicXmlUrl, IHasUiHandlers hasUiHandlers)
        {
            var data = await _fileDownloadManager.DownloadFileFromUrlAsync(musicXmlUrl, hasUiHandlers.RequestsCancellationToken).ConfigureAwait(false);

            // MusicXML files name their DTD; it is neither fetched nor needed for parsing.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = XmlReader.Create(new MemoryStream(data), settings))
            {
                document.Load(reader);
            }

            return MusicXmlParser.GetScoreFromXmlDocument(document);
        }
    }
}
