/*
 * Compares byte arrays by content so that equal hashes held in separate arrays match in a hash
 * set. Two nulls count as equal.
 */
namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers
{
    public sealed class ByteArrayEqualityComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] x, byte[] y)
        {
            if (x == null && y == null) return true;
            else if (x == null || y == null) return false;
            else if (x.Length != y.Length) return false;
            else
            {
                for (var i = 0; i < x.Length; i++)
                    if (x[i] != y[i]) return false;
                return true;
            }
        }

        public int GetHashCode(byte[] obj)
        {
            int result = 0;
            // The hash rolls each byte in by multiplying by 31 and then XOR-ing. For bytes {1, 2}:
            // 0*31 XOR 1 = 1, then 1*31 XOR 2 = 29.
            foreach (var item in obj)
                result = (result * 31) ^ item;
            return result;
        }
    }
}
