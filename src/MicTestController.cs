/*
 * Shows live microphone detection data on screen. Start asks for microphone permission and starts
 * a looping clip from the default device. StartRecording then polls the clip each frame, displays
 * loudness, read position, the last algorithm time and the device list, and passes each
 * 4096-sample window, with the mean amplitude of its newest eighth, to DetectionAlgorithm. Because
 * this object registers itself as the algorithm's handler, results come back through Handle.
 * Handle keeps 300-entry decaying histories of volume and strike events and redraws every
 * LineRenderer from the output arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using TMPro;

public class MicTestController : MonoBehaviour, IHandler
{
    /// <summary>
    /// The recording rate requested from the microphone; at 16000 Hz, a 4096-sample window covers
    /// 0.256 s.
    /// </summary>
    private int sampleRate = 16000;
    private int bufferSize = 4096;
    /// <summary>
    /// calculateNewFrameAmp averages the newest bufferSize / splits = 512 samples.
    /// </summary>
    private int splits = 8;
    private int cents = 20;

    private Stopwatch dur = new Stopwatch();
    private Stopwatch dur2 = new Stopwatch();

    public TMP_Text text;
    public GameObject spectrumLine;
    public GameObject spectrumAverageLine;
    public GameObject noteSpectrumLine;
    public GameObject noteSpectrumCountLine;
    public GameObject noteSpectrumSumLine;
    public GameObject strokeEventLine;
    public GameObject resultLine;
    public GameObject noteLine;
    public GameObject thresholdLine;
    public GameObject volumeLine;

    private double algoDuration;
    AudioClip mic;
    /// <summary>
    /// The last strike index Handle has seen; a change from it marks a new strike in the event
    /// history.
    /// </summary>
    int prevStrikeEventIndex = 0;

    Vector3[] spectrumPositions;
    Vector3[] avgPositions;
    Vector3[] noteSpectrumPositions;
    Vector3[] noteSpectrumCountPositions;
    Vector3[] noteSpectrumSumPositions;
    Vector3[] resultPositions;
    Vector3[] volumePositions;
    Vector3[] strokeEventPositions;

    double[] volumeValues;
    double[] strokeEventValues;
    /// <summary>
    /// Counts the outputs handled so far; taken modulo 300, it gives the slot written next in the
    /// volume and event histories.
    /// </summary>
    int volumeIndex = 0;

    Color drawColor;

    IEnumerator Start()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.Microphone);

        // Records from the default device (null) into a looping clip 1000 seconds long.
        mic = Microphone.Start(null, true, 1000, sampleRate);
        // Without permission or a device no recording starts, and there is nothing to wait for.
        if (!Microphone.IsRecording(null)) yield break;
        // Spins until the microphone has written at least one sample, so the first read has data.
        while (!(Microphone.GetPosition(null) > 0)) { }
        StartCoroutine("StartRecording");
    }

    IEnumerator StartRecording()
    {
        string s = "\nDevices (* = Default):\n\n";
        bool first = true;
        // The first device in the list is prefixed with "*".
        foreach (string device in Microphone.devices)
        {
            int min;
            int max;
            Microphone.GetDeviceCaps(device, out min, out max);
            if (first) s += "* ";
            s += device + ", " + min + "Hz-" + max + "Hz" + "\n\n";
            first = false;
        }
        s += "\n";

        float[] data = new float[bufferSize];
        DetectionAlgorithm algo = new DetectionAlgorithm(mic.frequency, cents);
        algo.RegisterHandler(this);

        while (Microphone.IsRecording(null))
        {
            // This is the start of the newest full window, bufferSize samples behind the write
            // head. While the write head of the looping clip is less than bufferSize past the
            // clip's start, pos is not positive and the frame is skipped.
            int pos = Microphone.GetPosition(null) - (bufferSize);
            if (pos > 0) {
                mic.GetData(data, pos);
                dur.Restart();
                var loudness = PRIVARIA.DSP.CalculateIntensity(data);
                
                text.text = "Loudness: " + loudness +
                "\nIndex: " + pos +
                "\nAlgo Durtion: " + algoDuration + "ms" + s +
                "\nsample rate: " + mic.frequency;
                algo.HandleData(data, calculateNewFrameAmp(data));
            }
            // Waits about one frame between reads; at 60 frames per second, only about 267 new
            // samples arrive per read, so consecutive windows share most of their samples.
            yield return new WaitForSeconds(0f);
        }
    }

    /// <summary>
    /// Returns the mean absolute value of the last bufferSize / splits samples; with 4096 and 8,
    /// samples 3584 to 4095 are summed and divided by 512.
    /// </summary>
    float calculateNewFrameAmp(float[] micData)
    {
        float amp = 0f;
        for (int i = micData.Length - bufferSize / splits; i < micData.Length; i++)
        {
            amp += System.Math.Abs(micData[i]);
        }
        amp /= bufferSize / splits;
        return amp;
    }

    public void Handle(DetectionOutput detectionOutput)
    {
        // The display arrays are allocated on the first call, sized from that output's arrays, and
        // reused on every later call.
        if (avgPositions == null)
        {
            spectrumPositions = new Vector3[detectionOutput.spectrum.Length];
            avgPositions = new Vector3[detectionOutput.avgFilter.Length];
            noteSpectrumPositions = new Vector3[detectionOutput.noteSpectrum.Length];
            noteSpectrumCountPositions = new Vector3[detectionOutput.noteSpectrumCount.Length];
            noteSpectrumSumPositions = new Vector3[detectionOutput.noteSpectrumSum.Length];
            resultPositions = new Vector3[detectionOutput.result.Length];
            volumePositions = new Vector3[300];
            volumeValues = new double[300];
            strokeEventValues = new double[300];
            strokeEventPositions = new Vector3[300];
        }

        // The histories are 300-slot rings: each call writes slot volumeIndex % 300, so the line
        // is drawn in slot order and the newest point moves along it rather than scrolling.
        volumeValues[volumeIndex % 300] = detectionOutput.volume;
        if (prevStrikeEventIndex != detectionOutput.strikeEventIndex)
        {
            // 10000 marks a call on which the strike index changed since the previous call.
            strokeEventValues[volumeIndex % 300] = 10000;
        }
        else
        {
            strokeEventValues[volumeIndex % 300] = 0;
        }
        volumeIndex++;

        // The threshold line alternates between yellow and blue with each strike index.
        if (detectionOutput.strikeEventIndex % 2 == 0)
        {
            drawColor = Color.yellow;
        } else
        {
            drawColor = Color.blue;
        }

        // Every slot, including the one just written, decays by 1% per call, so a 10000 spike
        // falls to about 3660 after 100 calls.
        for(int i = 0; i < volumeValues.Length; i++)
        {
            volumeValues[i] *= 0.99;
            strokeEventValues[i] *= 0.99;
        }
        prevStrikeEventIndex = detectionOutput.strikeEventIndex;

        algoDuration = detectionOutput.duration;

        RenderLine(spectrumLine.GetComponent<LineRenderer>(),
            detectionOutput.spectrum, spectrumPositions, 20f, Screen.height * 0.9f);
        RenderLine(spectrumAverageLine.GetComponent<LineRenderer>(),
            detectionOutput.avgFilter, avgPositions, 20f, Screen.height * 0.9f);

        RenderLine(noteSpectrumLine.GetComponent<LineRenderer>(),
            detectionOutput.noteSpectrum, noteSpectrumPositions, 30f, -Screen.height * 0.6f);
        RenderLine(noteSpectrumCountLine.GetComponent<LineRenderer>(),
            detectionOutput.noteSpectrumCount, noteSpectrumCountPositions, 3f, 0f);
        RenderLine(noteSpectrumSumLine.GetComponent<LineRenderer>(),
            detectionOutput.noteSpectrumSum, noteSpectrumSumPositions, 3f, 0f);
        RenderLine(resultLine.GetComponent<LineRenderer>(),
            detectionOutput.result, resultPositions, 3f, 0f);
        // The threshold uses the same ×3 scale and zero offset as the note spectrum count, sum and
        // result lines, so it can be read against them.
        RenderStraightLine(thresholdLine.GetComponent<LineRenderer>(),
            (float)detectionOutput.threshold * 3, drawColor);

        // At scale 0.01, a stroke marker of 10000 rises 100 units above the baseline, which sits
        // at −0.3 of the screen height.
        RenderLine(volumeLine.GetComponent<LineRenderer>(),
            volumeValues, volumePositions, 0.01f, -Screen.height*0.3f);
        RenderLine(strokeEventLine.GetComponent<LineRenderer>(),
            strokeEventValues, strokeEventPositions, 0.01f, -Screen.height * 0.3f);
    }

    /// <summary>
    /// Maps buffer[i] to x = i / length × screen width and y = value × multiplier + yOffset, capped
    /// at ten screen heights with no lower limit; for example, 512 values on a 1024-wide screen put
    /// point i at x = 2i. positions must be at least as long as buffer, and it is reused rather
    /// than reallocated.
    /// </summary>
    void RenderLine(LineRenderer lr, double[] buffer, Vector3[] positions, float multiplier, float yOffset)
    {
        for (int i = 0; i < buffer.Length; i++)
        {
            float f = (float)buffer[i] * multiplier + yOffset;
            if (f > Screen.height * 10)
            {
                f = Screen.height * 10;
            }
            float z = (float)i / (float)(buffer.Length) * Screen.width;
            positions[i] = new Vector3(z, f, 1f);
        }

        lr.SetPositions(positions);
        lr.positionCount = positions.Length;
    }

    /// <summary>
    /// The integer counterpart of RenderLine, which caps y at one screen height instead of ten.
    /// </summary>
    void RenderLineInts(LineRenderer lr, int[] buffer, Vector3[] positions, float multiplier, float yOffset)
    {
        for (int i = 0; i < buffer.Length; i++)
        {
            float f = (buffer[i]) * multiplier + yOffset;
            if (f > Screen.height)
            {
                f = Screen.height;
            }
            float z = (float)i / (float)(buffer.Length) * Screen.width;
            positions[i] = new Vector3(z, f, 1f);
        }
        lr.SetPositions(positions);
        lr.positionCount = positions.Length;
    }
    /// <summary>
    /// Draws a horizontal line in color c across the full screen width at height yOffset, building
    /// a new two-point array on each call.
    /// </summary>
    void RenderStraightLine(LineRenderer lr, float yOffset, Color c)
    {
        Vector3[] pos = new Vector3[]
        {
            new Vector3(0, yOffset, 1),
            new Vector3(Screen.width, yOffset, 1)
        };
        lr.SetPositions(pos);
        lr.positionCount = pos.Length;
        lr.startColor = c;
        lr.endColor = c;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
