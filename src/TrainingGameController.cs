/*
 * Runs a training round. It groups a song's notes by tick, spawns a TrainingNote on a guitar frame
 * for each note of one group at a time, and counts the points the notes report back. Finishing a
 * group raises a heat bar; FixedUpdate drains it slowly toward a floor of 0.05. Passing 1 loads
 * the TrainingOver scene. songNotes is built once in Start, and createNotes and NoteGotScore then
 * take turns: one spawns a group, the other clears it when its count is reached and schedules the
 * next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrainingGameController : MonoBehaviour
{
    public TrainingNote notePrefab;
    public TrainingGuitarFrame guitarFrame;
    private TrainingNote[] notes;
    public AudioController audioController;
    private int score;
    /// <summary>
    /// Used directly as the heat bar's x scale; 0.05 is both the starting value and the floor that
    /// draining stops at.
    /// </summary>
    private float heatbarScore = 0.05f;
    private MusicXML.Song song;
    private int currentMeasure = 0;
    public TextMesh label;
    public GameObject heatBar;
    private float nextNotesTime;
    private bool updateNotes;
    private int startTime;
    private int duration;
    private MusicXML.Note[][] songNotes;
    private MusicXML.Chord[] songChords;

    private void Start()
    {
        startTime = 0;
        duration = 120000000;

        // Absolute tick = measureIndex * 4 + note.time; for example, measure 2 with a note time of
        // 1 gives tick 9.
        int ticksPerMeasure = 4;
        List<MusicXML.Note[]> measureNotesList = new List<MusicXML.Note[]>();
        List<MusicXML.Chord> measureChordsList = new List<MusicXML.Chord>();

        for (int measureIndex = 0; measureIndex < song.measures.Length; measureIndex++)
        {
            MusicXML.Measure measure = song.measures[measureIndex];
            // proccess notes
            SortedDictionary<int, List<MusicXML.Note>> notesByTime = new SortedDictionary<int, List<MusicXML.Note>>();
            for (int noteIndex = 0; noteIndex < measure.notes.Length; noteIndex++)
            {
                MusicXML.Note note = measure.notes[noteIndex];
                int time = measureIndex * ticksPerMeasure + note.time;
                // The window is inclusive at both ends.
                if (time >= startTime && time <= startTime + duration)
                {
                    if (!notesByTime.ContainsKey(time))
                    {
                        notesByTime.Add(time, new List<MusicXML.Note>());
                    }
                    notesByTime[time].Add(note);
                }
            }

            if (notesByTime.Keys.Count > 0)
            {
                foreach (KeyValuePair<int, List<MusicXML.Note>> keyValue in notesByTime)
                {
                    // Each entry of songNotes is one tick's group of notes, not one whole measure.
                    measureNotesList.Add(keyValue.Value.ToArray());
                }
            }
        }

        songNotes = measureNotesList.ToArray();
        songChords = measureChordsList.ToArray();
        UpdateHeatBar();
        createNotes();
    }

    private void FixedUpdate()
    {
        if (heatbarScore > 0.05f)
        {
            // The drain shrinks as the song grows: 100 groups remove 0.0005 per fixed step. It
            // only runs while above 0.05.
            heatbarScore -= 0.005f / (float)System.Math.Sqrt(songNotes.Length);
            UpdateHeatBar();
        }

        // Spawning is deferred until nextNotesTime; updateNotes makes it happen once per scheduled
        // round.
        if (Time.time > nextNotesTime&&updateNotes)
        {
            updateNotes = false;
            createNotes();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (notes != null)
            {
                // Sets the score one short of the group size and adds one, completing the current
                // group at once.
                score = notes.Length-1;
                NoteGotScore(1);
            }
        }
    }

    private void UpdateHeatBar()
    {
        Vector3 barScale = heatBar.transform.localScale;
        barScale.x = heatbarScore;
        heatBar.transform.localScale = barScale;
    }

    public void NoteGotScore(int score)
    {
        // Points are added even when no group is on screen; the check below only runs while notes
        // exist.
        this.score+= score;
        if (notes == null)
        {
            return;
        }
        if (this.score >= notes.Length)
        {
            // Each finished group adds 0.4 / sqrt(group count): 16 groups add 0.1 per round.
            heatbarScore += 0.4f / (float)System.Math.Sqrt(songNotes.Length);
            if (heatbarScore > 1)
            {
                GameOver();
            }
            else
            {
                // new round
                this.score = 0;
                clearNotes();
                // The old notes go immediately, and the next group appears about 0.1 seconds later
                // through FixedUpdate.
                nextNotesTime = Time.time + 0.1f;
                updateNotes = true;
            }
        }
    }

    private void GameOver()
    {
        SceneManager.LoadScene("TrainingOver");
    }

    private void clearNotes()
    {
        label.text = "";
        // Expects notes to be non-null; each spawned note object is destroyed and the array
        // dropped.
        for (int i = 0; i < notes.Length; i++)
        {
            Destroy(notes[i].gameObject);
        }
        notes = null;
    }

    private void createNotes()
    {
        List<TrainingNote> tempNotes = new List<TrainingNote>();
        
        // Wraps around the groups: with 3 groups, a count of 4 selects index 1.
        int measureIndex = currentMeasure % songNotes.Length;
        currentMeasure++;
        label.text = "";
        if (songChords.Length > measureIndex && songChords[measureIndex] != null)
        {
            label.text = songChords[measureIndex].name;
        }

        for (int i = 0; i < songNotes[measureIndex].Length; i++)
        {

            MusicXML.Note songNote = songNotes[measureIndex][i];

            // String numbers are 1-based. The note's stringNumber reverses the order, so string 1
            // becomes 5 and string 6 becomes 0.
            int stringIndex = songNote.stringNumber - 1;
            int fretIndex = songNote.fretNumber;

            TrainingNote note = Instantiate(notePrefab);
            note.text = "" + fretIndex;
            note.trainingController = this;
            note.fret = fretIndex;
            note.stringNumber = 5 - stringIndex;
            note.transform.parent = guitarFrame.transform;

            GameObject guitarString = guitarFrame.strings[stringIndex];
            GameObject guitarFret = guitarFrame.frets[fretIndex];

            // x comes from the fret, y from the string, and z is lowered by 1 plus the string
            // index, so notes on different strings sit at different depths.
            note.transform.localPosition = new Vector3(guitarFret.transform.localPosition.x, guitarString.transform.localPosition.y, guitarString.transform.localPosition.z -1f- stringIndex);

            tempNotes.Add(note);
        }
        notes = tempNotes.ToArray();
    }
}
