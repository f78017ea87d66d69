/*
 * Stores one run of a process: the process id, the summed and assessed prices, a comment, the user
 * and the rated activities.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;

namespace Welrito.Mobile.Model
{
    public class ProcessRecord : BaseModel
    {
        public int ProcessId { get; set; }
        public float CumulatedActivityPrice { get; set; }
        public float AssessedPrice { get; set; }
        public string Comment { get; set; }
        [OneToOne("Id", null,
            CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
        public ProcessUser User { get; set; }
        /// <summary>
        /// Both relations cascade on read, insert and delete, so loading or deleting a record
        /// brings its user and activity ratings with it. ProcessDetailsView orders this list and
        /// checks it for open entries.
        /// </summary>
        [OneToMany(null, null,
            CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert | CascadeOperation.CascadeDelete)]
        public List<ActivityRecord> RatedActivites { get; set; }
    }
}
