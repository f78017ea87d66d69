/*
 * Stores four integer answers (risk analysis, cyber attacks, ISO certificate, external services)
 * tied to a ProcessRecord by foreign key; SQLite assigns Id on insert.
 */
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;

namespace Welrito.Mobile.Model
{
    public class Gallavio
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(ProcessRecord))]
        public int ProcessRecId { get; set; }
        public int RiskAnalysis { get; set; }
        public int CyberAttacks { get; set; }
        public int ISOCertficate { get; set; }
        public int ExternalServices { get; set; }
    }
}
