// Stand-in for UnityEngine's WebCamTexture and WebCamDevice: one front-facing camera; the texture reports the requested
// size once playing (16x16 before, as a camera that has delivered no frame yet) and never has pixels.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice { name = "Built-in Camera", isFrontFacing = true } }; }
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public WebCamTexture() : this(devices[0].name, 640, 480) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public override int width { get { return isPlaying ? requestedWidth : 16; } set { } }
        public override int height { get { return isPlaying ? requestedHeight : 16; } set { } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
