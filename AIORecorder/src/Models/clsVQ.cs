/*
 * Holds video width, height, frame rate and bit rate as public mutable fields, assigned in
 * constructor argument order with no validation.
 */
namespace AIORecorder.Models
{
    public class clsVQ
    {
        public int ResX;
        public int ResY;
        public int FrameRate;
        public int BitRate;

        public clsVQ(int intResX, int intResY, int intFrameRate, int intBitRate)
        {
            this.ResX = intResX;
            this.ResY = intResY;
            this.FrameRate = intFrameRate;
            this.BitRate = intBitRate;
        }
    }
}
