// Stand-in for NatCorder's CameraInput: commits one frame per game frame to the recorder, stamped by its clock
// (nothing is rendered into the frame here).
using System;
using NatCorder.Clocks;
using NatCorder.Dispatch;
using UnityEngine;

namespace NatCorder.Inputs
{
    public sealed class CameraInput : IDisposable
    {
        readonly IMediaRecorder recorder;
        readonly IClock clock;

        CameraInput(IMediaRecorder recorder, Camera camera, IClock clock)
        {
            this.recorder = recorder;
            this.clock = clock;
            NatCorderRunner.Instance.OnFrame += CommitFrame;
        }

        public static CameraInput Create(IMediaRecorder recorder, Camera camera, IClock clock)
        {
            return new CameraInput(recorder, camera, clock);
        }

        void CommitFrame()
        {
            recorder.CommitFrame(recorder.AcquireFrame(), clock.Timestamp);
        }

        public void Dispose() { NatCorderRunner.Instance.OnFrame -= CommitFrame; }
    }
}
