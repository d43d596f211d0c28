// Stand-in for NatCorder's RealtimeClock: nanoseconds of (simulated) time since the clock was made.
using UnityEngine;

namespace NatCorder.Clocks
{
    public sealed class RealtimeClock : IClock
    {
        readonly double start = Time.unscaledTime;

        public long Timestamp { get { return (long)((Time.unscaledTime - start) * 1e9); } }
    }
}
