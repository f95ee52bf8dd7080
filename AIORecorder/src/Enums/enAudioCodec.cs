/*
 * Audio codec choices numbered 0 to 9 with no gaps but declared out of numeric order. Default is
 * 0, so default(enAudioCodec) is Default.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enAudioCodec
    {
        [Description("Aac")]
        Aac = 3,

        [Description("AacEld")]
        Aac_Eld = 5,

        [Description("AmrNb")]
        Amr_Nb = 1,

        [Description("AmrWb")]
        Amr_Wb = 2,

        [Description("HeAac")]
        He_Aac = 4,

        [Description("Opus")]
        Opus = 7,

        [Description("Vorbis")]
        Vorbis = 6,

        [Description("AC3")]
        Ac3 = 8,

        [Description("AC4")]
        Ac4 = 9,

        [Description("Default")]
        Default = 0
    }
}
