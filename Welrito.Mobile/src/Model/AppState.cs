/*
 * A model that adds only a Finished flag to what BaseModel provides.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;

namespace Welrito.Mobile.Model
{
    public class AppState : BaseModel
    {
        public bool Finished
        {
            get;
            set;
        }
    }
}
