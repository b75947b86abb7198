/*
 * Row shape for the dInstance table: SqlKata fills these properties by column name, and the period
 * date is held as text, not a DateTime.
 */
namespace VELMELIN.Particles.ReportRepository.Database
{
    internal class DatabaseReport
    {
        public int InstanceID { get; set; }
        public int ModuleID { get; set; }
        public string FileName {  get; set; }
        public string EntityName { get; set; }
        public string EntityScheme { get; set; }
        public string EntityIdentifier { get; set; }
        public string PeriodEndDateOrInstant { get; set; }
        public string EntityCurrency { get; set; }
    }
}
