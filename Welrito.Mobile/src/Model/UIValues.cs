/*
 * One stored override for a control: its label text or semicolon-separated picker items, plus a
 * Visible flag where 1 shows the control.
 */
using SQLite.Net.Attributes;

namespace Welrito.Mobile.Model
{
    public class UIValues
    {
        [AutoIncrement]
        [PrimaryKey]
        public int Id { get; set; }
        public int ProcessId { get; set; }
        public string UserIntId { get; set; }
        public string Label { get; set; }
        public int Visible { get; set; }
    }
}
