/*
 * Output file format choices with Default at 0. The values skip 5, 7 and 10, so not every number
 * from 0 to 11 names a member.
 */
using System.ComponentModel;

namespace AIORecorder.Enums
{
    public enum enFileFormat
    {
        [Description("AacAdts")]
        Aac_Adts = 6,

        [Description("AmrNb")]
        Amr_Nb = 3,

        [Description("AmrWb")]
        Amr_Wb = 4,

        [Description("Mpeg2Ts")]
        Mpeg2Ts = 8,

        [Description("Mpeg4")]
        Mpeg4 = 2,

        [Description("Ogg")]
        Ogg = 11,

        [Description("3gp")]
        Three_Gpp = 1,

        [Description("Webm")]
        Webm = 9,

        [Description("Default")]
        Default = 0
    }
}
