// Stand-in for the device's cameras (Android.Hardware.Camera and Camera2): id "0" is the back
// camera with a flash, id "1" the front one without; each offers a few output sizes. A preview
// shows in the surface it is given while the camera is open.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Stubs.Device;

namespace Stubs.Device
{
    public static class Cameras
    {
        public static readonly string[] Ids = { "0", "1" };
        public static Android.Hardware.Camera2.LensFacing Facing(string id) => id == "1" ? Android.Hardware.Camera2.LensFacing.Front : Android.Hardware.Camera2.LensFacing.Back;
        public static bool HasFlash(string id) => id == "0";
        public static Android.Util.Size[] Sizes(string id) => id == "0"
            ? new[] { new Android.Util.Size(3840, 2160), new Android.Util.Size(1920, 1080), new Android.Util.Size(1280, 720), new Android.Util.Size(640, 480) }
            : new[] { new Android.Util.Size(1920, 1080), new Android.Util.Size(1280, 720), new Android.Util.Size(640, 480) };
        /// <summary>The camera ids that are open now, with what they show their preview in.</summary>
        public static readonly Dictionary<string, string> Open = new Dictionary<string, string>();
    }
}

namespace Android.Hardware
{
    public enum CameraError { Unknown = 1, ServerDied = 100 }

    /// <summary>The older camera API, as clsVideoRecord uses it to hand a camera to MediaRecorder.</summary>
    public class Camera : Java.Lang.Object
    {
        public interface IErrorCallback { void OnError(CameraError error, Camera camera); }

        public string CameraId { get; }
        Camera(string id) { CameraId = id; }

        public static Camera Open(int cameraId)
        {
            string id = cameraId.ToString();
            if (!Cameras.Ids.Contains(id)) throw new Java.Lang.RuntimeException("Fail to connect to camera service");
            if (Cameras.Open.ContainsKey(id)) throw new Java.Lang.RuntimeException("Camera " + id + " is in use");
            Cameras.Open[id] = "MediaRecorder";
            return new Camera(id);
        }

        /// <summary>
        /// These do nothing here; on Android, Unlock lets MediaRecorder use the camera and Lock
        /// takes it back.
        /// </summary>
        public void SetDisplayOrientation(int degrees) { }
        public void SetErrorCallback(IErrorCallback cb) { }
        public void Unlock() { }
        public void Lock() { }
        public void StopPreview() { }
        public void Release() => Cameras.Open.Remove(CameraId);
    }
}

namespace Android.Hardware.Camera2
{
    public enum CameraTemplate { Preview = 1, StillCapture = 2, Record = 3 }

    public class CameraCharacteristics : Java.Lang.Object
    {
        public sealed class Key : Java.Lang.Object { internal Key(string name) { Name = name; } internal string Name { get; } }
        public static readonly Key LensFacing = new Key("lens.facing");
        public static readonly Key FlashInfoAvailable = new Key("flash.info.available");
        public static readonly Key LensPoseRotation = new Key("lens.poseRotation");
        public static readonly Key SensorOrientation = new Key("sensor.orientation");
        public static readonly Key ScalerStreamConfigurationMap = new Key("scaler.streamConfigurationMap");

        readonly string _id;
        internal CameraCharacteristics(string id) { _id = id; }

        public Java.Lang.Object Get(Key key) => key.Name switch
        {
            "lens.facing" => new Java.Lang.Integer((int)Cameras.Facing(_id)),
            "flash.info.available" => new Java.Lang.Boolean(Cameras.HasFlash(_id)),
            "sensor.orientation" or "lens.poseRotation" => new Java.Lang.Integer(Cameras.Facing(_id) == Android.Hardware.Camera2.LensFacing.Front ? 270 : 90),
            "scaler.streamConfigurationMap" => new Params.StreamConfigurationMap(Cameras.Sizes(_id)),
            _ => null
        };
    }

    public class CameraAccessException : Java.Lang.Exception
    {
        public CameraAccessException(string message) : base(message) { }
    }

    public class CameraManager : Java.Lang.Object
    {
        public string[] GetCameraIdList() => Cameras.Ids.ToArray();

        public CameraCharacteristics GetCameraCharacteristics(string cameraId)
        {
            if (!Cameras.Ids.Contains(cameraId)) throw new Java.Lang.IllegalArgumentException("Unknown camera " + cameraId);
            return new CameraCharacteristics(cameraId);
        }

        /// <summary>
        /// The handler is ignored: callbacks always come through the main queue, while Android runs
        /// them on the handler's thread.
        /// </summary>
        public void OpenCamera(string cameraId, CameraDevice.StateCallback callback, Android.OS.Handler handler)
        {
            if (!Cameras.Ids.Contains(cameraId)) throw new CameraAccessException("Unknown camera " + cameraId);
            if (AndroidOS.CheckPermission(Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                throw new Java.Lang.SecurityException("Lacking privileges to access camera service");
            if (Cameras.Open.ContainsKey(cameraId)) { DeviceState.Post(() => callback.OnError(new CameraDevice(cameraId), CameraError.CameraInUse)); return; }
            Cameras.Open[cameraId] = "";
            var device = new CameraDevice(cameraId);
            DeviceState.Post(() => callback.OnOpened(device));
        }
    }

    public enum CameraError { CameraInUse = 1, MaxCamerasInUse = 2, CameraDisabled = 3, CameraDevice = 4, CameraService = 5 }

    public class CameraDevice : Java.Lang.Object
    {
        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnOpened(CameraDevice camera);
            public abstract void OnDisconnected(CameraDevice camera);
            public abstract void OnError(CameraDevice camera, CameraError error);
        }

        internal CameraDevice(string id) { Id = id; }
        public string Id { get; }
        bool _blnClosed;

        public CaptureRequest.Builder CreateCaptureRequest(CameraTemplate template) => new CaptureRequest.Builder();

        /// <summary>
        /// Outputs are not checked here, and OnConfigureFailed is never called.
        /// </summary>
        public void CreateCaptureSession(IList<Android.Views.Surface> outputs, CameraCaptureSession.StateCallback callback, Android.OS.Handler handler)
        {
            if (_blnClosed) throw new Java.Lang.IllegalStateException("CameraDevice was already closed");
            var session = new CameraCaptureSession(this);
            DeviceState.Post(() => callback.OnConfigured(session));
        }

        public void Close()
        {
            if (_blnClosed) return;
            _blnClosed = true;
            Cameras.Open.Remove(Id);
        }
    }

    public class CaptureRequest : Java.Lang.Object
    {
        public List<Android.Views.Surface> Targets { get; } = new List<Android.Views.Surface>();

        public class Builder : Java.Lang.Object
        {
            readonly CaptureRequest _request = new CaptureRequest();
            public void AddTarget(Android.Views.Surface surface) => _request.Targets.Add(surface);
            public CaptureRequest Build() => _request;
        }
    }

    public class CameraCaptureSession : Java.Lang.Object
    {
        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnConfigured(CameraCaptureSession session);
            public abstract void OnConfigureFailed(CameraCaptureSession session);
        }
        public abstract class CaptureCallback : Java.Lang.Object { }

        readonly CameraDevice _device;
        internal CameraCaptureSession(CameraDevice device) { _device = device; }
        public CameraDevice Device => _device;

        /// <summary>The preview runs: the camera now shows in the request's surfaces.</summary>
        public int SetRepeatingRequest(CaptureRequest request, CaptureCallback listener, Android.OS.Handler handler)
        {
            Cameras.Open[_device.Id] = string.Join(",", request.Targets.Select(t => t.Owner));
            return 1;
        }

        /// <summary>
        /// Does nothing here, unlike Android's Close, which stops the repeating request;
        /// Cameras.Open keeps listing the preview's surfaces.
        /// </summary>
        public void Close() { }
    }
}

namespace Android.Hardware.Camera2.Params
{
    public class StreamConfigurationMap : Java.Lang.Object
    {
        readonly Android.Util.Size[] _sizes;
        internal StreamConfigurationMap(Android.Util.Size[] sizes) { _sizes = sizes; }
        /// <summary>
        /// The format is ignored; Android gives null for an unsupported one.
        /// </summary>
        public Android.Util.Size[] GetOutputSizes(int format) => _sizes.ToArray();
        public Android.Util.Size[] GetOutputSizes(Type klass) => _sizes.ToArray();
    }
}
