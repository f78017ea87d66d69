/*
 * Holds the settings that IConfiguration.GetConfig returns, such as the data URL, debug level and
 * which processes and start times to show; every property is a plain read-write value with no
 * checks.
 */
using Plugin.DeviceInfo;
using System.Net.Http;

namespace Welrito.Mobile.Helper
{
    public class Config
    {
        public Config()
        {
        }

        public string DataUrl { get; set; }
        public int DebugLevel { get; set; }
        public bool SurveyRepeatable { get; set; }
        public int ProcessId { get; set; }
        public string ProcessesIds { get; set; }
        public bool ShowStartTime { get; set; }
        public bool ShowProcesses { get; set; }
    }
}
