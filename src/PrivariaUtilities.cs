/*
 * Provides UI helpers: an Image alpha setter, a coroutine that fades an Image's alpha over a
 * duration in seconds, and RectTransform edge setters. FadeImage advances by Time.deltaTime once
 * per frame, so it has to be run as a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public static class ExtensionMethods
{
  public static void SetImageAlpha(this Image image, float alpha)
  {
    // Color is a struct, so it is copied, changed and assigned back; assigning image.color.a
    // directly does not compile.
    Color color = image.color;
    color.a = alpha;
    image.color = color;
  }
}

public class PrivariaUtilities
{
  public enum FadeType
  {
    FadeIn,
    FadeOut
  }

  public static IEnumerator FadeImage(Image image, FadeType fadeType, float time)
  {
    float multiplier = 1f / time;

    if (fadeType == FadeType.FadeOut)
    {
      for (float i = time; i >= 0; i -= Time.deltaTime)
      {
        // Alpha falls linearly. Example: with time 0.5, multiplier is 2, so at i = 0.25 the alpha
        // is 0.5.
        image.SetImageAlpha(i * multiplier);
        yield return null;
      }

      // The loop stops at whatever frame step overshoots, so this sets the exact end value.
      image.SetImageAlpha(0);
    }
    else if (fadeType == FadeType.FadeIn)
    {
      for (float i = 0; i <= time; i += Time.deltaTime)
      {
        image.SetImageAlpha(i * multiplier);
        yield return null;
      }

      image.SetImageAlpha(1);
    }
  }
}

public static class RectTransformExtensions
{
  public static void SetLeft(this RectTransform rt, float left)
  {
    rt.offsetMin = new Vector2(left, rt.offsetMin.y);
  }

  public static void SetRight(this RectTransform rt, float right)
  {
    // offsetMax is measured from the top-right anchor, so right and top insets are negated.
    rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
  }

  public static void SetTop(this RectTransform rt, float top)
  {
    rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
  }

  public static void SetBottom(this RectTransform rt, float bottom)
  {
    rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
  }
}
