/*
 * Stores the gender and age of the user attached to a ProcessRecord.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace Welrito.Mobile.Model
{
    public class ProcessUser : BaseModel
    {
        public string Gender { get; set; }
        public int Age { get; set; }
    }
}
