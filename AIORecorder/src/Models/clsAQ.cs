/*
 * Holds an audio channel count, sample rate and bit rate as public mutable fields, set in
 * constructor argument order without checks.
 */
namespace AIORecorder.Models
{
    public class clsAQ
    {
        public int Channels;
        public int SampleRate;
        public int BitRate;

        public clsAQ(int intChannel, int intSampleRate, int intBitRate)
        {
            this.Channels = intChannel;
            this.SampleRate = intSampleRate;
            this.BitRate = intBitRate;
        }
    }
}
