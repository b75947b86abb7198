/*
 * Datapoint that carries its addresses and is identified solely by its numeric id for hashing and
 * equality.
 */
namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model
{
    public sealed class Datapoint : IDatapoint
    {
        private readonly int _datapointId;

        public Datapoint(int datapointID, IEnumerable<IAddress> addresses)
        {
            _datapointId = datapointID;
            Addresses = addresses;
        }

        public IEnumerable<IAddress> Addresses { get; }

        public override bool Equals(object? obj)
        {
            var objAsDatapoint = obj as Datapoint;
            // Two instances with the same id are equal even when their addresses differ; an object
            // of any other type is never equal.
            return objAsDatapoint is not null && GetHashCode() == objAsDatapoint.GetHashCode();
        }

        public override int GetHashCode() => _datapointId;
    }
}
