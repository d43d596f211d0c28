/// <summary>
/// One frame of DetectionAlgorithm's analysis, handed to every registered IHandler.
/// </summary>
public class DetectionOutput
{
    public double volume;
    public double[] avgFilter;
    public double[] spectrum;
    public double[] noteSpectrum;
    public double[] noteSpectrumCount;
    public double[] noteSpectrumSum;
    public double[] result;
    public double[] maxFrequencies;
    public double[] maxFrequencyValues;
    public double[] lowMaxFrequencies;
    public double threshold;
    public double strikeThreshold;
    public int strikeEventIndex;
    public double duration;
}

/// <summary>
/// Every consumer of DetectionOutput implements this one method. The arrays in an output are
/// references, so a handler that writes into them changes what every other holder of that output
/// sees.
/// </summary>
public interface IHandler
{
    void Handle(DetectionOutput detectionOutput);
}
