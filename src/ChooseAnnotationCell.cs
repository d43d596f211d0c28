/*
 * Concrete list row that fills its labels and icons from one annotation of a song. Through the
 * base class, it also stores the parsed frets, playstyle, guitar type and difficulty that
 * filtering later reads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChooseAnnotationCell : AnnotationCell
{
    public Button button;
    [SerializeField] GameObject separator;
    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] TextMeshProUGUI fretsText;
    [SerializeField] TextMeshProUGUI durationText;
    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] Image instrumentImage;
    [SerializeField] Image styleImage;
    [SerializeField] DifficultyIndicator difficultyIndicator;

    public void Configure(Privaria.Gateway.V1.Song song, Privaria.Gateway.V1.Annotation annotation)
    {
        // Assigned first because the tag map below is built from this.annotation.
        this.annotation = annotation;
        titleText.text = annotation.Inline.DisplayName;
        var hasDuration = annotation.Duration > 0;
        durationText.text = hasDuration ? PrivariaStringFormatter.TimeToMinutesAndSeconds(annotation.Duration) : "N/A";

        // Cast to int so the label shows a whole number. A score above zero keeps its digits in
        // the default colour with only the percent sign grey; anything else greys the whole text,
        // for example "0%".
        int score = (int)annotation.UserBestOverallScore;

        if (score > 0)
        {
            scoreText.text = string.Format("{0}<color=#5A687A>%</color>", score.ToString());
        }
        else
        {
            scoreText.text = string.Format("<color=#5A687A>{0}%</color>", score);
        }
        
        var tagsMap = CreateTagsMap(this.annotation.Inline);
        var key = AnnotationTag.Instrument + "/" + AnnotationTag.Guitar + "/" + AnnotationTag.Frets;
        // CreateTagsMap always adds this key and the playstyle key, so the indexer does not throw.
        var fretsStr = tagsMap[key];
        fretsText.text = fretsStr != null ? fretsStr : "N/A";
        CalculateFretsCount(fretsStr);

        var playstyleKey = AnnotationTag.Instrument + "/" + AnnotationTag.Guitar + "/" + AnnotationTag.Playstyle;
        var style = tagsMap[playstyleKey];
        CalculatePlaystyle(style);
        SetPlaystyleImage(style, styleImage);

        var instrument = CreateTagsMap(this.annotation.Inline)[AnnotationTag.Instrument];
        CalculateGuitarType(instrument);
        SetInstrumentImage(instrument, instrumentImage);
        
        // Copied into the base field so MatchesDifficulty can compare it with the filter range.
        difficulty = annotation.Difficulty;
        difficultyIndicator.SetDifficulty(difficulty);
    }
}
