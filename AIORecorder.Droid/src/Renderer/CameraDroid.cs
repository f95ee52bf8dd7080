using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AIORecorder.Controls;
using AIORecorder.Helpers;
using Camera2Api = Android.Hardware.Camera2;

namespace AIORecorder.Droid.Renderer.Camera2
{
    /// <summary>
    /// Shows the chosen camera's Camera2 preview in a TextureView, switches between the front and
    /// rear cameras, and lets the camera go when the view's surface is destroyed.
    /// </summary>
    public class CameraDroid : Java.Lang.Object, TextureView.ISurfaceTextureListener
    {
        private readonly Context _context;
        private readonly TextureView _textureView;
        private CameraOptions _cameraOption;
        private Camera2Api.CameraDevice _cameraDevice;
        private Camera2Api.CameraCaptureSession _session;

        public CameraDroid(Context context, View view, TextureView textureView, CameraOptions cameraOption)
        {
            _context = context;
            _textureView = textureView;
            _cameraOption = cameraOption;
            // The listener is set before the availability check. A surface that arrives later
            // still opens the camera, and one that already exists is handled right here because
            // its callback will not fire again.
            _textureView.SurfaceTextureListener = this;
            if (_textureView.IsAvailable)
                Open_Camera();
        }

        public void SwitchCamera()
        {
            _cameraOption = _cameraOption == CameraOptions.Front ? CameraOptions.Rear : CameraOptions.Front;
            // Only one device and session are tracked. The old ones are released before the other
            // lens is opened so their references are not lost.
            Close_Camera();
            if (_textureView.IsAvailable)
                Open_Camera();
        }

        private void Open_Camera()
        {
            var manager = (Camera2Api.CameraManager)_context.GetSystemService(Context.CameraService);
            var lensFacing = _cameraOption == CameraOptions.Front ? Camera2Api.LensFacing.Front : Camera2Api.LensFacing.Back;
            // The first camera ID whose lens facing matches is used. When none matches, the user
            // is told and nothing is opened.
            foreach (string strCameraId in manager.GetCameraIdList())
            {
                if ((int)manager.GetCameraCharacteristics(strCameraId).Get(Camera2Api.CameraCharacteristics.LensFacing) == (int)lensFacing)
                {
                    // Opening is asynchronous and the result arrives through CameraStateCallback.
                    // With a null handler, callbacks run on the calling thread's looper.
                    manager.OpenCamera(strCameraId, new CameraStateCallback(this), null);
                    return;
                }
            }
            clsFrequent.Toast_Message(ResX.AppResource.MsgCameraDoesntExist, true, true, true);
        }

        private void Start_Preview(Camera2Api.CameraDevice cameraDevice)
        {
            _cameraDevice = cameraDevice;
            // The surface can be destroyed while the open is pending. The device is then closed at
            // once instead of being left open with no target.
            if (!_textureView.IsAvailable)
            {
                Close_Camera();
                return;
            }
            var surface = new Surface(_textureView.SurfaceTexture) { Owner = "TextureView" };
            var builder = _cameraDevice.CreateCaptureRequest(Camera2Api.CameraTemplate.Preview);
            builder.AddTarget(surface);
            _cameraDevice.CreateCaptureSession(new List<Surface> { surface }, new SessionStateCallback(this, builder), null);
        }

        private void Close_Camera()
        {
            // The session is closed before its device. Both fields are nulled, so a repeated
            // Close_Camera does nothing.
            _session?.Close();
            _session = null;
            _cameraDevice?.Close();
            _cameraDevice = null;
        }

        #region TextureView.ISurfaceTextureListener

        public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height) => Open_Camera();

        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            Close_Camera();
            // Returning true lets the TextureView release the SurfaceTexture itself.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height) { }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface) { }

        #endregion

        private class CameraStateCallback : Camera2Api.CameraDevice.StateCallback
        {
            private readonly CameraDroid _owner;
            public CameraStateCallback(CameraDroid owner) { _owner = owner; }
            public override void OnOpened(Camera2Api.CameraDevice camera) => _owner.Start_Preview(camera);
            public override void OnDisconnected(Camera2Api.CameraDevice camera) => camera.Close();

            public override void OnError(Camera2Api.CameraDevice camera, Camera2Api.CameraError error)
            {
                camera.Close();
                clsFrequent.Toast_Message(ResX.AppResource.MsgCameraDoesntExist, true, true, true);
            }
        }

        private class SessionStateCallback : Camera2Api.CameraCaptureSession.StateCallback
        {
            private readonly CameraDroid _owner;
            private readonly Camera2Api.CaptureRequest.Builder _builder;
            public SessionStateCallback(CameraDroid owner, Camera2Api.CaptureRequest.Builder builder) { _owner = owner; _builder = builder; }

            public override void OnConfigured(Camera2Api.CameraCaptureSession session)
            {
                // The camera can be closed while the session is still configuring. In that case
                // the session is not kept and no preview request starts.
                if (_owner._cameraDevice == null)
                    return;
                _owner._session = session;
                // The repeating request keeps preview frames flowing into the surface until the
                // session is closed.
                session.SetRepeatingRequest(_builder.Build(), null, null);
            }

            public override void OnConfigureFailed(Camera2Api.CameraCaptureSession session) => _owner.Close_Camera();
        }
    }
}
