namespace NatCorder {

    using System;
    using UnityEngine;
    
    /// <summary>
    /// Media recorder interface
    /// </summary>
    public interface IMediaRecorder : IDisposable {

        /// <summary>
        /// Acquire a render texture for recording.
        /// DO NOT CALL APPLY, RELEASE, OR SET THE `hideFlags` ON THIS RENDER TEXTURE.
        /// </summary>
        RenderTexture AcquireFrame ();

        /// <summary>
        /// Commit a video frame and mark it with a timestamp (in nanoseconds) for recording
        /// </summary>
        /// <param name="frame">Video frame to queue for recording</param>
        /// <param name="timestamp">Video frame timestamp (in nanoseconds)</param>
        void CommitFrame (RenderTexture frame, long timestamp);

        /// <summary>
        /// Commit a sample buffer to be asynchronously recorded and mark it with a timestamp (in nanoseconds).
        /// The audio sample is committed asynchronously; the moment control is returned to the caller, the `sampleBuffer` is released to user control
        /// </summary>
        /// <param name="sampleBuffer">Sample buffer to write to audio track of recording. Arrange samples as [L0, R0, L1, R1, ...]</param>
        /// <param name="timestamp">Sample buffer timestamp (in nanoseconds)</param>
        void CommitSamples (float[] sampleBuffer, long timestamp);
    }
}
