/*
 * Drives one play-through of a guitar song in 3D. Start parses the selected song's MusicXML in
 * createNotes, which creates one Note3D per note and one ChordArea3D per chord that is not
 * skipped, lays them out along x by measure and time, and sets them moving left. Notes report back
 * at most once each through NoteGotScore, which adds to the score and counts finished notes.
 * FixedUpdate starts the music three seconds after Start. Once every note has finished, it ends
 * the game or, in practice mode with too few hits, reloads the game scene. AdjustGameSpeed
 * rescales all velocities and the audio tempo together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController3D : MonoBehaviour
{
    // Destroyed game object will be spawned here.
    public Note3D notePrefab;
    /// <summary>
    /// Instantiated per chord, then sized and placed in createNotes to mark the span the chord
    /// covers.
    /// </summary>
    public ChordArea3D chordAreaPrefab;
    /// <summary>
    /// Filled only at the end of createNotes. UpdateNotesAndChordSpeeds and FixedUpdate iterate
    /// these arrays afterwards.
    /// </summary>
    private Note3D[] notes;
    private ChordArea3D[] chordAreas;

    // The horizontal speed of the game objects.
    [SerializeField]
    public float noteSpeed;
    public bool autoPlay;

    // The point where tap should be made.
    [SerializeField]
    public GameObject backLine;

    /// <summary>
    /// MusicXML divisions per quarter note; note and chord times are given in these units.
    /// </summary>
    private float divisions;
    private float tempo;              // quarter note per min
    /// <summary>
    /// Time-signature numerator and denominator from the song, used by measureDuration.
    /// </summary>
    private float beats;
    private float beatType;
    private float multip;

    /// <summary>
    /// Sum of the values passed to NoteGotScore. Notes pass 1 for a hit and 0 for a miss, so this
    /// counts hits.
    /// </summary>
    private int score = 0;

    public GameObject guitarFrame;
    public GameObject[] strings;

    public AudioController audioController;

    /// <summary>
    /// Notes that have reported a hit or a miss. The song ends when this reaches notes.Length.
    /// </summary>
    private int finishedNotes = 0;
    private float refTime;
    public bool gameIsOver = false;

    private bool hasStarted = false;

    public int gameSpeedPercentage = 100;

    /// <summary>
    /// Base speed scaled by the percentage; for example, noteSpeed 10 at 50 percent gives 5.
    /// </summary>
    public float currentNoteSpeed { get { return noteSpeed * (gameSpeedPercentage / 100f); } }

    /// <summary>
    /// Seconds per measure: beats/beatType whole notes, times 4 quarter notes, each lasting
    /// 60/tempo seconds. For 3/4 at 60 bpm: 0.75 × 60 / 60 × 4 = 3 seconds.
    /// </summary>
    public float measureDuration { get { return beats / beatType * 60.0f / tempo * 4; } }

    // Use this for initialization
    void Start()
    {
        // Reference point for the three-second delay before FixedUpdate starts the music.
        refTime = Time.time;
        audioController = GetComponent<AudioController>();
        // Falls back to a fixed song when the scene is entered without a selection.
        if (GameInfo.selectedSong == null)
        {
            GameInfo.selectedSong = new SongInfo("", "", "Greensleeves.musicxml", "", 0, 12);
        }
        LoadSong();
    }

    private void LoadSong()
    {
        createNotes();


    }

    public void AdjustGameSpeed(int percentage)
    {
        // Acts only on a real change, so repeated calls with the same value leave velocities and
        // tempo untouched.
        if (gameSpeedPercentage != percentage)
        {
            gameSpeedPercentage = percentage;
            UpdateNotesAndChordSpeeds();
            audioController.SetTempo(percentage);
        }
    }


    public void GameOver()
    {
        SceneManager.LoadScene(GameInfo.isPracticeMode ? "TrainingOver" : "GameOver");
    }

    /// <summary>
    /// Called by each Note3D when it is judged, at most once per note.
    /// </summary>
    public void NoteGotScore(int score)
    {
        this.score += score;
        this.finishedNotes += 1;
    }

    void StartNotes()
    {
        UpdateNotesAndChordSpeeds();
    }

    void UpdateNotesAndChordSpeeds()
    {
        foreach (Note3D note in notes)
        {
            note.SetSpeed(currentNoteSpeed);
        }

        foreach (ChordArea3D chordArea in chordAreas)
        {
            chordArea.SetSpeed(currentNoteSpeed);
        }
    }

    void FixedUpdate()
    {
        // Without an AudioController on this object, the song never starts or ends.
        if (audioController == null) return;

        // hasStarted makes the music start only once, on the first physics step more than three
        // seconds after Start.
        if (Time.time - refTime > 3f && !hasStarted)
        {
            hasStarted = true;
            audioController.PlayBackgroundMusic();
        }

        if (!hasStarted) return;

        // Checked on every physics step. With zero notes, this is true as soon as the music
        // starts.
        if (finishedNotes >= notes.Length)
        {
            gameIsOver = true;

            // score counts hits, so this ratio is the fraction of notes hit. Practice mode reloads
            // the song until more than 95% are hit. Normal mode, and a song with no notes, always end.
            if (notes.Length == 0 || ((float)score / (float)notes.Length) > 0.95 || (!GameInfo.isPracticeMode))
            {
                GameOver();
            }
            else
            {
                // restart this song
                SceneManager.LoadScene("GameScene");
            }
        }
    }

    /// <summary>
    /// Reads the song file, fills the notes and chordAreas arrays, and sets everything moving. The
    /// x positions are fixed here from currentNoteSpeed at load time; later speed changes alter
    /// only velocities.
    /// </summary>
    void createNotes()
    {
        // The selected song's MusicXML file is read from the songs folder by its name.
        var songDocument = new System.Xml.XmlDocument();
        songDocument.Load(GameInfo.songsPath + "/" + GameInfo.selectedSong.songName);
        MusicXML.Song parsedSongData = new MusicXML.Song(songDocument);

        List<Note3D> notes = new List<Note3D>();
        List<ChordArea3D> chordAreas = new List<ChordArea3D>();

        float currentCompleteDuration = GameInfo.selectedSong.duration; // saved duration in the static class due to music selection scene requirements

        tempo = parsedSongData.tempo;
        // A zero tempo would make measureDuration infinite, so 60 is used instead.
        if (tempo == 0)
            tempo = 60;

        beats = parsedSongData.beats;

        Debug.Log("TEMPO " + parsedSongData.tempo + " BEATS " + parsedSongData.beats +
                  " BEAT TYPE " + parsedSongData.beatType + " " + parsedSongData.measures.Length);

        beatType = parsedSongData.beatType;

        multip = 1.0f / (beats / 2.0f); // take it to 0-1 scale

        divisions = parsedSongData.divisions;
        Debug.Log("Divisions: " + parsedSongData.divisions);

        float startPos = 0f;

        // Every offset starts at the back line's absolute x distance from the parent origin.
        startPos = Mathf.Abs(backLine.transform.localPosition.x);

        // live gameplay
        for (int m = 0; m < parsedSongData.measures.Length; m++) // number of measures
        {
            for (int c = 0; c < parsedSongData.measures[m].chords.Length; c++)
            {
                MusicXML.Chord currentChord = parsedSongData.measures[m].chords[c];

                // Example: time 2 with divisions 1 and speed 5 gives relativeTime 30. In measure m
                // = 1 with a 3-second measure, noteOffset = startPos + 1 × 3 × 5 + 30 / 3 =
                // startPos + 25. Notes use the same formula, so notes and chord areas line up.
                float relativeTime = currentChord.time / divisions * 3 * currentNoteSpeed;
                float noteOffset = startPos + (m * measureDuration * currentNoteSpeed + relativeTime / measureDuration);

                // A chord whose name ends in "0" gets no chord area.
                if (currentChord.name.EndsWith("0"))
                {
                    Debug.Log("THIS IS THE START");
                    continue;
                }

                // A CX chord stretches an area from the previous chord's offset to past its own
                // longest note. It needs a previous chord in the same measure, because at c = 0
                // the index c − 1 is out of range.
                if (currentChord.name == "CX")
                {
                    MusicXML.Chord previousChord = parsedSongData.measures[m].chords[c - 1];
                    ChordArea3D chordArea = Instantiate(chordAreaPrefab);
                    chordArea.transform.SetParent(guitarFrame.transform.parent);

                    relativeTime = previousChord.time / divisions * 3 * currentNoteSpeed;
                    float prevNoteOffset = startPos + (m * measureDuration * currentNoteSpeed + relativeTime / measureDuration);

                    float offset = Mathf.Abs(Mathf.Abs(prevNoteOffset) - Mathf.Abs(noteOffset));

                    // Find length of longest note in chord
                    float maxLength = 0f;
                    // Among this measure's notes that start from this chord's offset up to 0.2
                    // units after it, keep the longest drawn length.
                    foreach (MusicXML.Note note in parsedSongData.measures[m].notes)
                    {
                        float noteRelativeTime = note.time / divisions * 3 * currentNoteSpeed;
                        float currentNoteOffset = startPos + (m * measureDuration * currentNoteSpeed + noteRelativeTime / measureDuration);

                        // For a non-negative offset, this is simply the prefab's x scale.
                        float noteLength = Math.Abs(currentNoteOffset + notePrefab.transform.localScale.x) - Math.Abs(currentNoteOffset);
                        if (currentNoteOffset >= noteOffset && currentNoteOffset < noteOffset + 0.2f)
                        {
                            if (noteLength > maxLength)
                            {
                                maxLength = noteLength;
                            }
                        }
                    }

                    offset += maxLength;
                    // Width is the gap plus the longest note, and centring at prevNoteOffset +
                    // offset / 2 puts the left edge at the previous chord.
                    chordArea.transform.localScale = new Vector3(offset, 50f, 0f);
                    chordArea.transform.localPosition = new Vector3(prevNoteOffset + offset / 2f, 25f, 1f);
                    chordAreas.Add(chordArea);
                }
                else
                {
                    // Any other chord gets an area one note wide, with its left edge at the
                    // chord's offset.
                    ChordArea3D chordArea = Instantiate(chordAreaPrefab);
                    chordArea.transform.SetParent(guitarFrame.transform.parent);

                    float noteLength = notePrefab.transform.localScale.x;
                    chordArea.transform.localScale = new Vector3(noteLength, 50f, 0f);
                    chordArea.transform.localPosition = new Vector3(noteOffset + noteLength / 2f, 25f, 1f);
                    chordAreas.Add(chordArea);
                }
            }

            for (int n = 0; n < parsedSongData.measures[m].notes.Length; n++) // all notes in a measure
            {
                MusicXML.Note note = parsedSongData.measures[m].notes[n];

                float relativeTime = note.time / divisions * 3 * currentNoteSpeed;
                // MusicXML strings are numbered from 1, so strings 1 to 6 map to indices 0 to 5
                // and to inverted numbers 5 to 0.
                int stringNumber = note.stringNumber - 1;
                int fret = note.fretNumber;
                Note3D note3D = Instantiate(notePrefab);

                float noteOffset = startPos + (m * measureDuration * currentNoteSpeed + relativeTime / measureDuration);

                var inverseStringNumber = 5 - stringNumber;  // string number are inversed in the UI

                var targetString = strings[stringNumber].transform;

                // Shifting by half the note's width puts its left edge at noteOffset, the edge
                // Note3D measures against the back line.
                note3D.transform.localPosition = new Vector3(noteOffset + note3D.transform.localScale.x / 2f, targetString.localPosition.y, targetString.localPosition.z);
                note3D.autoPlay = autoPlay;
                // Configure reparents the note under guitarFrame's parent, the same parent as the
                // chord areas.
                note3D.Configure(this, fret, inverseStringNumber, guitarFrame.transform.parent, backLine, noteOffset);
                notes.Add(note3D);
            }
        }

        // The local lists shadow the fields; these assignments are what the speed updates and
        // FixedUpdate read.
        this.notes = notes.ToArray();
        this.chordAreas = chordAreas.ToArray(); // works because ui elements are created at 0,0 position
        // Start the game
        StartNotes();
    }
}
