/*
 * Two-layer feed-forward network built from the HiddenLayer and OutputLayer objects of its JSON
 * description. CalculateOutput passes the input through the hidden layer and feeds that result to
 * the output layer.
 */
using UnityEngine;
using SimpleJSON;

namespace PRIVARIA
{
    public class NeuralNetwork
    {
        NeuronLayer[] layers;

        public NeuralNetwork(JSONObject jsonLayers)
        {
            layers = new NeuronLayer[2];
            layers[0] = new NeuronLayer(jsonLayers["HiddenLayer"].AsObject);
            layers[1] = new NeuronLayer(jsonLayers["OutputLayer"].AsObject);
        }

        public double[] CalculateOutput(double[] inputs)
        {
            double[] ret = inputs;
            for (int i = 0; i < layers.Length; i++)
            {
                ret = layers[i].FeedForward(ret);
            }
            return ret;
        }
    }
}
