/*
 * Draws a song's notes as coloured bars on a horizontal timeline and moves a play line and a
 * played overlay across it. LayoutFromSong first totals the song's length, then places one pooled
 * sprite per note, taking x from the note's timing and y from its string. SetTimelineRange stores
 * a 0–1 window, and UpdateDarkening shades the parts of the timeline outside it.
 * MovePlayLineToProgress maps progress within that window onto the background width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Privaria.Annotation.V1;

public class GameTimeline : MonoBehaviour
{
    public SpriteObject background;
    [SerializeField] private SpriteObject playLine;
    [SerializeField] private SpriteObject playedOverlay;
    [SerializeField] private SpriteObject leftDarkening;
    [SerializeField] private SpriteObject rightDarkening;

    [SerializeField] private GameObject notesContainer;

    [SerializeField] private Sprite squareSprite;

    /// <summary>
    /// Pool of note sprites kept across layouts. Entries beyond the last note placed stay inactive.
    /// </summary>
    private SpriteObject[] sprites = new SpriteObject[0];

    /// <summary>
    /// The visible window, as fractions of the whole timeline. The values 0 and 1 show all of it.
    /// </summary>
    private float progressMin = 0f;
    private float progressMax = 1f;

    private void Start()
    {
        // With the default 0–1 window, both darkening sprites get zero width and are hidden.
        UpdateDarkening();
    }

    /// <summary>
    /// Destroys every pooled sprite and empties the pool, so the next layout creates all of its
    /// sprites anew.
    /// </summary>
    public void ClearTimeline() {
        foreach (var sprite in sprites) {
            Destroy(sprite.gameObject);
        }
        sprites = new SpriteObject[0];
    }

    public void LayoutFromSong(Privaria.Annotation.V1.MusicSheet song)
    {
        GetMeasureCount(song);

        var totalSquareHeight = background.actualHeight / 6f;
        float currentSongTime = 0;
        float songTime = 0;
        int horizontalIndex = 0;
        // Starts from the existing pool so that reused sprites stay in it. Only newly created
        // sprites are appended.
        var newSprites = new List<SpriteObject>();
        newSprites.AddRange(sprites);


        foreach (var sprite in sprites)
        {
            sprite.gameObject.SetActive(false);
        }

        // First pass: totals the song's length in the same units used later for each note. Only
        // measures with Number at least 0 and a nonzero Tempo count. Each adds beats / beatType /
        // tempo, so a 4/4 measure at tempo 2 adds 0.5.
        for(int i = 0; i < song.Rehearsals.Count; i++) {
            for(int j = 0; j < song.Rehearsals[i].Measures.Count; j++) {
                var measure = song.Rehearsals[i].Measures[j];
                if(measure.Number >= 0 && measure.Tempo != 0) {
                    float beats = measure.Beats;
                    float beatType = measure.BeatType;
                    float measureTempo = measure.Tempo;
                    songTime += beats / beatType / measureTempo;
                }
            }
        }
        currentSongTime = 0;

        for(int i = 0; i < song.Rehearsals.Count; i++) {
            for(int j = 0; j < song.Rehearsals[i].Measures.Count; j++) {
                var measure = song.Rehearsals[i].Measures[j];
                // Uses the same filter as the first pass, so notes are placed only in measures
                // that added to songTime.
                if(measure.Number >= 0 && measure.Tempo != 0) {
                float beats = measure.Beats;
                float beatType = measure.BeatType;
                float measureTempo = measure.Tempo;
                
                    // Only the first voice is read, so every measure that passes the filter needs
                    // at least one voice.
                    for(int l = 0; l < song.Rehearsals[i].Measures[j].Voices[0].PlayEvents.Count; l++) {
                        var playEvent = song.Rehearsals[i].Measures[j].Voices[0].PlayEvents[l];

                        for(int k = 0; k < playEvent.Notes.Count; k++) {
                            var note = playEvent.Notes[k];
                            int lineNumber = note.Technical.StringNumber;
                            int fret = note.Technical.Fret;
                            // Converts the measure's divisions into song-time units. With 480
                            // divisions at tempo 2 this gives 3840. An offset of 960 then starts
                            // 0.25 into the measure, and a note of 480 divisions lasts 0.125, a
                            // quarter of that 0.5-long measure.
                            float divisionsPerUnit = measureTempo * measure.Divisions * 4f;
                            float intervalStart = currentSongTime + ((float)playEvent.Offset / divisionsPerUnit);
                            float intervalEnd = currentSongTime + ((float)playEvent.Offset + (float)note.Duration) / divisionsPerUnit;
                            float intervalSquareLength = System.Math.Abs(System.Math.Abs(intervalEnd) - System.Math.Abs(intervalStart));
                            // Dividing by songTime turns each time into a 0–1 fraction of the
                            // whole song.
                            intervalStart = intervalStart / songTime;
                            intervalEnd = intervalEnd / songTime;
                            intervalSquareLength = intervalSquareLength / songTime;

                            // Very short notes are widened to 0.2% of the timeline width.
                            if(intervalSquareLength < 0.002f) {
                                intervalSquareLength = 0.002f;
                            }
                    
                            intervalStart = intervalStart * background.actualWidth;
                            intervalSquareLength = intervalSquareLength * background.actualWidth;

                            SpriteObject instSprite;

                            // Reuses the pooled sprite at this note's index if there is one;
                            // otherwise a new sprite is created and appended.
                            if (sprites.Length > horizontalIndex) {
                                instSprite = sprites[horizontalIndex];
                                instSprite.gameObject.SetActive(true);
                            } else {
                                instSprite = CreateSquareSprite();
                                newSprites.Add(instSprite);
                                
                            }
                        
                            instSprite.name = string.Format("Note ({0})", fret.ToString());

                            instSprite.GetComponent<SpriteRenderer>().color = PrivariaColorUtility.GetFretColor(note.Technical.Fret);

                            // Rows run top-down by string number, each one sixth of the height
                            // below the previous.
                            float yPos = background.actualHeight / 2f - totalSquareHeight / 2 - (background.actualHeight / 6f) * lineNumber;
                            // Sprites are positioned by their centre, so half the bar length is
                            // added to the left-aligned start. For a background 10 wide, a start
                            // of 2 and a length of 1 give x = -5 + 2 + 0.5 = -2.5.
                            instSprite.localPosition = new Vector3(
                                -background.actualWidth / 2f + intervalStart + intervalSquareLength / 2f,
                                yPos,
                                -2f
                            );
                            instSprite.SetWidth(intervalSquareLength);
                            // Each bar's height is a tenth of the background, less than the
                            // one-sixth row pitch, which leaves a gap between the string rows.
                            instSprite.SetHeight(background.actualHeight * 0.1f);

                            horizontalIndex++;
                        }
                    }
                    // Advances by the measure's length only after all of its notes are placed,
                    // because each note's offset is measured from the start of its measure.
                    currentSongTime += beats / beatType / measureTempo;
            
                }
            }
        }

        sprites = newSprites.ToArray();
    }

    public void SetTimelineRange(float min, float max)
    {
        // An inverted window is ignored and the previous range is kept. Otherwise the values are
        // clamped to 0–1.
        if(min > max)
            return;
        if(min < 0)
            min = 0;
        if(max > 1)
            max = 1;

        progressMin = min;
        progressMax = max;

        UpdateDarkening();
    }

    private void UpdateDarkening() {
        // The usable width leaves out half the play line's x scale. For a background 10 wide, a
        // scale of 0.2 and a window of 0.2–0.7, maxWidth is 9.9, the left shade is 1.98 wide and
        // the right shade is 2.97 wide.
        float maxWidth = background.actualWidth - playLine.localScale.x / 2f;
        var leftDarkeningWidth = (maxWidth * progressMin);
        var rightDarkeningWidth = maxWidth - (maxWidth * progressMax);

        if(leftDarkeningWidth > 0)
        {
            leftDarkening.gameObject.SetActive(true);
            leftDarkening.SetWidth(leftDarkeningWidth);
            // Each shade is centred half its own width in from the background's edge, so it starts
            // exactly at that edge.
            leftDarkening.SetLocalXPosition(-background.actualWidth / 2f + leftDarkeningWidth / 2f);
        }
        else {
            leftDarkening.gameObject.SetActive(false);
        }


        if(rightDarkeningWidth > 0)
        {
            rightDarkening.gameObject.SetActive(true);
            rightDarkening.SetWidth(rightDarkeningWidth);
            rightDarkening.SetLocalXPosition(background.actualWidth / 2f - rightDarkeningWidth / 2f);
        }
        else {
            rightDarkening.gameObject.SetActive(false);
        }
    }

    public void MovePlayLineToProgress(float progress)
    {
        // Progress is clamped to 0–1 and measured within the current window, not across the whole
        // timeline.
        if(progress < 0) {
            progress = 0;
        }
        else if (progress > 1) {
            progress = 1;
        }
    
        float maxWidth = background.actualWidth - playLine.localScale.x / 2f;
        float viewableWidth = maxWidth * (progressMax - progressMin);
        float rangeStart = maxWidth * progressMin;

        // With a maxWidth of 9.9 and a 0.2–0.7 window, the viewable width is 4.95 and the range
        // starts at 1.98. Progress 0.5 puts the line at -5 + 1.98 + 2.475, plus half the line's
        // own width.
        float playLineX = -background.actualWidth / 2f + rangeStart + (viewableWidth * progress) + playLine.actualWidth / 2f;
        playLine.SetLocalXPosition(playLineX);

        float playedOverlayWidth = viewableWidth * progress;

        if(playedOverlayWidth > 0)
        {
            playedOverlay.gameObject.SetActive(true);
            playedOverlay.SetWidth(playedOverlayWidth);
            playedOverlay.SetLocalXPosition(-background.actualWidth / 2f + rangeStart + playedOverlayWidth / 2f);
        }
        else {
            playedOverlay.gameObject.SetActive(false);
        }
    }

    private int GetNotesCount(Privaria.Annotation.V1.MusicSheet song) {
        int noteCount = 0;
        for(int rehearsal = 0; rehearsal < song.Rehearsals.Count; rehearsal++) {
            for(int measure = 0; measure < song.Rehearsals[rehearsal].Measures.Count; measure++) {
                var currentMeasure = song.Rehearsals[rehearsal].Measures[measure];

                if(currentMeasure.Number < 0 || currentMeasure.Tempo == 0)
                    continue;

                for(int playEvent = 0; playEvent < song.Rehearsals[rehearsal].Measures[measure].Voices[0].PlayEvents.Count; playEvent++) {
                    noteCount += song.Rehearsals[rehearsal].Measures[measure].Voices[0].PlayEvents[playEvent].Notes.Count;
                }
            }
        }

        return noteCount;
    }

    /// <summary>
    /// Counts the measures that pass the layout filter: Number at least 0 and a nonzero Tempo.
    /// </summary>
    private int GetMeasureCount(Privaria.Annotation.V1.MusicSheet song) {
        int measureCount = 0;
        for(int rehearsal = 0; rehearsal < song.Rehearsals.Count; rehearsal++) {
            for(int measure = 0; measure < song.Rehearsals[rehearsal].Measures.Count; measure++) {
                var currentMeasure = song.Rehearsals[rehearsal].Measures[measure];
                if(currentMeasure.Number < 0 || currentMeasure.Tempo == 0)
                    continue;

                measureCount = measureCount + 1;
            }
        }

        return measureCount;
    }

    private SpriteObject CreateSquareSprite()
    {
        GameObject gameObject = new GameObject();
        gameObject.AddComponent<SpriteRenderer>();
        gameObject.AddComponent<SpriteObject>();
        // Passing false keeps the new object's local transform, so layout coordinates are relative
        // to notesContainer.
        gameObject.transform.SetParent(notesContainer.transform, false);

        gameObject.GetComponent<SpriteRenderer>().sprite = squareSprite;

        return gameObject.GetComponent<SpriteObject>();
    }
}
