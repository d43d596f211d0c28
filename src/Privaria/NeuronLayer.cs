using System;
using SimpleJSON;

namespace PRIVARIA
{
    /// <summary>
    /// A dense layer of sigmoid neurons read from its JSON object: "Weights" holds one array of
    /// input weights per neuron and "Biases" one bias per neuron.
    /// </summary>
    public class NeuronLayer
    {
        double[][] weights;
        double[] biases;

        public NeuronLayer(JSONObject jsonLayer)
        {
            JSONArray jsonWeights = jsonLayer["Weights"].AsArray;
            JSONArray jsonBiases = jsonLayer["Biases"].AsArray;
            weights = new double[jsonWeights.Count][];
            biases = new double[jsonWeights.Count];
            for (int n = 0; n < weights.Length; n++)
            {
                JSONArray neuron = jsonWeights[n].AsArray;
                weights[n] = new double[neuron.Count];
                for (int i = 0; i < neuron.Count; i++)
                {
                    weights[n][i] = neuron[i].AsDouble;
                }
                biases[n] = jsonBiases[n].AsDouble;
            }
        }

        public double[] FeedForward(double[] inputs)
        {
            double[] outputs = new double[weights.Length];
            for (int n = 0; n < weights.Length; n++)
            {
                double sum = biases[n];
                for (int i = 0; i < weights[n].Length; i++)
                {
                    sum += weights[n][i] * inputs[i];
                }
                outputs[n] = 1.0 / (1.0 + Math.Exp(-sum));
            }
            return outputs;
        }
    }
}
