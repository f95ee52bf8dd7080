/*
 * Platform-neutral helpers: a message box whose answer comes back as a Task<bool> from the
 * clsICommon service, the enums that choose its kind and button set, a proportional size scaler,
 * and a stream-to-bytes copy.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using AIORecorder.Interfaces;

namespace AIORecorder.Helpers
{
    public class clsGeneral
    {
        public enum MessageType
        {
            Default,
            Error,
            Success,
            Info,
            Warning,
            Question,
            Stop
        }

        public enum MessageButtons
        {
            OK,
            OKCancel,
            YesNo
        }

        public static Task<bool> Message_Box_Await(string title, string msg, clsGeneral.MessageType msgType, MessageButtons msgButtons, string strOKText, string strCancelText = "")
        {
            return DependencyService.Get<clsICommon>().Show_Message_Box(title, msg, msgType, msgButtons, strOKText, strCancelText);
        }

        /// <summary>
        /// Scales a control size designed for a reference screen by the same ratio on the present
        /// screen, then truncates: 48 on a 360 reference at 1080 gives 144.
        /// </summary>
        public static int Convert_Relative_Screen_Size_In_Dpi(float fltReferenceScreenSize, float fltReferenceControlSize, int intPresentScreenSizeInDpi)
        {
            return (int)((fltReferenceControlSize / fltReferenceScreenSize) * intPresentScreenSizeInDpi);
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a new array, and null in gives
        /// null out. The source stream is neither rewound nor disposed.
        /// </summary>
        public static byte[] Stream_To_Byte_Array(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);

                return memoryStream.ToArray();
            }
        }
    }
}
