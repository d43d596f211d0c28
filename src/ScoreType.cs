/// <summary>
/// Timing class of a played note, from a hit on time to a miss.
/// </summary>
public enum ScoreType
{
    Great,
    Good,
    Early,
    Late,
    Miss,
}
