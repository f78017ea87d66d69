/*
 * Holds the app's two data sources and its configuration, creating each repository the first time
 * it is read. WebRepository builds one remote repository object that also acts as the
 * configuration source, so it must be read before LoadConfig(false) runs. LoadConfig looks for the
 * configuration first at the remote service, then in a locally saved config.json, then in the
 * embedded config.json resource. It writes whichever result it gets back to local storage, so
 * later loads from the device find it.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Welrito.Mobile.Helper;
using SQLite.Net;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Welrito.Mobile
{
    public class AppContainer
    {
        private IRepository _webrepository;
        private IRepository _dbRepository;
        private IConfiguration _configRepo;
        /// <summary>
        /// Null until LoadConfig runs; Configuration returns this field unchanged.
        /// </summary>
        private Config _configuration;

        public AppContainer()
        {                         
        }

        public IRepository WebRepository
        {
            get
            {
                if(_webrepository == null)
                {
                    var repo = new AzureRepository();
                    // Same instance as the web repository. LoadConfig(false) reads configuration
                    // through it and throws NullReferenceException if this getter has not run yet.
                    _configRepo = repo;
                    _webrepository = repo;
                }
                return _webrepository;
            }
        }

        public IRepository DbRepository
        {
            get
            {
                if (_dbRepository == null)
                {                  
                    _dbRepository = new DbRepository(DependencyService.Get<ISQLite>().GetConnection());
                }
                return _dbRepository;
            }
        }

        public Config Configuration
        {
            get
            {
                return _configuration;
            }
        }

        public async Task LoadConfig(bool fromDevice)
        {
            if(!fromDevice) { 
                // Blocks until the request ends. A null result on any failure sends control to the
                // local fallback below.
                _configuration = _configRepo.GetConfig(CrossDeviceInfo.Current.Id).GetAwaiter().GetResult();
            }
       
            if(_configuration == null)
            {
                var configJson = DependencyService.Get<IFileOperation>().Load("config.json");

                if (string.IsNullOrEmpty(configJson))
                {
                    // load from assets folder
                    configJson = new StreamReader(typeof(Config).GetTypeInfo().Assembly.GetManifestResourceStream("Welrito.Mobile.config.json")).ReadToEnd();
                }

                _configuration = JsonConvert.DeserializeObject<Config>(configJson);

                // save file to local storage
                DependencyService.Get<IFileOperation>().Save("config.json", JsonConvert.SerializeObject(_configuration));
            }
            else
            {
                var configJson = JsonConvert.SerializeObject(_configuration);
                DependencyService.Get<IFileOperation>().Save("config.json", configJson);
            }
        }
    }
}
