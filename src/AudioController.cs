/*
 * Captures microphone audio into a looping clip and hands the newest window of samples to a
 * DetectionAlgorithm on every frame. The algorithm calls Handle on this controller with its
 * results. In tuner mode, the strongest detected pitch is smoothed, matched to one of six string
 * names and sent to a TunerController. Otherwise, detected pitches are matched against play events
 * from RegisterNotes to mark notes as played, and Reset rewinds that matching. Raw samples also go
 * to a registered CameraController in 2048-sample chunks.
 */
using UnityEngine;
using PRIVARIA;
using System;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class AudioController : MonoBehaviour, IHandler
{

    /// <summary>
    /// Reports sampleRate, which holds the clip's actual rate once StartMic has run.
    /// </summary>
    public int frequency { get { return sampleRate; } }

    /// <summary>
    /// Requested capture rate. StartMic raises it to a device minimum above it or lowers it to a
    /// device maximum below it, ignoring a bound of 0, then replaces it with the rate the clip
    /// really got.
    /// </summary>
    private int sampleRate = 44100;
    /// <summary>
    /// Length of the newest-sample window passed to detection each frame; StartMic cuts it to 4096
    /// when the clip runs at 16000 Hz.
    /// </summary>
    private int bufferSize = 1024 * 8;
    /// <summary>
    /// Passed to DetectionAlgorithm, which divides peak bin positions by it to turn them into note
    /// numbers.
    /// </summary>
    private int cents = 20;

    private int strikeTurn = -1;

    public string annFile;
    private PRIVARIA.GuitarNetwork ann;

    private AudioClip mic;

    /// <summary>
    /// Chooses in Handle between tuner handling and play-event matching.
    /// </summary>
    public bool enableTuner = false;
    public TunerController tunerController;

    public AudioClip bgMusic;
    
    private float pauseTime;

    ArrayList[] notes = new ArrayList[60];
    ArrayList[] longNotes = new ArrayList[60];
    /// <summary>
    /// Filled by RegisterNotes; findPlayEvent searches it forward from playEventIndex.
    /// </summary>
    private List<InnerPlayEvent> playEvents = new List<InnerPlayEvent>();

    double[] prevOutcome = new double[60];
    double[] maxCents = new double[60];
    int[] prevStrikeCount = new int[60];
    int[] activeNotes = new int[60];

    float[] maxNotes = new float[100];
    float[] micData;

    private int micIndex;
    private int playEventIndex;

    double[] prevSpectrum;
    double prevAmplitude;

    float strikeTime;
    /// <summary>
    /// Paired by index with ebgdaeNames; tuner cents are (pitch − number) × 100, so one unit here
    /// is 100 cents.
    /// </summary>
    private static readonly double[] ebgdaeNumbers = new double[] { 20, 25, 30, 35, 39, 44 };
    private static readonly string[] ebgdaeNames = new string[] { "E", "A", "D", "G", "B", "e" };

    private string micName;
    private string micDeviceName = "";

    Stopwatch strikeTimeSw = new Stopwatch();

    HashSet<int> playingNotes = new HashSet<int>();

    Stopwatch dur = new Stopwatch();

    Stopwatch dur2 = new Stopwatch();

    private bool isStarted = false;
    /// <summary>
    /// Read position for forwarding samples to cameraController; -1 means unset.
    /// </summary>
    private int prevMicPosition = -1;

    PRIVARIA.DSP dsp = new PRIVARIA.DSP();
    private bool hasSentSampleRateEvent = false;

    public void RegisterNotes(int[] noteNumbers, Note[] notes)
    {
        InnerPlayEvent playEvent = new InnerPlayEvent(noteNumbers, notes);
        // Events whose notes are all null are built already cleared and are dropped here, so every
        // stored event has at least one note, which InnerPlayEvent.Distance needs.
        if(!playEvent.isCleared) {
            playEvents.Add(playEvent);
        }
    }

    string prevStrikes = "";

    public void SetBackgroundMusic(AudioClip music) {
        this.bgMusic = music;
    }

    public void PlayBackgroundMusic() {
    }

    /// <summary>
    /// Guard so repeated calls start only one recording loop; the flag is cleared when no recording
    /// starts (no permission, no microphone) and by StartRecording when recording stops.
    /// </summary>
    public void StartMicrophone() {
        if(isStarted) {
            return;
        }
        isStarted = true;
        PrivariaLogger.Log("start audio ctrl");
        if(PermissionsHandler.HasPermission(CalvoNia.Type.Microphone))
            StartMic();
        else {
            PrivariaLogger.Log("Unable to start Microphone: Permission hasn't been granted!");
            isStarted = false;
        }
    }

    void StartMic()
    {
        PrivariaLogger.Log("start mic");
        bool isFirst = true;
        // Picks the first device, then lets any later device whose lowercased name contains built,
        // iphone, ipad or android replace it, so the last such match wins. Example: USB, Built-in
        // Mic, Headset picks Built-in Mic.
        foreach (string device in Microphone.devices)
        {
            int minRate;
            int maxRate;
            Microphone.GetDeviceCaps(device, out minRate, out maxRate);
            PrivariaLogger.Log(device + " sample rate " + sampleRate + " min " + minRate + " max " + maxRate);
            if (isFirst || device.ToLower().Contains("built") || device.ToLower().Contains("iphone") || device.ToLower().Contains("ipad") || device.ToLower().Contains("android"))
            {
                isFirst = false;
                micName = device;
                PrivariaLogger.Log("*** " + device + " sample rate " + sampleRate + " min " + minRate + " max " + maxRate);
            }
        }
        int deviceSampleRateMin, deviceSampleRateMax;
        Microphone.GetDeviceCaps(micName, out deviceSampleRateMin, out deviceSampleRateMax);
        // Example: a requested 44100 with a 48000 minimum becomes 48000, and with a 22050 maximum
        // becomes 22050. When both bounds are 0, it stays 44100.
        if(deviceSampleRateMin > sampleRate && deviceSampleRateMin != 0) {
            sampleRate = deviceSampleRateMin;
        } else if(deviceSampleRateMax < sampleRate && deviceSampleRateMax != 0) {
            sampleRate = deviceSampleRateMax;
        }
        // Clearing isStarted lets a later StartMicrophone call try again.
        if (Microphone.devices.Length < 1)
        {
            PrivariaLogger.Log("No microphone found!");
            isStarted = false;
            return;
        }

        int micRecordingDuration = 60;
        // Records into a looping 60-second clip, so the write position wraps back to 0.
        mic = Microphone.Start(micName, true, micRecordingDuration, sampleRate);
        // The granted rate can differ from the request; everything below uses the clip's
        // frequency.
        sampleRate = mic.frequency;
        if (mic.frequency == 16000)
        {
            bufferSize = 4096;
        }

        // The algorithm gets the actual rate and calls Handle on this controller for each
        // processed window.
        algo = new DetectionAlgorithm(mic.frequency, cents);
        algo.RegisterHandler(this);

        // The preference flag keeps this event to one send per stored set of preferences.
        if(!PrivariaPlayerPrefs.HasSentMicInfoEvent()) {
            PrivariaPlayerPrefs.SetHasSentMicInfoEvent(true);
            PrivariaFirebase.LogEvent("audiocontroller_mic_info", 
                new Parameter("name", micName), 
                new Parameter("actual_sample_rate", mic.frequency), 
                new Parameter("min_sample_rage", deviceSampleRateMin), 
                new Parameter("max_sample_rate", deviceSampleRateMax)
            );
            hasSentSampleRateEvent = true;
        }
        // Blocks until the device has written its first samples, so the first reads in
        // StartRecording see recorded data.
        do { }
        while (Microphone.GetPosition(micName) <= 0);

        micIndex = 0;

        micData = new float[micRecordingDuration * sampleRate * 2];

        PrivariaLogger.Log("StartRecording");
        StartCoroutine("StartRecording");
    }

    private DetectionAlgorithm algo;

    public AudioSource GetAudioSource() {
        return audioSource;
    }

    /// <summary>
    /// Ending the device makes IsRecording false, so StartRecording's loop exits on its next pass
    /// and clears isStarted.
    /// </summary>
    public void StopMic()
    {
        Microphone.End(micName);
        Destroy(mic);
    }

    private AudioSource audioSource;
    private CameraController cameraController;
    private bool isPaused;

    /// <summary>
    /// Runs once per frame while recording. Detection always sees the newest bufferSize samples,
    /// overlapping earlier frames. The camera gets each sample once, in 2048-sample chunks tracked
    /// by prevMicPosition.
    /// </summary>
    IEnumerator StartRecording()
    {
        float[] data = new float[bufferSize];
        float[] resData = new float[2048];
        prevMicPosition = Microphone.GetPosition(micName);
        while (Microphone.IsRecording(micName))
        {
            int micPosition = Microphone.GetPosition(micName);
            if(prevMicPosition < 0) {
                prevMicPosition = micPosition;
            }
            // Skipped until the write position passes bufferSize, which also happens just after
            // each wrap. Example: position 10000 with a buffer of 8192 reads samples 1808 to 9999.
            if (micPosition - bufferSize > 0)
            {
                int startPosition = micPosition - bufferSize;
                if (startPosition >= 0)
                {
                    mic.GetData(data, startPosition);
                }
                // Pausing stops only detection; camera forwarding continues.
                if(!isPaused) {
                    algo.HandleData(data, 0);
                }
                // i starts as the number of samples written since prevMicPosition, wrap included,
                // and each pass consumes 2048; a remainder under 2048 waits for a later frame.
                // Example: a clip of 2,646,000 samples with prev 2,645,000 and position 3,000
                // gives i = 4,000, which is one chunk.
                for(int i = (micPosition + mic.samples - prevMicPosition) % mic.samples; i >= 2048; i -= 2048) {
                    if(cameraController != null) {
                        // A chunk that would run past the clip end is cut to the tail, 1,000
                        // samples in the example above. The read position then restarts at 0
                        // instead of wrapping mid-chunk.
                        if(prevMicPosition + 2048 < mic.samples) {
                            mic.GetData(resData, prevMicPosition);
                            cameraController.OnAudioSamples(resData);
                        } else {
                            float[] arr = new float[mic.samples - prevMicPosition];
                            mic.GetData(arr, prevMicPosition);
                            cameraController.OnAudioSamples(arr);
                            prevMicPosition = -1;
                        }
                    }
                    // The position advances even without a cameraController, so registering one
                    // later does not replay old audio.
                    if(prevMicPosition >= 0) {
                        prevMicPosition = (prevMicPosition + 2048) % mic.samples;
                    } else {
                        prevMicPosition = 0;
                    }
                }
            }
            // Yields for one frame.
            yield return new WaitForSeconds(0);
        }
        isStarted = false;
    }

    public void RegisterCameraController(CameraController cameraController) {
        this.cameraController = cameraController;
    }

    public void SetTempo(int tempo) {
    }

    public void Pause() {
        isPaused = true;
    }
    
    public void Resume() {
        isPaused = false;
    }

    public void Reset() {
        ResetPlayEvents();
    }
    
    /// <summary>
    /// Rewinds matching by clearing the strike-to-event cache and the search start. Every note is
    /// marked unplayed and every event uncleared, so the same events can be matched again.
    /// </summary>
    private void ResetPlayEvents() {
        strikePlayEvent = new Dictionary<int, InnerPlayEvent>();
        prevStrikeEventIndex = 0;
        playEventIndex = 0;
        for(int i = 0; i < playEvents.Count; i++) {
            for(int j = 0; j < playEvents[i].notes.Length; j++) {
                playEvents[i].notes[j].isPlayed = false;
                playEvents[i].isCleared = false;
            }
        }
    }

    double[] mf;

    double[] lowMaxFrequencies;

    float tunerPrevFrequency;

    /// <summary>
    /// Shifts the pitch by −28 into the detection scale, takes the nearest detected peak up to the
    /// first entry below 1, and shifts back. Example: 50 becomes 22, and peaks 21.9, 30.1, 0 give
    /// 49.9. Without detection data, the input is returned unchanged.
    /// </summary>
    public float getClosestActiveNote(float pitchNumber) {
        if(lowMaxFrequencies == null) {
            return pitchNumber;
        }
        float n = pitchNumber - 28;
        float minDistance = 100000000;
        float closest = pitchNumber;
        for(int i = 0; i < lowMaxFrequencies.Length; i++) {
            if(lowMaxFrequencies[i] < 1) {
                break;
            }
            float v = Mathf.Abs(n - (float)lowMaxFrequencies[i]);
            if(v < minDistance) {
                minDistance = v;
                closest = (float)lowMaxFrequencies[i];
            }
        }
        closest += 28;
        return closest;
    }

    public double[] getMaxNotes() {
        return mf;
    }

    /// <summary>
    /// Called synchronously by DetectionAlgorithm for each window. lowMaxFrequencies keeps a
    /// reference to the algorithm's own array, which it rewrites on every call.
    /// </summary>
    public void Handle(DetectionOutput detectionOutput) {
        lowMaxFrequencies = detectionOutput.lowMaxFrequencies;
        if(enableTuner) {
            handleTuner(detectionOutput.maxFrequencies, detectionOutput.maxFrequencyValues);
        } else {
            handlePlay(detectionOutput.maxFrequencies, detectionOutput.strikeEventIndex);
        }
    }

    /// <summary>
    /// Takes the peak with the largest value above 40, shifted by +8; r stays -1 when none
    /// qualifies. Entries are read until the first value below 1.
    /// </summary>
    private void handleTuner(double[] maxFrequencies, double[] maxFrequencyValues) {
        if(tunerController == null) {
            return;
        }
        float r = -1;
        float m = 0;
        for (int i = 0; i < maxFrequencies.Length; i++)
        {
            double n = maxFrequencies[i];
            double c = maxFrequencyValues[i];
            if(n < 1) {
                break;
            }
            if(c > m && c > 40d) {
                m = (float) c;
                r = (float) n + 8;
            }
        }
        // Changes under 1 move only 30% toward the new value, which steadies the reading; larger
        // jumps are taken at once. Example: previous 30.0 and new 30.5 give 30.15.
        float diff = r - tunerPrevFrequency;
        if(Mathf.Abs(diff) < 1) {
            r = tunerPrevFrequency + (diff * 0.3f);
        }
        tunerPrevFrequency = r;
        if (r < 0)
        {
            tunerController.OnReceivedEmptyTunerData();
            return;
        }

        double g = 10000;
        int i0 = 0;
        double cents = 0;
        string note = "";

        // With no locked string, the nearest of the six numbers wins, so 30.15 gives D at 15
        // cents. With autoModeNote "A", the same reading gives 515 cents against 25.
        if (autoModeNote == "")
        {
            for (int i = 0; i < ebgdaeNumbers.Length; i++)
            {
                double d = Math.Abs(ebgdaeNumbers[i] - r);
                if (d < g)
                {
                    g = d;
                    i0 = i;
                }
            }

            cents = ((r - ebgdaeNumbers[i0]) * 100);
            note = ebgdaeNames[i0];
        }
        else
        {
            for (int i = 0; i < ebgdaeNames.Length; i++)
            {
                if (autoModeNote == ebgdaeNames[i])
                {
                    cents = ((r - ebgdaeNumbers[i]) * 100);
                    note = ebgdaeNames[i];
                    break;
                }
            }
        }

        // The tuner's return value becomes the string to lock onto next time; an empty string
        // returns to nearest matching.
        autoModeNote = tunerController.OnReceivedTunerData(r, 0, cents, note);
    }

    int prevStrikeEventIndex = 0;
    Dictionary<int, InnerPlayEvent> strikePlayEvent = new Dictionary<int, InnerPlayEvent>();

    /// <summary>
    /// A new strikeEventIndex from the algorithm triggers one search. A match is cached under that
    /// index, so later windows of the same strike keep marking the same event. A failed search
    /// still records the index, so it is not retried for that strike.
    /// </summary>
    private void handlePlay(double[] maxFrequencies, int strikeEventIndex) {
        InnerPlayEvent strikeEvent = null;
        if(strikePlayEvent.ContainsKey(strikeEventIndex)) {
            strikeEvent = strikePlayEvent[strikeEventIndex];
        } else {
            if(prevStrikeEventIndex != strikeEventIndex) {
                prevStrikeEventIndex = strikeEventIndex;
                strikeEvent = findPlayEvent();
                if (strikeEvent != null)
                {
                    strikePlayEvent.Add(strikeEventIndex, strikeEvent);
                }
            }
        }
        if (strikeEvent != null) {
            // Each detected pitch, up to the first entry below 1, is tried against every note of
            // the event.
            for (int i = 0; i < maxFrequencies.Length; i++) {
                double r = maxFrequencies[i];
                if(r < 1) {
                    break;
                }
                strikeEvent.MarkAsPlayed(r);
            }
        }
    }

    /// <summary>
    /// Scans uncleared events from playEventIndex for the smallest Distance. It stops once more
    /// than 3 uncleared events in a row are farther than the best. Only a best distance under about
    /// 0.3 is accepted, and the next search starts one event before it.
    /// </summary>
    private InnerPlayEvent findPlayEvent() {
        int worseCount = 0;
        double minDistance = double.MaxValue;
        int nearestIndex = -1;
        for (int i = playEventIndex; i < playEvents.Count; i++)
        {
            InnerPlayEvent e = playEvents[i];
            double distance = e.Distance();
            if(distance < minDistance && !e.isCleared) {
                worseCount = 0;
                minDistance = distance;
                nearestIndex = i;
            } else if(distance > minDistance && !e.isCleared) {
                worseCount++;
                // Example: distances 0.5, 0.2, 0.4, 0.6, 0.7, 0.9 stop at 0.9 with index 1 as
                // best; 0.2 passes, so playEventIndex becomes 0.
                if (worseCount > 3) {
                    break;
                }
            }
        }
        if(nearestIndex >= 0 && minDistance < 0.30000001192092896) {
            if (nearestIndex > 0)
            {
                playEventIndex = nearestIndex - 1;
            }
            return playEvents[nearestIndex];
        } else {
            return null;
        }
    }

    string autoModeNote = "";

    private void HandleTuner(float[] buffer)
    {
        if (tunerController == null)
        {
            PrivariaLogger.Log("nil tunerController");
            return;
        }

        var avIntensity = DSP.CalculateIntensity(buffer);
        if (avIntensity < 0.00001)
        {
            tunerController.OnReceivedEmptyTunerData();
            return;
        }

        var spectrum = dsp.CalculateMagnitudeSpectrumSpeed(buffer);

        var maxFrequency = dsp.EstimateFundamentalFrequency(spectrum, sampleRate);
        if (maxFrequency < 0)
        {
            tunerController.OnReceivedEmptyTunerData();
            return;
        }

        double gd = 10000;
        int index = 0;

        for (int i = 0; i < ebgdaeNumbers.Length; i++)
        {
            double d = Math.Abs(ebgdaeNumbers[i] - maxFrequency);
            if (d < gd)
            {
                gd = d;
                index = i;
            }
        }

        double cents = ((maxFrequency - ebgdaeNumbers[index]) * 100);
        string note = ebgdaeNames[index];

        tunerController.OnReceivedTunerData(maxFrequency, avIntensity, cents, note);
    }
}

/// <summary>
/// Groups the non-null notes of one event; the first note's timing stands for the whole event.
/// </summary>
class InnerPlayEvent
{
    public class InnerNote
    {
        public bool isPlayed = false;
        public int number;
        public Note n;
        
        public InnerNote(int number, Note note) {
            this.n = note;
            this.number = number;
        }

        /// <summary>
        /// A played note stays played. The detected pitch is lowered by 12 and must be within 0.7
        /// of number; the flag then takes Note.OnPlayed's result. Example: 52.4 becomes 40.4, which
        /// matches 40.
        /// </summary>
        public bool MarkAsPlayed(double note) {
            if(this.isPlayed) {
                return this.isPlayed;
            }
            note -= 12;
            double a = note - number;
            if(Math.Abs(a) < 0.7) {
                this.isPlayed = n.OnPlayed(0);
            }
            return this.isPlayed;
        }

        /// <summary>
        /// Positive TimeFromPlayLine values pass through. Otherwise HotTime is added, and any
        /// shortfall below 0 counts double. Example: −0.1 with 0.25 gives 0, and −0.4 with 0.25
        /// gives 0.3.
        /// </summary>
        public double Distance() {
            if(n == null) {
                return -199999999;
            }
            double a = n.TimeFromPlayLine();
            if(a > 0) {
                return a;
            } else {
                a += n.HotTime();
                if(a < 0) {
                    return -a * 2;
                } else {
                    return 0;
                }
            }
        }
    }
    public bool isCleared;
    public InnerPlayEvent(int[] noteNumbers, Note[] notes) {
        List<InnerNote> innerNotes = new List<InnerNote>();
        for(int i = 0; i < noteNumbers.Length; i++) {
            if(notes[i] != null) {
                innerNotes.Add(new InnerNote(noteNumbers[i], notes[i]));
            }
        }
        this.notes = innerNotes.ToArray();
        // An event with no notes is cleared from the start.
        this.isCleared = this.notes.Length == 0;
    }

    /// <summary>
    /// Uses only the first note; RegisterNotes stores only events with at least one note.
    /// </summary>
    public double Distance() {
        return this.notes[0].Distance();
    }

    /// <summary>
    /// True only if some note's number is in the set and the first note reports hot for timeDiff.
    /// </summary>
    public bool WasHot(float timeDiff, HashSet<int> noteNumbers) {
        if(notes.Length == 0) {
            return false;
        }
        bool wasInNumbers = false;
        for(int i = 0; i < this.notes.Length; i++) {
            if(noteNumbers.Contains(notes[i].number)) {
                wasInNumbers = true;
                break;
            }
        }
        return wasInNumbers && notes[0].n.WasHot(timeDiff);
    }

    public bool WasPlayable(float timeDiff, HashSet<int> noteNumbers) {
        if(notes.Length == 0) {
            return false;
        }
        bool wasInNumbers = false;
        for(int i = 0; i < this.notes.Length; i++) {
            if(noteNumbers.Contains(notes[i].number)) {
                wasInNumbers = true;
                break;
            }
        }
        return wasInNumbers && notes[0].n.WasPlayable(timeDiff);
    }

    /// <summary>
    /// The event counts as cleared only when every note reports played after this call.
    /// </summary>
    public void MarkAsPlayed(double note) {
        this.isCleared = true;
        for(int i = 0; i < this.notes.Length; i++) {
            if(!notes[i].MarkAsPlayed(note)) {
                this.isCleared = false;
            }
        }
    }

    /// <summary>
    /// Calls OnPlayed on each note whose number is in the set, without checking or setting
    /// isPlayed.
    /// </summary>
    public void MarkAsPlayed(HashSet<int> noteNumbers, float timeDiff) {
        for(int i = 0; i < this.notes.Length; i++) {
            foreach(int nNumber in noteNumbers) {
                if(notes[i].number == nNumber) {
                    notes[i].n.OnPlayed(timeDiff);
                    break;
                }
            }
        }
    }

    public InnerNote[] notes;
}
