using TMPro;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The microphone test screen: MicTestController, its text and one line renderer per trace.
        /// </summary>
        static void MicTest()
        {
            var micTest = Root<MicTestController>("Mic Test Controller");
            micTest.text = Child<TextMeshProUGUI>(micTest, "Text");
            foreach (var field in new[] { "spectrumLine", "spectrumAverageLine", "noteSpectrumLine", "noteSpectrumCountLine",
                "noteSpectrumSumLine", "strokeEventLine", "resultLine", "noteLine", "thresholdLine", "volumeLine" })
            {
                Set(micTest, field, Child<LineRenderer>(micTest, field).gameObject);
            }
        }
    }
}
