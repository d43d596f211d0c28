/*
 * Formats a whole-second count as minutes plus two-digit seconds, optionally wrapping the minutes
 * and colon in a rich-text color tag.
 */
using System;
public class PrivariaStringFormatter
{
  public static string TimeToMinutesAndSeconds(int time, string minuteColor = null)
  {
    TimeSpan timeSpan = TimeSpan.FromSeconds(time);
    string minuteString;
    if (minuteColor != null)
    {
      minuteString = String.Format("<color={0}>{1}:</color>", minuteColor, (int) timeSpan.TotalMinutes);
    }
    else
    {
      minuteString = (((int) timeSpan.TotalMinutes).ToString() + ":");
    }

    // Example: 125 gives "2:05". TotalMinutes is not split into hours, so 3725 gives "62:05".
    return String.Format("{0}{1:00}", minuteString, timeSpan.Seconds);
  }
}
