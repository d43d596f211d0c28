/// <summary>
/// Normal is listed first, so it is the value 0 and the default.
/// </summary>
public enum GameMode
{
    Normal,
    NoteInspector,
}
