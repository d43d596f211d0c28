using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The attributions text and its back button to the menu.
        /// </summary>
        static void Attributions()
        {
            var attributions = Root<AttributionsController>("Attributions Controller");
            var canvas = ScreenUi.Canvas();
            ScreenUi.Label(canvas, "ATTRIBUTIONS_TEXT", "Uses Google Protocol Buffers and gRPC.");
            ScreenUi.Button(canvas, "Back", attributions.OnBackButtonPressed);
        }
    }
}
