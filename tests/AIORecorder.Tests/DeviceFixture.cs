using System;
using System.IO;

namespace AIORecorder.Tests
{
    /// <summary>Each test class gets a device of its own: a new, empty DEVICE_DIR.</summary>
    public static class TestDevice
    {
        public static string New()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "aior-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            Environment.SetEnvironmentVariable("DEVICE_DIR", strDir);
            Stubs.Device.DeviceState.Reset();
            return strDir;
        }
    }
}
