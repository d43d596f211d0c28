/// <summary>
/// Holds one static flag, selectedFromSongsList, shared app-wide and false by default.
/// </summary>
public class PracticeInfo
{
    public static bool selectedFromSongsList = false;
}
