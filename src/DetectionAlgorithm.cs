/*
 * Turns one window of samples into per-bin note scores, flags note onsets, and extracts up to 50
 * peak note positions. It then pushes everything to registered handlers in a DetectionOutput.
 * Input above 16000 Hz is downsampled by 4, and the internal rate is quartered to match. result
 * keeps each bin's score from the previous window for onset comparison, and activeFrequencies is
 * reused and zero-terminated. HandleData is the entry point, and handlers added with
 * RegisterHandler receive each output.
 */
using System.Collections.Generic;
using System.Diagnostics;
using PRIVARIA;

public class DetectionAlgorithm
{
    DSP dsp = new DSP();
    private bool isDownSampling = true;
    private int sampleRate;
    private int cents;

    /// <summary>
    /// Example: 44100 Hz is downsampled, giving an internal rate of 11025, while 16000 Hz is used
    /// as is. result holds cents × DSP.numNotes values.
    /// </summary>
    public DetectionAlgorithm(int sampleRate, int cents) {
        this.isDownSampling = sampleRate > 16000;
        this.sampleRate = sampleRate;
        if(isDownSampling) {
            this.sampleRate = this.sampleRate / 4;
        }
        this.cents = cents;
        this.result = new double[cents * PRIVARIA.DSP.numNotes];
    }

    public void HandleData(float[] data, float newAmp)
    {
        sw.Restart();
        float[] newData = data;
        if(isDownSampling) {
            newData = dsp.DownSample4(data);
        }
        // The log-magnitude spectrum passes through DSP's averaging filter and is reduced to
        // per-bin count and sum arrays, whose product z scores each bin.
        double[] spectrum = dsp.CalculateLogMagnitudeSpectrumSpeed(newData);

        double[] avFilter = dsp.AvgFilter(spectrum, cents, 3.5, 0.5);
        double[] noteSpectrum = dsp.FilterX(spectrum, avFilter, cents);
        double[] noteSpectrumCount = dsp.CalculateLogNoteSpectrumCount(noteSpectrum, sampleRate, cents);
        double[] noteSpectrumSum = dsp.CalculateLogNoteSpectrumSUM(noteSpectrum, sampleRate, cents);

        double vol = 0;
        double maxNoteZ = 0;
        double sum = 0;

        // vol totals sum plus count over all bins, maxNoteZ keeps the largest z, and sum becomes
        // the mean z.
        for (int i = 0; i < noteSpectrumCount.Length; i++)
        {
            vol += noteSpectrumSum[i] + noteSpectrumCount[i];
            double z = noteSpectrumSum[i] * noteSpectrumCount[i];
            if (z > maxNoteZ)
            {
                maxNoteZ = z;
            }
            sum += z;
        }
        sum /= noteSpectrumCount.Length;

        sum /= 1 + (maxNoteZ * 0.1);

        // Example: a max z of 100 and a mean of 20 give 20 / 11 ≈ 1.82, then √(100 × 8.27) × 3 +
        // 10 ≈ 96.3.
        double newNoteThreshold = System.Math.Sqrt(maxNoteZ * (sum * 4 + 1)) * 3 + 10;

        bool haveNewNote = false;
        for (int i = 0; i < noteSpectrumCount.Length; i++)
        {
            double z = noteSpectrumSum[i] * noteSpectrumCount[i];
            // A bin signals a new note when its z beats both 1.7 times its previous value and the
            // threshold; result is then overwritten for the next comparison.
            if (z > result[i] * 1.7 && z > newNoteThreshold) {
                haveNewNote = true;
            }
            result[i] = z;
        }

        double strikeSum = 0;
        for(int i = 1; i < noteSpectrumCount.Length; i++) {
            double z = noteSpectrumSum[i];
            strikeSum += z;
        }
        double avNoteVal = System.Math.Atan(strikeSum / 7000) / 20;
        // drawTimer is set to 5 and falls by one each call, so strikeEventIndex rises at most once
        // every 5 windows.
        if ((special || haveNewNote) && drawTimer <= 0)
        {
            strikeEventIndex++;
            drawTimer = 5;
        }
        calculateMaxFrequencies(result, newNoteThreshold);
        prevStrikeSum = strikeSum;
        drawTimer--;

        double duration = sw.Elapsed.TotalMilliseconds;
        // The output shares arrays with the algorithm, so result and the frequency arrays change
        // on the next call.
        DetectionOutput detectionOutput = new DetectionOutput();
        detectionOutput.volume = vol;
        detectionOutput.avgFilter = avFilter;
        detectionOutput.spectrum = spectrum;
        detectionOutput.noteSpectrum = noteSpectrum;
        detectionOutput.noteSpectrumCount = noteSpectrumCount;
        detectionOutput.noteSpectrumSum = noteSpectrumSum;
        detectionOutput.result = result;
        detectionOutput.maxFrequencies = activeFrequencies;
        detectionOutput.maxFrequencyValues = activeFrequencyValues;
        // lowMaxFrequencies and maxFrequencies are the same array.
        detectionOutput.lowMaxFrequencies = activeFrequencies;
        detectionOutput.threshold = newNoteThreshold;
        detectionOutput.strikeThreshold = 0;
        detectionOutput.strikeEventIndex = strikeEventIndex;
        detectionOutput.duration = duration;

        // Handlers run synchronously in registration order.
        foreach (IHandler handler in handlers) {
            handler.Handle(detectionOutput);
        }
    }

    /// <summary>
    /// Moves the last peaks into the prev arrays and zeroes the current ones. Entries after the
    /// last peak therefore stay 0, and readers stop at the first value below 1.
    /// </summary>
    private void calculateMaxFrequencies(double[] result, double newNoteThreshold) {
        int prevActiveCount = 0;
        for(int i = 0; i < activeFrequencies.Length; i++) {
            if(activeFrequencies[i] > 1) {
                prevActiveCount++;
            }
            prevActiveFrequencies[i] = activeFrequencies[i];
            prevActiveFrequencyValues[i] = activeFrequencyValues[i];
            activeFrequencies[i] = 0;
            activeFrequencyValues[i] = 0;
        }
        int ai = 0;

        int j0 = 0, j1 = 0, k = 0;
        double lowMax = 0;
        // Consecutive bins above the threshold form a run with its largest value in lowMax; the
        // first bin at or below the threshold closes the run.
        for (int i = 0; i < result.Length; i++)
        {
            double d = result[i];
            if (d > newNoteThreshold)
            {
                if (lowMax < d)
                {
                    lowMax = d;
                }
                k++;
                continue;
            }
            if (k > 0)
            {
                j0++;
                // findPeak's bin position over the run is divided by cents and offset by 9.5.
                // Example: with cents 20, a peak at bin 410 gives 30.
                double peakNote = DSP.findPeak(result, i - k, k) / this.cents + 9.5;
                for(int i1 = 0; i1 < prevActiveFrequencies.Length; i1++) { 
                    double prevFrequency = prevActiveFrequencies[i1];
                    if(prevFrequency < 0.01) {
                        break;
                    }
                    if(System.Math.Abs(peakNote - prevFrequency) < 0.7) {
                        j1++;
                        double fd = (prevActiveFrequencyValues[i1] + 2) / (lowMax + 2);
                        break;
                    }
                }
                activeFrequencies[ai] = peakNote;
                activeFrequencyValues[ai] = lowMax;
                ai++;
                // At most 50 peaks are kept, matching the array length.
                if (ai >= 50)
                {
                    break;
                }
            }
            lowMax = 0;
            k = 0;
        }
    }

    public void RegisterHandler(IHandler handler)
    {
        handlers.Add(handler);
    }

    List<IHandler> handlers = new List<IHandler>();

    Stopwatch sw = new Stopwatch();

    double[] activeFrequencies = new double[50];
    double[] activeFrequencyValues = new double[50];
    double[] prevActiveFrequencies = new double[50];
    double[] prevActiveFrequencyValues = new double[50];
    double[] result;
    double[] prevResult;

    int drawTimer = 0;
    double prevStrikeSum = 0;

    bool special = false;

    private int strikeEventIndex = 0;
}
