/*
 * Maps game values to UI colors: timing scores, difficulty levels, fret numbers and note numbers.
 * Colors written as hex strings go through ColorFromString, which wraps Unity's HTML color parser.
 * Colors written as integer channels go through ColorWithRGBA, which scales 0–255 values to
 * Unity's 0–1 range.
 */
using UnityEngine;

public class PrivariaColorUtility
{
  public static Color GetTimingColor(ScoreType scoreType)
  {
    switch (scoreType)
    {
      // Early and Late share one color; any score type not listed falls back to white.
      case ScoreType.Great:
        return ColorFromString("#37E49D");
      case ScoreType.Good:
        return ColorFromString("#9D37E4");
      case ScoreType.Early:
      case ScoreType.Late:
        return ColorFromString("#E49D37");
      case ScoreType.Miss:
        return ColorFromString("#FF0000");
      default:
        return Color.white;
    }
  }

  public static Color GetDifficultyColor(int difficulty)
  {
    // Difficulties 1 through 8 each have their own color; every other value, including 0 and
    // negatives, gets the gray-blue default.
    switch (difficulty)
    {
      case 1:
        return ColorFromString("#00E7F1");
      case 2:
        return ColorFromString("#87F4CF");
      case 3:
        return ColorFromString("#62F583");
      case 4:
        return ColorFromString("#00D900");
      case 5:
        return ColorFromString("#9AC800");
      case 6:
        return ColorFromString("#EBAE00");
      case 7:
        return ColorFromString("#FF8500");
      case 8:
        return ColorFromString("#FF3F26");
      default:
        return ColorFromString("#5A687A");
    }
  }

  public static Color GetFretColor(int fret)
  {
    // The modulo makes frets wrap every six, so fret 7 gives 1 and reuses fret 1's color. In C# a
    // negative fret leaves a negative remainder, which matches no case and returns black.
    switch (fret % 6)
    {
      case 0:
        return PrivariaColorUtility.ColorWithRGBA(231, 107, 79, 1);
      case 1:
        return PrivariaColorUtility.ColorWithRGBA(155, 148, 25, 1);
      case 2:
        return PrivariaColorUtility.ColorWithRGBA(0, 167, 106, 1);
      case 3:
        return PrivariaColorUtility.ColorWithRGBA(0, 168, 211, 1);
      case 4:
        return PrivariaColorUtility.ColorWithRGBA(65, 145, 249, 1);
      case 5:
        return PrivariaColorUtility.ColorWithRGBA(221, 101, 182, 1);
      default:
        return Color.black;
    }
  }

  public static Color GetNoteColor(int note)
  {
    // Notes wrap every twelve, so note 14 gives 2. Negative notes fall through to black, as with
    // frets, and several entries reuse fret colors.
    switch (note % 12)
    {
      case 0:
        return PrivariaColorUtility.ColorWithRGBA(231, 107, 79, 1);
      case 1:
        return PrivariaColorUtility.ColorWithRGBA(155, 148, 25, 1);
      case 2:
        return PrivariaColorUtility.ColorWithRGBA(100, 57, 150, 1);
      case 3:
        return PrivariaColorUtility.ColorWithRGBA(0, 167, 106, 1);
      case 4:
        return PrivariaColorUtility.ColorWithRGBA(0, 168, 211, 1);
      case 5:
        return PrivariaColorUtility.ColorWithRGBA(65, 145, 249, 1);
      case 6:
        return PrivariaColorUtility.ColorWithRGBA(221, 101, 182, 1);
      case 7:
        return PrivariaColorUtility.ColorWithRGBA(148, 165, 255, 1);
      case 8:
        return PrivariaColorUtility.ColorWithRGBA(123, 186, 0, 1);
      case 9:
        return PrivariaColorUtility.ColorWithRGBA(185, 104, 0, 1);
      case 10:
        return PrivariaColorUtility.ColorWithRGBA(154, 0, 255, 1);
      case 11:
        return PrivariaColorUtility.ColorWithRGBA(142, 100, 100, 1);
      default:
        return Color.black;
    }
  }

  public static Color ColorFromString(string hexString)
  {
    Color color;
    // Accepts HTML-style strings such as "#37E49D" through Unity's ColorUtility; the returned
    // success flag is not read.
    ColorUtility.TryParseHtmlString(hexString, out color);
    return color;
  }

  public static Color ColorWithRGBA(int r, int g, int b, float a)
  {
    // Example: 231 becomes 231/255 ≈ 0.906. Alpha is passed through unscaled, so callers pass 1,
    // not 255, for full opacity.
    return new Color((float)r / 255f, (float)g / 255f, (float)b / 255f, a);
  }
}
