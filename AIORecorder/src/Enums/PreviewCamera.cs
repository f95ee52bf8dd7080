/*
 * Camera directions like CameraFacing, Front 0 and Rear 1, plus None at -1.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum PreviewCamera
    {
        [Description("None")]
        None = -1,

        [Description("Front")]
        Front = 0,

        [Description("Rear")]
        Rear = 1
    }
}
