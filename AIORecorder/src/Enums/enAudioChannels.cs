/*
 * Each member's value is its channel count: Mono 1, Stereo 2.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enAudioChannels
    {
        [Description("Mono")]
        Mono = 1,

        [Description("Stereo")]
        Stereo = 2
    }
}
