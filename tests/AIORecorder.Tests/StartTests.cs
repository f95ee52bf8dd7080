using Xunit;

namespace AIORecorder.Tests
{
    [Collection("device")]
    public class StartTests
    {
        [Fact]
        public void Home_Shows_The_Two_Record_Buttons()
        {
            // Screen() renders buttons as "[id: label]".
            string strScreen = TestDevice.Launch().Screen();
            Assert.Contains("[btnCallRecord: Start Call Recording]", strScreen);
            Assert.Contains("[btnAVSRecord: Start Recorder]", strScreen);
            Assert.Contains("menu: Files | Settings | Privacy | About", strScreen);
        }

        [Fact]
        public void Files_Start_Opens_The_Files_Tabs()
        {
            // The asterisk marks the selected tab, so Files opens on Calls.
            Assert.Contains("tabs: *Calls* | Audio | Video | Screen", TestDevice.Launch("Files").Screen());
        }

        [Fact]
        public void Settings_Start_Opens_The_Settings_Tabs()
        {
            // Settings opens on the Call tab, with General last.
            Assert.Contains("tabs: *Call* | Audio | Video | Screen | General", TestDevice.Launch("Settings").Screen());
        }

        [Fact]
        public void The_Menu_Opens_About_And_Back_Returns_Home()
        {
            var phone = TestDevice.Launch();
            Assert.Contains("lblVersion: Version: 1.0.0", phone.Do("tap About"));
            // Back from About returns to Home, shown by its record button.
            Assert.Contains("[btnAVSRecord: Start Recorder]", phone.Do("back"));
        }
    }
}
