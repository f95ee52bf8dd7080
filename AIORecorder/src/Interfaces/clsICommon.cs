/*
 * Declares the contract between the shared Xamarin.Forms code and the Android side: dialogs and
 * toasts, app rating, speaker and microphone control, camera discovery, file moves and folder
 * picking, starting and stopping the call and audio/video recorder services, permission checks,
 * notifications and contact lookup. Only signatures appear here, so behaviour comes from the
 * implementing class. Several members take or return Android types such as Context, Notification,
 * LensFacing and Android.Util.Size, so only Android-targeted code can implement it.
 */
namespace AIORecorder.Interfaces
{
    using AIORecorder.Enums;

    using Android.App;
    using Android.Content;
    using Android.Hardware.Camera2;
    using Android.Media;
    using Android.Util;

    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Xamarin.Forms;

    public interface clsICommon
    {
        #region General

        Task<bool> Show_Message_Box(
            string title,
            string message,
            Helpers.clsGeneral.MessageType messageType,
            Helpers.clsGeneral.MessageButtons messageButtons,
            string strOKText,
            string strCancelText = null);
        string Get_Device_ID();
        void Toast_Message(string strMessage, bool blnShort = true, bool blnShowInMiddle = false);

        #endregion

        #region App

        void Rate_App();

        #endregion

        #region Audio

        void Set_Speaker_Enabled(bool blnEnable);
        /// <summary>
        /// With no argument, the default false is passed, so a bare Mute_Microphone() call sends
        /// blnMute = false.
        /// </summary>
        void Mute_Microphone(bool blnMute = false);

        #endregion

        #region Video

        int Get_Flipped_Camera_Id(int intCameraId);
        bool Move_File_To_Download_Folder(string strSrcFilePath);
        /// <summary>
        /// System.Uri is written in full because the file has no using System directive.
        /// </summary>
        bool Move_File_To_Folder(string strSrcFilePath, System.Uri destUri);
        void Choose_Folder();
        void Set_Record_Image_Alpha();
        bool Is_Call_Accessibility_Service_Started();
        bool Is_AVS_Service_Started();
        bool Start_Call_Recorder_Service();
        bool Stop_Call_Recorder_Service();
        bool Start_AV_Recorder_Service();
        bool Stop_AV_Recorder_Service();
        double Get_Screen_Size_In_Inches();
        bool Is_Accessibility_Service_Active();
        int Get_Camera_Id(LensFacing lensFacing);
        int Get_Camera_Orientation(int intCameraId);
        bool Is_Front_Facing_Camera(int intCameraId);

        /// <summary>
        /// Camera ids are strings here and in Get_Cam_Ids_Facing and Get_Supported_Video_Sizes, but
        /// ints in Get_Camera_Id, Get_Camera_Orientation and Get_Flipped_Camera_Id. Ids passed
        /// between these members need converting.
        /// </summary>
        List<string> Get_Camera_Ids();

        /// <summary>
        /// Because these are out parameters, every implementation must assign all three lists
        /// before it returns.
        /// </summary>
        void Get_Cam_Ids_Facing(out List<string> rearCamIds, out List<string> frontCamIds, out List<string> externalCamIds);

        /// <summary>
        /// Android.Util.Size is written in full because Android.Util and Xamarin.Forms are both
        /// imported and each defines a Size type, which would make the bare name ambiguous.
        /// Get_Camera_Default_Size returns the Xamarin.Forms one.
        /// </summary>
        Android.Util.Size[] Get_Supported_Video_Sizes(string cameraId);

        Xamarin.Forms.Size Get_Camera_Default_Size(int intCameraId);

        void Media_Projection_Permission_Request();

        bool Check_Common_Permissions(AIORecorder.Enums.RecordingType enRecordingType);

        bool Check_Call_Recording_Permissions();
        bool Check_Audio_Recording_Permissions();
        bool Check_Video_Recording_Permissions();
        bool Check_Screen_Recording_Permissions();


        void Open_File_With_Default_App(string strFilePath, string strFileType);
        void Show_Notification(
            string strChannelId,
            int intNtfID,
            string strNtfTitle,
            string strNtfText,
            int intNtfSmallIcon,
            bool blnShowForcefully,
            string strType,
            bool blnCallServiceStarted,
            bool blnAVSServiceStarted,
            AIORecorder.Enums.RecordingType currentlyRecording,
            AIORecorder.Enums.enRecordingState recordingState,
            Context context);
        /// <summary>
        /// Takes the same inputs as Show_Notification except the notification id, and returns a
        /// Notification object to the caller.
        /// </summary>
        Notification Prepare_Notification(
            string strChannelId,
            string strNtfTitle,
            string strNtfText,
            int intNtfSmallIcon,
            bool blnShowForcefully,
            string strType,
            bool blnCallServiceStarted,
            bool blnAVSServiceStarted,
            AIORecorder.Enums.RecordingType currentlyRecording,
            AIORecorder.Enums.enRecordingState recordingState,
            Context context);
        void Open_Folder_In_FM(string strFolderPath);

        #endregion

        #region Accessibility Service Handler

        string Get_Contact_Name_By_No(string strPhoneNo);

        #endregion

        void Open_App_Settings(string strPacakgeName);

    }
}
