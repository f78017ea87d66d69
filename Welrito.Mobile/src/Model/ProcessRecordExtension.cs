/*
 * Holds extra answers for a ProcessRecord, linked through ProcessRecId. They cover company size,
 * branch, function, a mail value and four price thresholds from too expensive to cheap. SQLite
 * assigns Id on insert.
 */
namespace Welrito.Mobile.Model
{
    public class ProcessRecordExtension
    {
        [SQLite.Net.Attributes.AutoIncrement]
        [SQLite.Net.Attributes.PrimaryKey]
        public int Id { get; set; }
        [SQLiteNetExtensions.Attributes.ForeignKey(typeof(ProcessRecord))]
        public int ProcessRecId { get; set; }
        public int CompanySize { get; set; }
        public string Branch { get; set; }
        public int Function { get; set; }
        public float PriceTooExp { get; set; }
        public float PriceTooCheap { get; set; }
        public float PriceAffordable { get; set; }
        public float PriceCheap { get; set; }
        public string Mail { get; set; }
    }
}
