/*
 * Reads the first part of a MusicXML document into tempo, meter, divisions and an array of
 * measures. The Song constructor walks the part's measure elements in order. ReadMeasure walks
 * each measure's children with a time cursor that starts again at 0. The divisions, beats,
 * beatType and tempo fields are shared by every ReadMeasure call, which is what carries them from
 * one measure into the next. Text and Int turn a missing or unparsable child into an empty string
 * or a fallback chosen by the caller.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A partwise MusicXML score read into measures of tab notes (string and fret) and chord symbols,
/// each placed at its time in divisions from the start of its measure.
/// </summary>
namespace MusicXML
{
    public class Song
    {
        public float tempo;
        public int beats;
        public int beatType;
        public int divisions;
        public Measure[] measures;

        /// <summary>
        /// Reads the first part. Attributes and tempo keep their last value; a note marked as a
        /// chord starts with the note before it; backup and forward move the measure's clock.
        /// </summary>
        public Song(XmlDocument document)
        {
            var measureList = new List<Measure>();
            // "//part" picks the first part element anywhere in the document; with none, measures
            // is an empty array, not null.
            XmlNode part = document.SelectSingleNode("//part");
            if (part != null)
            {
                foreach (XmlNode measureNode in part.SelectNodes("measure"))
                {
                    measureList.Add(ReadMeasure(measureNode));
                }
            }
            measures = measureList.ToArray();
        }

        private Measure ReadMeasure(XmlNode measureNode)
        {
            var notes = new List<Note>();
            var chords = new List<Chord>();
            int time = 0;
            int lastNoteTime = 0;
            foreach (XmlNode node in measureNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case "attributes":
                        // Before any attributes element is read, these fields are 0.
                        divisions = Int(node, "divisions", divisions);
                        beats = Int(node, "time/beats", beats);
                        beatType = Int(node, "time/beat-type", beatType);
                        break;
                    case "sound":
                    case "direction":
                        // A sound element holds the tempo attribute itself, while a direction is
                        // searched for a sound anywhere below it; a non-numeric tempo makes
                        // float.Parse throw FormatException.
                        XmlAttribute tempoAttribute = (node.Name == "sound" ? node : node.SelectSingleNode(".//sound"))?.Attributes?["tempo"];
                        if (tempoAttribute != null)
                        {
                            tempo = float.Parse(tempoAttribute.Value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        break;
                    case "harmony":
                        // The name joins the root step with the kind's text attribute, so C and
                        // "m7" give "Cm7"; missing parts add "", so a bare harmony gives an empty
                        // name.
                        chords.Add(new Chord { time = time, name = Text(node, "root/root-step") + Text(node, "kind/@text") });
                        break;
                    case "backup":
                        // After a 4-division note has moved time to 4, a backup of 4 returns it to
                        // 0, so a second voice starts where the first did.
                        time -= Int(node, "duration", 0);
                        break;
                    case "forward":
                        time += Int(node, "duration", 0);
                        break;
                    case "note":
                        // Tracing an example: a note of duration 2 starts at 0 and moves time to
                        // 2. A chord note that follows takes lastNoteTime 0, and since 0 differs
                        // from 2, time stays at 2.
                        int noteTime = node.SelectSingleNode("chord") != null ? lastNoteTime : time;
                        // Rests and notes without a technical string are not stored; they still
                        // move the cursor below.
                        if (node.SelectSingleNode("rest") == null && node.SelectSingleNode(".//technical/string") != null)
                        {
                            notes.Add(new Note
                            {
                                time = noteTime,
                                stringNumber = Int(node, ".//technical/string", 0),
                                fretNumber = Int(node, ".//technical/fret", 0),
                            });
                        }
                        if (noteTime == time)
                        {
                            time += Int(node, "duration", 0);
                        }
                        // lastNoteTime is updated for rests too, so a chord note after a rest
                        // shares the rest's time.
                        lastNoteTime = noteTime;
                        break;
                }
            }
            return new Measure { notes = notes.ToArray(), chords = chords.ToArray() };
        }

        private static string Text(XmlNode node, string path)
        {
            // Gives "" when the path matches nothing, and trims surrounding whitespace from the
            // text it finds.
            return node.SelectSingleNode(path)?.InnerText?.Trim() ?? "";
        }

        private static int Int(XmlNode node, string path, int fallback)
        {
            // Text that is not a whole number, such as "" or "2.5", gives the fallback.
            return int.TryParse(Text(node, path), out int value) ? value : fallback;
        }
    }

    public class Measure
    {
        public Note[] notes;
        public Chord[] chords;
    }

    public class Note
    {
        public int time;
        public int stringNumber;
        public int fretNumber;
    }

    public class Chord
    {
        public int time;
        public string name;
    }
}
