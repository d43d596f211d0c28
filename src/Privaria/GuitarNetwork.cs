/*
 * Loads a JSON array of network descriptions from a file, building one NeuralNetwork per element,
 * and evaluates all of them on the same input. The result holds the first output of each network
 * in file order, in an array reused across calls.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;
namespace PRIVARIA
{
    public class GuitarNetwork
    {
        NeuralNetwork[] nets;
        double[] outputs;

        public GuitarNetwork(string fileName)
        {
            JSONArray jsonData = JSON.Parse(File.ReadAllText(fileName)).AsArray;
            nets = new NeuralNetwork[jsonData.Count];
            outputs = new double[jsonData.Count];
            for (int i = 0; i < jsonData.Count; i++)
            {
                nets[i] = new NeuralNetwork(jsonData[i].AsObject);
            }
        }

        public double[] CalculateOutput(double[] inputs)
        {
            for (int i = 0; i < nets.Length; i++)
            {
                var output = nets[i].CalculateOutput(inputs);
                outputs[i] = output[0];
            }
            return outputs;
        }
    }
}
