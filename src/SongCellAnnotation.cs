/*
 * Fills one annotation row from a song's annotation: title, duration, best score, frets, playstyle
 * and instrument icons, and difficulty, using helpers and fields inherited from AnnotationCell.
 * Configure stores the annotation in the inherited field first and sets the inherited difficulty
 * field before passing it to the indicator.
 */
using Privaria.Gateway.V1;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SongCellAnnotation : AnnotationCell
{
    [SerializeField]
    TextMeshProUGUI titleText;
    [SerializeField]
    TextMeshProUGUI fretsText;
    [SerializeField]
    TextMeshProUGUI durationText;
    [SerializeField]
    TextMeshProUGUI scoreText;
    [SerializeField]
    Image instrumentImage;
    [SerializeField]
    Image styleImage;
    [SerializeField]
    DifficultyIndicator difficultyIndicator;

    public void Configure(Song song, Annotation annotation)
    {
        this.annotation = annotation;

        // track title
        titleText.text = annotation.Inline.DisplayName;

        // duration
        var hasSongDuration = annotation.Duration > 0;
        // Zero or negative durations show "N/A" instead of a formatted time.
        durationText.text = hasSongDuration ? PrivariaStringFormatter.TimeToMinutesAndSeconds(annotation.Duration, null) : "N/A";

        // score
        var userHighestScore = annotation.UserBestOverallScore;
        if (userHighestScore > 0)
        {
            // Only a positive best score gets the grey colour tag; e.g. 0 falls through and shows
            // plain "0%".
            scoreText.text = string.Format("<color=#9DA9AE>{0}</color>%", userHighestScore.ToString());
        } else
        {
            scoreText.text = annotation.UserBestOverallScore + "%";
        }

        // populate tag values map for easy access
        var tagsMap = CreateTagsMap(annotation.Inline);

        // frets
        string fretsValue = tagsMap[AnnotationTag.Instrument + "/" + AnnotationTag.Guitar + "/" + AnnotationTag.Frets];
        // Tag keys are slash-joined paths; a null value for the frets path shows "N/A" but is
        // still handed on to CalculateFretsCount.
        fretsText.text = fretsValue != null ? fretsValue : "N/A";
        CalculateFretsCount(fretsValue);

        // playstyle
        string playstyleValue = tagsMap[AnnotationTag.Instrument + "/" + AnnotationTag.Guitar + "/" + AnnotationTag.Playstyle];
        CalculatePlaystyle(playstyleValue);
        // The same playstyle value feeds both the inherited calculation and the style icon.
        SetPlaystyleImage(playstyleValue, styleImage);

        // instrument
        string instrumentValue = tagsMap[AnnotationTag.Instrument];
        CalculateGuitarType(instrumentValue);
        SetInstrumentImage(instrumentValue, instrumentImage);

        // difficulty indicator
        difficulty = annotation.Difficulty;
        difficultyIndicator.SetDifficulty(difficulty);
    }
}
