/*
 * Describes a process with a title, a description and its activities. Reads, inserts and deletes
 * cascade to the Activity rows whose Process_Id column points here.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace Welrito.Mobile.Model
{
    public class Process : BaseModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        [OneToMany("Process_Id", null,
            CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
        public List<Activity> Activities { get; set; }
    }
}
