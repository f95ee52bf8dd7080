using System;
using System.IO;
using Stubs.Launcher;

namespace AIORecorder.Tests
{
    /// <summary>Each test gets a device of its own: a new, empty DEVICE_DIR.</summary>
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

        /// <summary>The app's process ends and the user starts it again on the same device.</summary>
        public static Phone Restart(string strStartPage = null)
        {
            Stubs.Device.DeviceState.Reset();
            var phone = new Phone();
            phone.Start(strStartPage);
            return phone;
        }

        /// <summary>The user starts the floating recorder from Home and allows all it asks for.</summary>
        public static string Start_Recorder(Phone phone)
        {
            string strScreen = phone.Do("tap btnAVSRecord");
            while (strScreen.Contains("permission prompt") || strScreen.Contains("system screen"))
                strScreen = phone.Do("allow");
            Xunit.Assert.Contains("[ibRecord", strScreen);
            return strScreen;
        }

        /// <summary>What the app does in the background: the user waits until the screen shows strText.</summary>
        public static string Until(Phone phone, string strText)
        {
            string strScreen = phone.Do("screen");
            for (int i = 0; i < 50 && !strScreen.Contains(strText); i++) strScreen = phone.Do("wait 0.1");
            return strScreen;
        }

        /// <summary>A new device, and the app started on it as the user starts it.</summary>
        public static Phone Launch(string strStartPage = null)
        {
            New();
            var phone = new Phone();
            phone.Start(strStartPage);
            return phone;
        }
    }
}
