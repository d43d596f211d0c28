/// <summary>
/// Fixed strings for tag handling. AnnotationTag segments are joined with "/" into map keys such as
/// "instrument/guitar/frets". The other two classes hold the tag values compared to pick a guitar
/// type or playstyle.
/// </summary>
public static class AnnotationTag
{
    public static string Instrument { get { return "instrument"; } }
    public static string Guitar { get { return "guitar"; } }
    public static string Playstyle { get { return "playstyle"; } }
    public static string Frets { get { return "frets"; } }
}

/// <summary>
/// Compared with the value stored under the "instrument" key.
/// </summary>
public static class GuitarTypeKey
{
    public static string Acoustic { get { return "acoustic-guitar"; } }
    public static string Electric { get { return "electric-guitar"; } }
}
public static class PlaystyleTypeKey
{
    public static string Finger { get { return "finger"; } }
    public static string Plectrum { get { return "plectrum"; } }
}
