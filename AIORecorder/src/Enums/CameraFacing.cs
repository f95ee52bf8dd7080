/*
 * Two camera directions, Front 0 and Rear 1, with no None member.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum CameraFacing
    {
        [Description("Front")]
        Front = 0,

        [Description("Rear")]
        Rear = 1
    }
}
