/*
 * Camera choices with the same numbers as PreviewCamera: None -1, Front 0, Rear 1.
 */
namespace AIORecorder.Controls
{
    public enum CameraOptions
    {
        None = -1,
        Rear = 1,
        Front = 0
    }
}
