/*
 * Turns audio frames into spectra and pitch estimates. Real input is windowed and passed through a
 * recursive radix-2 FFT, and magnitudes are taken per bin. The note-spectrum methods map each
 * fractional piano note number to a bin through CalculateNoteFrequency and score it by sampling
 * the bins of its harmonics. EstimateFundamentalFrequency chains these pieces with moving-average
 * and block-minimum baselines to pick one note per frame. Instance methods keep their working and
 * result arrays in fields allocated on first use and sized from that first input, so later inputs
 * must keep the same length, and arrays returned from those fields are overwritten by the next
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIVARIA {
    public class DSP {
        /// <summary>
        /// Number of semitones on every note grid; each note-spectrum result holds numNotes ×
        /// numSteps values, for example 52 × 40 = 2080.
        /// </summary>
        public static int numNotes = 52;
        /// <summary>
        /// Lowers the start of the note-spectrum grids: 19.5 − 2 gives a first note of 17.5, about
        /// 71.3 Hz.
        /// </summary>
        public static int noteShift = 2;

        #region fft

        /// <summary>
        /// Complex FFT node over interleaved floats: data holds the points as re0, im0, re1, im1,
        /// …, so data.Length is twice the point count. Each node creates its even and odd half-size
        /// children on the first FFT and keeps them, so the whole tree is built once and reused by
        /// later calls. The point count must be a power of two.
        /// </summary>
        public class FFTDataSpeed
        {
            public FFTDataSpeed even;
            public FFTDataSpeed odd;
            public float[] data;
            /// <summary>
            /// Twiddle factors e^(+2πi·k/length), interleaved like data; FFT reads only the first
            /// half of them.
            /// </summary>
            public float[] complexExp;

            public FFTDataSpeed( int length)
            {
                data = new float[length * 2];
                complexExp = new float[length * 2];
                for (int i = 0; i < length; i++)
                {
                    // The exponent is positive, so for real input the result is the complex
                    // conjugate of the usual forward DFT; magnitudes are the same either way.
                    var c = Complex.Exp(new Complex(0, 2 * i * (float)Math.PI / length));
                    complexExp[i * 2] = c.real;
                    complexExp[i * 2 + 1] = c.imag;
                }
            }

            /// <summary>
            /// Decimation in frequency. For each k below half the point count, even gets x[k] +
            /// x[k+N/2] and odd gets (x[k] − x[k+N/2])·w^k. The transforms of the children are then
            /// the even-indexed and odd-indexed outputs, which the last loop interleaves back, so
            /// data ends in natural bin order.
            /// </summary>
            public void FFT()
            {
                // Half the complex point count, since each point takes two floats: 8 points give
                // data.Length 16 and length2 4.
                int length2 = data.Length / 4;
                if(even == null)
                {
                    even = new FFTDataSpeed(length2);
                    odd = new FFTDataSpeed(length2);
                }
                
                for (int k = 0; k < length2; k ++)
                {
                    int t = k * 2;
                    int tpk = (k + length2) * 2;
                    even.data[t] = data[t] + data[tpk];
                    even.data[t + 1] = data[t + 1] + data[tpk + 1];

                    var d1 = data[t] - data[tpk];
                    var d2 = data[t + 1] - data[tpk + 1];

                    var m1 = complexExp[t];
                    var m2 = complexExp[t + 1];

                    // Complex product (d1 + i·d2)(m1 + i·m2), written out in real and imaginary
                    // parts.
                    odd.data[t] = d1 * m1 - d2 * m2;
                    odd.data[t + 1] = d2 * m1 + d1 * m2;
                }

                // Recursion stops once the children hold a single complex value (two floats),
                // because a one-point DFT is the value itself.
                if(even.data.Length > 2)
                {
                    even.FFT();
                    odd.FFT();
                }


                for (int k = 0; k < length2; k++)
                {
                    int k2 = 2 * k;
                    int k21 = 2 * k + 1;
                    // Output k of the even child becomes bin 2k and output k of the odd child
                    // becomes bin 2k+1; 2*k2 and 2*k21 are the float offsets of those bins.
                    data[2 * k2] = even.data[k2];
                    data[2 * k2 + 1] = even.data[k2 + 1];

                    data[2 * k21] = odd.data[k2];
                    data[2 * k21 + 1] = odd.data[k2 + 1];
                }
            }

        }

        /// <summary>
        /// Same decimation-in-frequency algorithm over Complex elements, with the child nodes and
        /// twiddles cached across calls in the same way.
        /// </summary>
        public class FFTData
        {
            public FFTData even;
            public FFTData odd;
            public Complex[] data;
            Complex[] complexExp;


            public FFTData(int length)
            {
                data = new Complex[length];
                complexExp = new Complex[length];
                for(int i = 0; i < length; i ++)
                {
                    data[i] = new Complex();
                    complexExp[i] = Complex.Exp(new Complex(0, 2 * i * (float)Math.PI / length));
                }
            }

            public void FFT()
            {
                // A one-point transform is the identity; each recursion level halves the length
                // until it reaches this case.
                if (data.Length == 1)
                {
                    return;
                }
                int length = data.Length;
                int length2 = length / 2;

                if(even == null)
                {
                    even = new FFTData(length2);
                    odd = new FFTData(length2);
                }
                
                // Compute FFT of each half
                for (int k = 0; k < length2; k++)
                {
                    even.data[k].real = data[k].real + data[k + length2].real;
                    even.data[k].imag = data[k].imag + data[k + length2].imag;

                    var d1 = data[k].real - data[k + length2].real;
                    var d2 = data[k].imag - data[k + length2].imag;

                    var m1 = complexExp[k].real;
                    var m2 = complexExp[k].imag;

                    odd.data[k].real = d1 * m1 - d2 * m2;
                    odd.data[k].imag = d2 * m1 + d1 * m2;
                }



                even.FFT();
                odd.FFT();

                for (int k = 0; k < length2; k++)
                {
                    data[2 * k].real = even.data[k].real;
                    data[2 * k].imag = even.data[k].imag;
                    data[2 * k + 1].real = odd.data[k].real; 
                    data[2 * k + 1].imag = odd.data[k].imag;
                }
            }
        }


        /// <summary>
        /// Allocating version of the same transform: it creates new half arrays at every level and
        /// computes each twiddle on the fly. Ordering and exponent sign match the node classes.
        /// </summary>
        public static void FFT(Complex[] data)
        {
            if (data.Length == 1)
            {
                return;
            }
            int length = data.Length;
            int length2 = length / 2;
            Complex[] even = new Complex[length2];
            Complex[] odd = new Complex[length2];
            // Compute FFT of each half
            for (int k = 0; k < length2; k++)
            {
                even[k] = data[k] + data[k + length2];
                odd[k] = (data[k] - data[k + length2]) * Complex.Exp(new Complex(0, 2 * k * (float)Math.PI / length));
            }
            FFT(even);
            FFT(odd);
            for (int k = 0; k < length2; k++)
            {
                data[2 * k] = even[k];
                data[2 * k + 1] = odd[k];
            }
        }

        /// <summary>
        /// Swapping the real and imaginary parts equals i·conj(z). With FFT's positive-exponent
        /// kernel, the swap, transform, swap sequence yields the negative-exponent sum, and
        /// dividing by N then makes this the exact inverse of FFT.
        /// </summary>
        public static void InverseFFT(Complex[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = new Complex(data[i].imag, data[i].real); // Swap real and imaginary parts for inverse FFT
            }
            FFT(data);
            float inverseFactor = 1.0f / data.Length;

            for (int i = 0; i < data.Length; i++)
            {
                data[i] = new Complex(data[i].imag * inverseFactor, data[i].real * inverseFactor); // Swap back and divide by N
            }
        }

        #endregion

        #region util
        /// <summary>
        /// stdDev divides the squared deviations by the count, while Variance divides by count − 1.
        /// For samples 1 and 3 the mean is 2, stdDev is 1 and Variance is 2.
        /// </summary>
        public class MeanAndStdDev
        {
            public double mean;
            public double stdDev;

            public MeanAndStdDev(double[] samples, int fromIndex, int toIndex)
            {
                mean = Mean(samples, fromIndex, toIndex);
                
                double var = 0;
                for (int i = fromIndex; i < toIndex; i++)
                {
                    var += Math.Pow(samples[i] - mean, 2);
                }
                stdDev = Math.Sqrt(var / (toIndex - fromIndex));
            }

            /// <summary>
            /// Averages the half-open range [fromIndex, toIndex); an empty range divides 0 by 0 and
            /// gives NaN.
            /// </summary>
            public static double Mean(double[] samples, int fromIndex, int toIndex)
            {
                double sum = 0;
                for (int i = fromIndex; i < toIndex; i++)
                {
                    sum += samples[i];
                }
                return sum / (toIndex - fromIndex);
            }

            // https://en.wikipedia.org/wiki/Variance#Sample_variance
            public static double Variance(double[] samples, int fromIndex, int toIndex)
            {
                double mean = Mean(samples, fromIndex, toIndex);
                double sum2 = 0;
                for (int i = fromIndex; i < toIndex; i++)
                {
                    double diff = mean - samples[i];
                    sum2 += diff * diff;
                }
                // A one-element range also divides 0 by 0 here and gives NaN.
                return sum2 / (toIndex - fromIndex - 1);
            }
        }

        /// <summary>
        /// Holds a maximum, the minima to its left and right with their indices, and an average.
        /// </summary>
        public class MinMaxMinAvg
        {
            public int minLIndex;
            public int maxIndex;
            public int minRIndex;
            public double minL;
            public double max;
            public double minR;
            public double avg;

            public MinMaxMinAvg(int minLIndex, int maxIndex, int minRIndex, double minL, double max, double minR, double avg)
            {
                this.minLIndex = minLIndex;
                this.maxIndex = maxIndex;
                this.minRIndex = minRIndex;
                this.minL = minL;
                this.max = max;
                this.minR = minR;
                this.avg = avg;
            }
        }

        /// <summary>
        /// Result holder filled by CalculateMinMaxMinAvg and CalculateMaxMinAvg.
        /// </summary>
        public class MaxMinAvg
        {
            public int maxIndex;
            public int minIndex;
            public double max;
            public double min;
            public double avg;

            public MaxMinAvg(int maxIndex, int minIndex, double max, double min, double avg)
            {
                this.maxIndex = maxIndex;
                this.minIndex = minIndex;
                this.max = max;
                this.min = min;
                this.avg = avg;
            }
        }
        #endregion
        #region spectrum

        /// <summary>
        /// Scans [fromIndex, fromIndex + cnt) without checking the array end. max starts at 0 and
        /// min at 1e9, so if every value is negative the result has max 0 at fromIndex. Comparisons
        /// are strict, so ties keep the earliest index.
        /// </summary>
        public static MaxMinAvg CalculateMinMaxMinAvg(double[] samples, int fromIndex, int cnt)
        {
            double max = 0;
            int maxIndex = fromIndex;
            double min = 1000000000;
            int minIndex = fromIndex;
            double avg = 0;

            for (int i = fromIndex; i < fromIndex + cnt; i++)
            {
                if (max < samples[i])
                {
                    max = samples[i];
                    maxIndex = i;
                }
                if (min > samples[i])
                {
                    min = samples[i];
                    minIndex = i;
                }
                avg += samples[i];
            }
            return new MaxMinAvg(maxIndex, minIndex, max, min, avg / cnt);
        }

        /// <summary>
        /// The scan stops at the array end but the sum is still divided by cnt. With length 10,
        /// fromIndex 8 and cnt 4, two values are summed and divided by 4. Both indices start at 0,
        /// not at fromIndex.
        /// </summary>
        public static MaxMinAvg CalculateMaxMinAvg(double[] buffer, int fromIndex, int cnt)
        {
            int maxIndex = 0;
            int minIndex = 0;
            double sum = 0;
            double max = float.MinValue;
            double min = float.MaxValue;

            for (int i = fromIndex; i < buffer.Length && i < fromIndex + cnt; i++)
            {
                double value = buffer[i];
                sum += value;
                if (value > max)
                {
                    max = value;
                    maxIndex = i;
                }
                if (value < min)
                {
                    min = value;
                    minIndex = i;
                }
            }

            return new MaxMinAvg(maxIndex, minIndex, max, min, sum / cnt);
        }
        
        /// <summary>
        /// Five-point centred moving average done in place. Entries 0, 1 and the last three keep
        /// their values, and a five-element buffer is left unchanged because the loop range is
        /// empty. At i = 2, sum covers original entries 0 to 4.
        /// </summary>
        public static void SmoothenByMovingAverage(double[] buffer)
        {
            if (buffer.Length < 5)
                return;
            double sum = buffer[0] + buffer[1] + buffer[2] + buffer[3] + buffer[4];
            double[] original = (double[])buffer.Clone();
            for (int i = 2; i < buffer.Length - 3; i++)
            {
                // buffer[i−2] has already been overwritten when it leaves the window, so its
                // original value is taken from the copy; buffer[i+3] is not yet written.
                buffer[i] = sum / 5;
                sum -= original[i - 2];
                sum += buffer[i + 3];
            }
        }

        /// <summary>
        /// Output i averages buffer[i − left .. i + right − 1], numSmoothing values in all. With
        /// 200, left and right are both 100, so entry 500 averages entries 400 to 599. Entries
        /// below left get the mean of the first window, and entries from Length − right get the
        /// mean of the last. If buffer is shorter than the window, outBuffer is left untouched.
        /// outBuffer must be a different array of at least buffer's length, because buffer[i +
        /// right] is read after outBuffer[i] is written.
        /// </summary>
        public void SmoothenByMovingAverageNew(double[] buffer, double[] outBuffer, int numSmoothing)
        {
            if (buffer.Length < numSmoothing)
                return;
            int left = numSmoothing / 2;
            int right = numSmoothing - left;
            double sum = 0;
            for (int i = 0; i < numSmoothing; i++)
            {
                sum += buffer[i];
            }
            // Fills the first numSmoothing entries; the main loop overwrites those from left
            // onward, so only indices below left keep this value.
            for(int i = 0; i < numSmoothing; i++)
            {
                outBuffer[i] = sum / numSmoothing;
            }
            // After each update sum covers [i+1−left, i+1+right). The last pass leaves the final
            // numSmoothing values in sum, and the tail loop uses that.
            for (int i = left; i < buffer.Length - right; i++)
            {
                outBuffer[i] = sum / numSmoothing;
                sum -= buffer[i - left];
                sum += buffer[i + right];
            }
            for (int i = buffer.Length - right; i < buffer.Length; i++)
            {
                outBuffer[i] = sum / numSmoothing;
            }
        }

        /// <summary>
        /// Computes the same smoothing as SmoothenByMovingAverageNew, then scales every element of
        /// outBuffer by mul, including any entries beyond buffer.Length.
        /// </summary>
        public void SmoothenByMovingAverageWithMul(double[] buffer, double[] outBuffer, int numSmoothing, double mul)
        {
            if (buffer.Length < numSmoothing)
                return;
            int left = numSmoothing / 2;
            int right = numSmoothing - left;
            double sum = 0;
            for (int i = 0; i < numSmoothing; i++)
            {
                sum += buffer[i];
            }
            for (int i = 0; i < numSmoothing; i++)
            {
                outBuffer[i] = sum / numSmoothing;
            }
            for (int i = left; i < buffer.Length - right; i++)
            {
                outBuffer[i] = sum / numSmoothing;
                sum -= buffer[i - left];
                sum += buffer[i + right];
            }
            for (int i = buffer.Length - right; i < buffer.Length; i++)
            {
                outBuffer[i] = sum / numSmoothing;
            }
            for(int i = 0; i < outBuffer.Length; i ++)
            {
                outBuffer[i] *= mul;
            }
        }

        /// <summary>
        /// Block minimum, not a sliding one: each run of num entries gets its own minimum, and the
        /// last block may be shorter. With num 3, [5,2,7,4,9] becomes [2,2,2,4,4]. The method
        /// returns without writing when buffer is shorter than num.
        /// </summary>
        public void MovingMinValues(double[] buffer, double[] outBuffer, int num)
        {
            if (buffer.Length < num)
                return;
            for (int i = 0; i < buffer.Length; i += num)
            {
                double min = double.MaxValue;
                for (int j = i; j < i + num && j < buffer.Length; j++)
                {
                    if (buffer[j] < min)
                        min = buffer[j];
                }
                for (int j = i; j < i + num && j < buffer.Length; j++)
                {
                    outBuffer[j] = min;
                }
            }

        }

        /// <summary>
        /// Subtracts each block's minimum, taken before the block is changed, so every block's
        /// lowest value becomes 0. The inner loop writes stepWidth entries without checking the
        /// array end, so the length must be a multiple of stepWidth.
        /// </summary>
        public static void SubtractMin(double[] buffer, int stepWidth)
        {
            for (int i = 0; i < buffer.Length; i += stepWidth)
            {
                var mma = CalculateMaxMinAvg(buffer, i, stepWidth);
                for (int j = 0; j < stepWidth; j++)
                {
                    buffer[i + j] -= mma.min;
                }
            }
        }

        /// <summary>
        /// buffer[i] becomes max(buffer[i] − buffer2[i], min); buffer2 must be at least as long.
        /// With min 0 only the excess above buffer2 is kept.
        /// </summary>
        public static void ArrSub(double[] buffer, double[] buffer2, double min)
        {
            for(int i =0; i < buffer.Length; i ++)
            {
                double t = buffer[i] - buffer2[i];
                if (t < min)
                    t = min;
                buffer[i] = t;
            }
        }

        /// <summary>
        /// Subtracts each block's average, taken before the subtraction, and clips negatives to 0,
        /// so only the above-average part of each block remains. The length must be a multiple of
        /// stepWidth here as well.
        /// </summary>
        public static void SubtractAvg(double[] buffer, int stepWidth)
        {
            for (int i = 0; i < buffer.Length; i += stepWidth)
            {
                var mma = CalculateMaxMinAvg(buffer, i, stepWidth);
                for (int j = 0; j < stepWidth; j++)
                {
                    buffer[i + j] -= mma.avg;
                    if (buffer[i + j] < 0)
                        buffer[i + j] = 0;
                }
            }
        }


        /// <summary>
        /// Order matters: smoothing first, then SubtractMin makes every block non-negative, so the
        /// later block averages are taken over values that start at 0.
        /// </summary>
        public static void CleanUpNoteSpectrum(double[] buffer, int stepWidth)
        {
            SmoothenByMovingAverage(buffer);
            SubtractMin(buffer, stepWidth);
            SubtractAvg(buffer, stepWidth);
        }

        float[] filteredFrame;
        
        /// <summary>
        /// Second-order IIR filter followed by keeping every fourth sample; the output length is
        /// buffer.Length / 4, rounded down. The filter state restarts at zero on each call, so
        /// nothing carries between frames. filteredFrame is sized from the first buffer.
        /// </summary>
        public float[] DownSample4(float[] buffer)
        {
            if(filteredFrame == null)
            {
                filteredFrame = new float[buffer.Length];
            }
            // b0 + b1 + b2 = 0.3905 equals 1 + a1 + a2 = 0.3905, so the DC gain is 1 and a
            // constant input comes out unchanged once the filter has settled.
            float b0 = 0.0976f;    //parameters of low-frequecy filter H
            float b1 = 0.1953f;
            float b2 = 0.0976f;
            float a1 = -0.9428f;
            float a2 = 0.3333f;
            float x1 = 0, x2 = 0, y1 = 0, y2 = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                // Direct form I; the a terms are subtracted because the denominator is 1 + a1·z⁻¹
                // + a2·z⁻².
                float y = buffer[i] * b0 + x1 * b1 + x2 * b2 -
                    y1 * a1 - y2 * a2;

                filteredFrame[i] = y;
                x2 = x1;
                x1 = buffer[i];
                y2 = y1;
                y1 = y;
                
            }
            var ret = new float[buffer.Length / 4];
            for(int i = 0; i < ret.Length; i ++)
            {
                ret[i] = filteredFrame[i * 4];
            }
            return ret;
        }

        FFTDataSpeed fftDataSpeed;
        float[] windowListSpeed;

        /// <summary>
        /// Returns the node's interleaved array of 2N floats (re, im per bin), which the next call
        /// overwrites. The FFT tree and window are sized from the first buffer, so the length must
        /// stay the same and be a power of two.
        /// </summary>
        public float[] RealFFTSpeed(float[] buffer)
        {
            if (fftDataSpeed == null)
            {
                fftDataSpeed = new FFTDataSpeed(buffer.Length);
            }
            if (windowListSpeed == null)
            {
                //Blackmann window
                windowListSpeed = new float[buffer.Length];
                for (int i = 0; i < buffer.Length; i++)
                {
                    // The four coefficients sum to about 0.00006, so the window is close to 0 at i
                    // = 0. At i = N/2 the cosines are −1, 1, −1, giving 0.35875 + 0.48829 +
                    // 0.14128 + 0.01168 = 1.
                    windowListSpeed[i] = (float)(0.35875f - 0.48829f * Math.Cos(2.0 * Math.PI * (float)i / buffer.Length)
                            + 0.14128f * Math.Cos(4.0 * Math.PI * (float)i / buffer.Length) + 0.01168f * Math.Cos(6.0 * Math.PI * (float)i / buffer.Length));
                }
            }
            for (int i = 0; i < buffer.Length; i++)
            {
                fftDataSpeed.data[i * 2] = buffer[i] * windowListSpeed[i];
                fftDataSpeed.data[i * 2 + 1] = 0;
            }
            fftDataSpeed.FFT();

            return fftDataSpeed.data;
        }

        FFTData fftData;
        float[] windowList;

        /// <summary>
        /// Hann window: 0 at i = 0 and 1 at i = N/2. The returned Complex array belongs to fftData
        /// and is overwritten by the next call.
        /// </summary>
        public Complex[] RealFFT(float[] buffer)
        {
            if(fftData == null)
            {
                fftData = new FFTData(buffer.Length);
            }
            if (windowList == null)
            {
                windowList = new float[buffer.Length];
                for (int i = 0; i < buffer.Length; i++)
                {
                    windowList[i] = 0.5f * (1.0f - (float)Math.Cos(2.0 * Math.PI * ((float)i / (float)(buffer.Length))));
                }
            }
            for (int i = 0; i < buffer.Length; i++)
            {
                fftData.data[i].real = buffer[i] * windowList[i];
                fftData.data[i].imag = 0;
            }
            fftData.FFT();
            return fftData.data;
        }

        /// <summary>
        /// Allocating counterpart of RealFFT with the same Hann window; it uses the recursive
        /// static FFT and returns a new array each call.
        /// </summary>
        public static Complex[] RealFFTOld(float[] buffer)
        {
            Complex[] data = new Complex[buffer.Length];
            for (int i = 0; i < buffer.Length; i++)
            {
                float w = 0.5f * (1.0f - (float)Math.Cos(2.0 * Math.PI * ((float)i / (float)(buffer.Length))));
                data[i] = new Complex(buffer[i] * w, 0);
            }
            FFT(data);
            return data;
        }

        float[] magnitudeSpectrumSpeed;

        /// <summary>
        /// Keeps only bins 0 to N/2 − 1. For real input the upper half mirrors the lower half.
        /// </summary>
        public float[] CalculateMagnitudeSpectrumSpeed(float[] buffer)
        {
            var fft = RealFFTSpeed(buffer);
            if (magnitudeSpectrumSpeed == null)
            {
                magnitudeSpectrumSpeed = new float[buffer.Length / 2];
            }
            for (int i = 0; i < buffer.Length / 2; i++)
            {
                int i2 = i * 2;
                magnitudeSpectrumSpeed[i] = (float)Math.Sqrt(fft[i2] * fft[i2] + fft[i2 + 1] * fft[i2 + 1]);
            }
            return magnitudeSpectrumSpeed;
        }

        double[] magnitudeLogSpectrumSpeed;

        public double[] CalculateLogMagnitudeSpectrumSpeed(float[] buffer)
        {
            var fft = RealFFTSpeed(buffer);
            if (magnitudeLogSpectrumSpeed == null)
            {
                magnitudeLogSpectrumSpeed = new double[buffer.Length / 2];
            }
            for (int i=0; i<buffer.Length/2; i++)
            {
                int i2 = i * 2;
                // Log10 of the power (squared magnitude), which equals twice log10 of the
                // magnitude; a zero bin gives negative infinity.
                magnitudeLogSpectrumSpeed[i] = System.Math.Log10(fft[i2] * fft[i2] + fft[i2 + 1] * fft[i2 + 1]);
            }
            return magnitudeLogSpectrumSpeed;
        }

        /// <summary>
        /// the value of index i (range: 0 - length/2) corresponds to frequency (f) = i * (samplerate / 2) / (length / 2)
        /// </summary>
        /// <returns>spectrum</returns>
        float[] magnitudeSpectrum;

        /// <summary>
        /// Fills the shared magnitudeSpectrum array; the normalizing overload below rescales that
        /// same array in place.
        /// </summary>
        public float[] CalculateMagnitudeSpectrum(float[] buffer)
        {
            var fft = RealFFT(buffer);
            if (magnitudeSpectrum == null)
            {
                magnitudeSpectrum = new float[buffer.Length / 2];
            }
            for (int i = 0; i < buffer.Length / 2; i++)
            {
                magnitudeSpectrum[i] = (float)Math.Sqrt((fft[i].real * fft[i].real) + (fft[i].imag * fft[i].imag));
            }
            return magnitudeSpectrum;
        }

        /// <summary>
        /// Scales the spectrum so its magnitudes sum to normalizeFactor. When the sum is below
        /// normalizeThreshold, the threshold is used as divisor instead. With factor 1, threshold
        /// 10 and sum 4, the multiplier is 0.1 and the spectrum then sums to 0.4.
        /// </summary>
        public float[] CalculateMagnitudeSpectrum(float[] buffer, float normalizeFactor, float normalizeThreshold)
        {
            var spectrum = CalculateMagnitudeSpectrum(buffer);
            var amplitude = 0f;
            for (int i = 0; i < spectrum.Length; i ++)
            {
                amplitude += spectrum[i];
            }
            if (amplitude < normalizeThreshold)
                amplitude = normalizeThreshold;
            float normalizationMul = normalizeFactor / amplitude;
            for (int i = 0; i < spectrum.Length; i++)
            {
                spectrum[i] *= normalizationMul;
            }
            return spectrum;
        }


        double[] calculateNoteSpectrumRet;

        /// <summary>
        /// Grid of numNotes semitones from note 17.5, with numSteps sub-steps each; entry index =
        /// (note − 17.5)·numSteps. sampleFactor is Hz per bin when spectrum has half the FFT
        /// length, so startPos is the fundamental as a fractional bin. The result array is sized
        /// from the first numSteps.
        /// </summary>
        public double[] CalculateNoteSpectrum(float[] spectrum, int sampleRate, int numSteps = 40)
        {
            if(calculateNoteSpectrumRet == null)
            {
                calculateNoteSpectrumRet = new double[numNotes * numSteps];
            }
            float sampleFactor = (sampleRate / 2.0f) / spectrum.Length;
            float startNote = 19.5f - noteShift;
            float endNote = startNote + numNotes;
            int numHopsMin = 10;
            int index = 0;
            for (float i = startNote; i < endNote; i++)
            {
                for (int d = 0; d < numSteps; d++)
                {
                    float targetFrequency = (float)CalculateNoteFrequency(i + (float)d / numSteps);
                    float startPos = targetFrequency / sampleFactor;
                    // The harmonic score is multiplied by the candidate frequency.
                    calculateNoteSpectrumRet[index] = targetFrequency * CalculateOvertoneSum(spectrum, startPos, numHopsMin);
                    index++;
                }
            }
            return calculateNoteSpectrumRet;
        }

        double[] calculateLogNoteSpectrumRet;

        /// <summary>
        /// Same grid as CalculateNoteSpectrum; each score comes from the lower half of 20 harmonic
        /// values and is divided by the candidate frequency.
        /// </summary>
        public double[] CalculateLogNoteSpectrum(double[] spectrum, int sampleRate, int numSteps = 40)
        {
            if (calculateLogNoteSpectrumRet == null)
            {
                calculateLogNoteSpectrumRet = new double[numNotes * numSteps];
            }
            double sampleFactor = (sampleRate / 2.0d) / spectrum.Length;
            double startNote = 19.5d - noteShift;
            double endNote = startNote + numNotes;
            int numHopsMin = 20;
            int index = 0;
            for (double i = startNote; i < endNote; i++)
            {
                for (int d = 0; d < numSteps; d++)
                {
                    double targetFrequency = CalculateNoteFrequency(i + (double)d / numSteps);
                    double startPos = targetFrequency / sampleFactor;
                    calculateLogNoteSpectrumRet[index] = CalculateLogOvertoneSum(spectrum, startPos, numHopsMin) / targetFrequency;
                    index++;
                }
            }
            return calculateLogNoteSpectrumRet;
        }


        double[] calculateLogNoteSpectrumCountRet;

        /// <summary>
        /// Scores each grid point by how many of its first 10 harmonic bins exceed 0.5.
        /// </summary>
        public double[] CalculateLogNoteSpectrumCount(double[] spectrum, int sampleRate, int numSteps = 40)
        {
            if (calculateLogNoteSpectrumCountRet == null)
            {
                calculateLogNoteSpectrumCountRet = new double[numNotes * numSteps];
            }
            double sampleFactor = (sampleRate / 2.0d) / spectrum.Length;
            double startNote = 19.5d - noteShift;
            double endNote = startNote + numNotes;
            int numHopsMin = 10;
            int index = 0;
            for (double i = startNote; i < endNote; i++)
            {
                for (int d = 0; d < numSteps; d++)
                {
                    double targetFrequency = CalculateNoteFrequency(i + (double)d / numSteps);
                    double startPos = targetFrequency / sampleFactor;
                    calculateLogNoteSpectrumCountRet[index] = CalculateLogOvertoneCount(spectrum, startPos, numHopsMin, 0.5d);
                    index++;
                }
            }
            return calculateLogNoteSpectrumCountRet;
        }

        double[] calculateLogNoteSpectrumSUMRet;

        /// <summary>
        /// Scores each grid point by the plain sum of its first 15 harmonic bins.
        /// </summary>
        public double[] CalculateLogNoteSpectrumSUM(double[] spectrum, int sampleRate, int numSteps = 40)
        {
            if (calculateLogNoteSpectrumSUMRet == null)
            {
                calculateLogNoteSpectrumSUMRet = new double[numNotes * numSteps];
            }
            double sampleFactor = (sampleRate / 2.0d) / spectrum.Length;
            double startNote = 19.5d - noteShift;
            double endNote = startNote + numNotes;
            int numHopsMin = 15;
            int index = 0;
            for (double i = startNote; i < endNote; i++)
            {
                for (int d = 0; d < numSteps; d++)
                {
                    double j = i + (double)d / numSteps;
                    double targetFrequency = CalculateNoteFrequency(j);
                    double startPos = targetFrequency / sampleFactor;
                    double numOvertones = CalculateLogOvertoneSUM(spectrum, startPos, numHopsMin);
                    if (j < startNote + 7.0d)
                        numOvertones *= 1.0d;
                    calculateLogNoteSpectrumSUMRet[index] = numOvertones;
                    index++;
                }
            }
            return calculateLogNoteSpectrumSUMRet;
        }

        /// <summary>
        /// Find the peak (range: from to) in spectrum
        /// </summary>
        /// <param name="spectrum"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public int FindPeak(double[] spectrum, int from, int to)
        {
            // max starts at 0, so if no value in [from, to) is positive the result is from. Ties
            // keep the earliest index.
            double max = 0;
            int peakIndex = from;
            for (int i = from; i < to; i++)
            {
                if (spectrum[i] > max)
                {
                    max = spectrum[i];
                    peakIndex = i;
                }
            }
            return peakIndex;
        }

        /// <summary>
        /// Find all peaks in spectrum using peakSignals
        /// </summary>
        /// <param name="spectrum"></param>
        /// <param name="peakSignals"></param>
        /// <returns></returns>
        public int[] FindPeaks(double[] spectrum, int[] peakSignals)
        {
            List<int> peaks = new List<int>();
            // A run is a stretch of positive peakSignals that may hold gaps of up to five zeros.
            // The sixth zero in a row closes it, and the spectrum maximum over [runStart, i) is
            // recorded, so the gap entries are searched too. A run still open at the end adds no
            // peak. peakSignals must be non-empty.
            bool inRun = peakSignals[0] > 0;
            int runStart = 0;
            int tolerance = 0;
            for (int i = 0; i < peakSignals.Length; i++)
            {
                if (peakSignals[i] > 0)
                {
                    if (inRun == false)
                    {
                        runStart = i;
                    }
                    inRun = true;
                    tolerance = 0;
                }
                else if (inRun == true)
                {
                    tolerance++;
                    if (tolerance > 5)
                    {
                        inRun = false;
                        peaks.Add(FindPeak(spectrum, runStart, i));
                    }
                }
            }
            return peaks.ToArray();
        }

        double[] filterX;
        /// <summary>
        /// Smoothens spectrum by subtracting target buffer
        /// </summary>
        /// <param name="spectrum"></param>
        /// <param name="cents"></param>
        /// <returns>Smoothened spectrum</returns>
        public double[] FilterX(double[] spectrum, double[] avgFilter, int cents)
        {
            if (filterX == null)
            {
                filterX = new double[avgFilter.Length];
            }

            // Stores the positive part of spectrum − avgFilter from index 9 upward. Entries 0 to 8
            // are never written, so they keep the zeros from allocation. The array is sized from
            // the first avgFilter.
            for (int i = 9; i < avgFilter.Length; i++)
            {
                double diff = spectrum[i] - avgFilter[i];
                if (diff < 0)
                    diff = 0;
                filterX[i] = diff;
            }
            return filterX;
        }

        /// <summary>
        /// Scratch space for CalculateLogOvertoneSum, shared by all its calls; it limits numHops to
        /// 1000.
        /// </summary>
        double[] vals = new double[1000];

        /// <summary>
        /// Piano key numbering: 49 gives 440 Hz, 61 gives 880 Hz and 37 gives 220 Hz. One unit is a
        /// semitone, and fractional numbers fall in between.
        /// </summary>
        public static double CalculateNoteFrequency(double noteNumber)
        {
            return System.Math.Pow(2, (noteNumber - 49.0d) / 12.0d) * 440.0d;
        }

        /// <summary>
        /// Folds positions past numBins back by reflection. Blocks of numBins alternate between
        /// counting up and counting down. With numBins 512 and pos 600, the block is 1 and n is 88,
        /// giving 512 − 88 − 1 = 423.
        /// </summary>
        public static int getFFTBinIndexWithOverflow(int numBins, int pos)
        {
            int nFrame = pos / numBins;
            int n = pos % numBins;
            if (nFrame % 2 == 0)
                return n;
            else
                return (numBins - n - 1);
        }

        /// <summary>
        /// Multiplies (value + 2)² over harmonics 1..numHops and takes the numSum-th root, which is
        /// the square of the geometric mean of value + 2. Values 1 and 2 give 9·16 = 144, whose
        /// square root is 12. For non-negative values each factor is at least 4, so an empty bin
        /// cannot zero the product. The loop stops at the first harmonic past the spectrum end.
        /// </summary>
        public static double CalculateOvertoneSum(float[] spectrum, float startPos, int numHops)
        {
            double sum = 1;
            double numSum = 0;
            for (int i = 1; i <= numHops; i++)
            {
                // Adding 0.5 before truncation rounds a non-negative position to the nearest bin:
                // harmonic 3 of startPos 1.2 is 3.6, which becomes bin 4.
                int index = (int)(i * startPos + 0.5f);
                if (index >= spectrum.Length)
                {
                    break;
                }
                numSum++;
                float val = (spectrum[index] + 2);
                sum *= val * val;
            }

            return System.Math.Pow(sum, 1.0 / numSum);
        }

        /// <summary>
        /// Collects value + 1 for each harmonic in range, sorts them ascending and multiplies
        /// indices 0 to floor(cnt/2). For cnt 5 that is the three smallest. It then returns
        /// (product·10000)², so the strongest harmonics never enter the product.
        /// </summary>
        public double CalculateLogOvertoneSum(double[] spectrum, double startPos, int numHops)
        {
            int cnt = 0;
            double sum;
            for (int i = 1; i <= numHops; i++)
            {
                int index = (int)(i * startPos + 0.5f);
                if (index >= spectrum.Length)
                {
                    break;
                }
                vals[cnt] = spectrum[index] + 1;

                cnt++;
            }
            System.Array.Sort(vals, 0, cnt);
            sum = 1;
            for (int i = (int)(cnt * 0.5f); i >= 0; i--)
            {
                sum *= vals[i];
            }

            return System.Math.Pow(sum * 10000, 2);
        }

        /// <summary>
        /// Counts the harmonic bins strictly above threshold, stopping at the spectrum end.
        /// </summary>
        public double CalculateLogOvertoneCount(double[] spectrum, double startPos, int numHops, double threshold)
        {
            double sum = 0;
            for (int i = 1; i <= numHops; i++)
            {
                int index = (int)(i * startPos + 0.5f);
                if (index >= spectrum.Length)
                {
                    break;
                }
                if (spectrum[index] > threshold)
                    sum++;
            }

            return sum;
        }

        /// <summary>
        /// Sums the harmonic bins up to the spectrum end.
        /// </summary>
        public double CalculateLogOvertoneSUM(double[] spectrum, double startPos, int numHops)
        {
            double sum = 0;
            for (int i = 1; i <= numHops; i++)
            {
                int index = (int)(i * startPos + 0.5f);
                if (index >= spectrum.Length)
                {
                    break;
                }
                sum += spectrum[index];
            }

            return sum;
        }
        #endregion

        /// <summary>
        /// Out-of-range harmonics are skipped rather than ending the loop. The result is count ×
        /// (geometric mean of value + 0.1)². Values 0.9 and 1.9 give factors 1 and 2, squared
        /// product 4, root 2, times 2 = 4.
        /// </summary>
        public static double CalculateOvertoneSum2(double[] spectrum, double startPos, int numHops)
        {
            double sum = 1;
            double numSum = 0;
            for (int i = 1; i <= numHops; i++)
            {
                int index = (int)(i * startPos + 0.5f);
                if (index < spectrum.Length)
                {
                    numSum++;
                    double val = (spectrum[index] + 0.1);
                    sum *= val * val;
                }
            }

            return System.Math.Pow(sum, 1.0 / numSum) * (numSum);
        }

        /// <summary>
        /// Calculate Intensity (average absolute sample value
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static float CalculateIntensity(float[] buffer)
        {
            // An empty buffer divides 0 by 0 and yields NaN.
            float avgIntens = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                avgIntens += System.Math.Abs(buffer[i]);
            }
            avgIntens /= buffer.Length;
            return avgIntens;
        }

        public static double CalculateIntensity(double[] buffer)
        {
            double avgIntens = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                avgIntens += System.Math.Abs(buffer[i]);
            }
            avgIntens /= buffer.Length;
            return avgIntens;
        }

        /// <summary>
        /// Returns the first index holding the largest value. An empty buffer returns 0, and NaN
        /// entries are never chosen because every comparison with them is false.
        /// </summary>
        public static int MaxIndex(double[] buffer)
        {
            double maxVal = double.MinValue;
            int maxIndex = 0;
            for(int i = 0; i < buffer.Length; i ++)
            {
                double val = buffer[i];
                if(val > maxVal)
                {
                    maxVal = val;
                    maxIndex = i;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Working state for EstimateFundamentalFrequency: sumsFF holds 52 × 200 = 10400 grid
        /// scores, and the other arrays are the smoothing stages. prevIndex and currentNote carry
        /// results from one frame to the next, so frames must be passed in order.
        /// </summary>
        double[] sumsFF;
        double[] movingAverageFF;
        double[] movingAverageFFOT1;
        double[] movingAverageFFOT2;
        double[] movingMinFF;
        double[] movingMinFF2;
        double[] spectrumd;
        int prevIndex;
        double currentNote;
        double prevNotePlayed;

        /// <summary>
        /// Returns a note number for the frame, or −1 when no pitch passes the checks. The
        /// spectrum's broad baseline is removed, every 1/200 semitone from note 9.5 is scored by
        /// its harmonics, and the score curve is smoothed and its baseline subtracted. The best
        /// grid point is chosen with hysteresis against the previous frame, refined by a centroid,
        /// and eased into currentNote.
        /// </summary>
        public double EstimateFundamentalFrequency(float[] spectrumf, int sampleRate)
        {
            if(sumsFF == null)
            {
                spectrumd = new double[spectrumf.Length];
                sumsFF = new double[numNotes * 200];
                movingAverageFF = new double[spectrumd.Length];
                movingAverageFFOT1 = new double[sumsFF.Length];
                movingAverageFFOT2 = new double[sumsFF.Length];
                movingMinFF = new double[sumsFF.Length];
                movingMinFF2 = new double[sumsFF.Length];
            }
            for(int i = 0; i < spectrumf.Length; i ++)
            {
                spectrumd[i] = spectrumf[i];
            }
            // A 200-bin moving average is subtracted and negatives are clipped to 0, leaving only
            // peaks that stand above their neighbourhood.
            SmoothenByMovingAverageNew(spectrumd, movingAverageFF, 200);
            ArrSub(spectrumd, movingAverageFF, 0);


            float sampleFactor = (sampleRate / 2.0f) / spectrumf.Length;
            // Grid from note 9.5 (about 44.9 Hz) with 200 steps per semitone, so grid index / 200
            // + 9.5 is the note number.
            float startNote = 9.5f;
            float endNote = startNote + numNotes;
            int numSteps = 200;
            int numHopsMin = 12;
            int index = 0;
            double maxValue = 0;
            for (float i = startNote; i < endNote; i++)
            {
                for (int d = 0; d < numSteps; d++)
                {
                    double targetFrequency = CalculateNoteFrequency(i + (double)d / numSteps);
                    double startPos = targetFrequency / sampleFactor;
                    sumsFF[index] = CalculateOvertoneSum2(spectrumd, startPos, numHopsMin);
                    index++;
                }
            }


            // Two passes of a 50-wide average, a quarter semitone each, smooth the score curve.
            SmoothenByMovingAverageNew(sumsFF, movingAverageFFOT1, 50);
            SmoothenByMovingAverageNew(movingAverageFFOT1, movingAverageFFOT2, 50);
            // The baseline is the per-semitone block minimum (200 entries) smoothed over a
            // semitone; it is subtracted with floor 0, so only the rise above it remains.
            MovingMinValues(movingAverageFFOT2, movingMinFF, 200);
            SmoothenByMovingAverageNew(movingMinFF, movingMinFF2, 200);
            ArrSub(movingAverageFFOT2, movingMinFF2, 0);

            int maxIndex = MaxIndex(movingAverageFFOT2);

            // A peak below 0.15 after baseline removal counts as no pitch.
            if (movingAverageFFOT2[maxIndex] < 0.15f)
                return -1;
            // Hysteresis: the previous frame's index wins unless the new maximum is at least twice
            // the value there. A previous value of 0.4 against a new maximum of 0.7 keeps the
            // previous index.
            if(movingAverageFFOT2[maxIndex] < movingAverageFFOT2[prevIndex] * 2)
            {
                maxIndex = prevIndex;
            }


            // The refinement needs 20 entries on each side of the peak; nearer to either end the
            // method logs and returns −1.
            if (maxIndex < 20 || maxIndex + 20 >= movingAverageFFOT2.Length)
            {
                PrivariaLogger.Log("maxIndex: " + maxIndex + ", value: " + movingAverageFFOT2[maxIndex] + " " + movingAverageFFOT2[1]);
                return -1;
            }
            maxValue = 0;
            double sum = 0;
            double weightedSum = 0;
            // Over these 41 entries, maxIndex moves to the highest value and the value-weighted
            // centroid weightedSum / sum is built.
            for (int i = maxIndex - 20; i <= maxIndex + 20; i++)
            {
                if(maxValue < movingAverageFFOT2[i])
                {
                    maxIndex = i;
                    maxValue = movingAverageFFOT2[i];
                }
                if(i < 0 || i >= movingAverageFFOT2.Length)
                {
                    sum = 1;
                    weightedSum = 1;
                    break;
                }
                sum += movingAverageFFOT2[i];
                weightedSum += i * movingAverageFFOT2[i];
            }

            // The refined index becomes the reference for the next frame's hysteresis.
            prevIndex = maxIndex;

            // A centroid more than 0.55 grid steps away replaces currentNote outright; otherwise
            // currentNote moves a tenth of the way toward it. With current 1000 and centroid
            // 1000.4, diff is −0.4 and currentNote becomes 1000.04.
            double diff = currentNote - weightedSum / sum;
            if (System.Math.Abs(diff) > 0.55f)
            {
                currentNote = weightedSum / sum;
            }
            else
            {
                currentNote -= diff * 0.1f;
            }
            // Converts the grid position to a note number: 7900 / 200 + 9.5 = 49, which
            // CalculateNoteFrequency turns into 440 Hz.
            return currentNote / numSteps + startNote;
        }

        /// <summary>
        /// Value-weighted centroid index of [fromIndex, fromIndex + cnt). Values 1 and 3 at indices
        /// 4 and 5 give (4 + 15) / 4 = 4.75. A zero sum makes the division NaN or infinite.
        /// </summary>
        public static double findPeak(double[] buffer, int fromIndex, int cnt)
        {
            double weightedSum = 0;
            double sum = 0;
            for (int i = fromIndex; i < fromIndex + cnt; i++)
            {
                sum += buffer[i];
                weightedSum += i * buffer[i];
            }
            return weightedSum / sum;
        }

        /// <summary>
        /// Working arrays for AvgFilter, sized from the first samples array.
        /// </summary>
        int[] peakSignals;
        double[] peakAvgFilter;
        double[] peakStdFilter;
        double[] peakFilteredY;
        /// <summary>
        /// Smoothens a signal by a centred moving average. Returns the smoothened signal.
        /// </summary>
        /// <param name="samples"></param>
        /// <param name="lag">How many preceding values should be considered.</param>
        /// <returns></returns>
        public double[] AvgFilter(double[] samples, int lag, double threshold, double influence)
        {
            if (peakSignals == null)
            {
                peakSignals = new int[samples.Length];
                peakAvgFilter = new double[samples.Length];
                peakStdFilter = new double[samples.Length];
                peakFilteredY = new double[samples.Length];
            }
            
            // Sums the first lag samples. The step after the loop shifts the window to samples
            // 1..lag, so entry lag holds the mean of those lag values.
            double sum = 0;
            for (int i = 0; i < lag; i++) // There are only #lag values considered in the algorythm
            {
                peakFilteredY[i] = samples[i];
                peakAvgFilter[i] = 0;
                peakStdFilter[i] = 0;
                peakSignals[i] = 0;
                sum += samples[i];
            }
            sum += samples[lag] - samples[0];
            peakAvgFilter[lag] = sum / lag;
            // Trailing average: entry i is the mean of samples[i−lag+1 .. i].
            for (int i = lag + 1; i < samples.Length; i++)
            {
                // Update the datastream
                sum -= samples[i - lag];
                sum += samples[i];
                peakAvgFilter[i] = sum / lag;
            }
            int localLag = lag / 2;
            // Each entry takes the average that ends lag/2 later, which centres it. With lag 10,
            // entry 20 becomes the mean of samples 16..25. The forward copy reads only entries not
            // yet overwritten. The last lag/2 entries keep their trailing averages.
            for (int i = localLag; i < peakAvgFilter.Length - localLag; i++)
            {
                peakAvgFilter[i] = peakAvgFilter[i + localLag];
            }
            lag = localLag;
            // The first localLag entries become a straight ramp from (samples[0] + A) / 2 at index
            // 0 to A at localLag, where A is the centred value there. lag must be at least 2, or
            // localLag is 0 and this divides by zero; lag must also be below samples.Length.
            double slope = 0.5f * (peakAvgFilter[lag] - samples[0]) / lag;
            for (int i = 0; i < lag; i++)
            {
                peakAvgFilter[i] = 0.5f * (samples[0] + peakAvgFilter[lag]) + slope * i;
            }
            for (int i = 0; i < samples.Length; i++)
            {
                // Every entry is scaled to 75 %.
                peakAvgFilter[i] = peakAvgFilter[i] * 0.75f;
            }
            return peakAvgFilter;
        }

        public double variance(double[] buffer)
        {
            return 0;
        }

        /// <summary>
        /// Ring of numVBuffers past frames, with vIter choosing the slot.
        /// </summary>
        double[][] buffers;
        double[] adFilter;
        int numVBuffers = 5;
        int vIter;
        double[] vSet;

        /// <summary>
        /// The first call only allocates and returns an all-zero adFilter without storing the
        /// frame. Later calls copy the frame into slot vIter % numVBuffers and return adFilter
        /// holding a copy of the input.
        /// </summary>
        public double[] AdaptiveFilter(double[] buffer)
        {
            if (adFilter == null)
            {
                vSet = new double[numVBuffers];
                adFilter = new double[buffer.Length];
                buffers = new double[numVBuffers][];
                for (int i = 0; i < numVBuffers; i++)
                {
                    buffers[i] = new double[buffer.Length];
                }
                return adFilter;
            }
            vIter++;
            Array.Copy(buffer, buffers[vIter % numVBuffers], buffer.Length);
            for (int i = 0; i < buffer.Length; i++)
            {
                for (int j = 0; j < numVBuffers; j++)
                {
                    vSet[j] = buffers[j][i];
                }
                MeanAndStdDev.Variance(vSet, 0, numVBuffers);
                adFilter[i] = buffer[i];
            }

            return adFilter;
        }
    }
}
