/*
 * Mixes one more value into a running hash using shifts, an addition and a fixed offset.
 */
namespace VisionLog
{
    internal static class RecordHash
    {
        internal const int GoldenRatio = -1640531527;

        internal static int Combine(int hash, int value)
        {
            return GoldenRatio + (value + ((hash << 6) + (hash >> 2)));
        }
    }
}
