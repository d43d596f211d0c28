/*
 * A clock exposes a single long Timestamp, read when it is needed.
 */
namespace NatCorder.Clocks {

    public interface IClock {

        long Timestamp { get; }
    }
}
