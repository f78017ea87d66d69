/*
 * Stores one rated activity of a ProcessRecord, linked to its parent through a foreign key. It
 * holds the activity id, price deviation, start time, satisfaction value and display order. Title
 * and Description are left out of JSON, and State raises a change notification so bound views
 * update.
 */
using System;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using Newtonsoft.Json;

namespace Welrito.Mobile.Model
{
    public class ActivityRecord : BaseModel
    {
        private RecordState _state;
        public int ActivityId { get; set; }
        public int PriceDeviation { get; set; }
        public DateTime StartTime { get; set; }
        public double Satisfied { get; set; }
        public int Order { get; set; }

        [ForeignKey(typeof(ProcessRecord))]
        public int ProcessRec_Id { get; set; }

        [JsonIgnore]
        public String Title { get; set; }
        [JsonIgnore]
        public String Description { get; set; }

        public RecordState State
        {
            get
            {
                return _state;
            }
            set
            {
                // The field is set before notifying, so listeners that read State see the new
                // value.
                _state = value;
                NotifyPropertyChanged("State");
            }
        }
    }
}
