/*
 * Holds an immutable record of whether one table is reported and filed in one report, and gives it
 * value semantics: equal flags, table and report yield equal objects and equal hash codes.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.FilingIndicatorRepository
{
    public sealed class FilingIndicator : IFilingIndicator
    {
        public FilingIndicator(bool isReported, bool isFiled, ITable table, IReport report)
        {
            IsReported = isReported;
            IsFiled = isFiled;
            Table = table;
            Report = report;
        }

        public bool IsReported { get; }

        public bool IsFiled { get; }

        public ITable Table { get; }

        public IReport Report { get; }

        public override string ToString()
        {
            var report = IsReported ? "reported" : "not reported";
            var file = IsFiled ? "filled" : "not filled";
            return $"{Report.InstanceId}, {Table.TableCode.BusinessCode}, {report}, {file}";
        }

        public override int GetHashCode()
        {
            var hash = 1430287;
            // Each step multiplies the running hash and XORs in the next value, so field order
            // matters, and Table and Report must give stable hash codes.
            hash = hash * 7302013 ^ Table.GetHashCode();
            hash = hash * 7302013 ^ Report.GetHashCode();
            // Distinct constants for true and false make a flipped flag change the hash.
            hash = hash * 7302013 ^ (IsFiled ? 1550779193 : 480886397);
            hash = hash * 7302013 ^ (IsReported ? 1408234081 : 2085952081);
            return hash;
        }

        public override bool Equals(object obj)
        {
            var other = obj as FilingIndicator;
            // Comparing hash codes first turns away most unequal indicators before the field
            // checks run.
            return other != null && GetHashCode() == obj.GetHashCode() && IsFiled == other.IsFiled &&
                   IsReported == other.IsReported &&
                   Table.Equals(other.Table) &&
                   Report.Equals(other.Report);
        }
    }
}
