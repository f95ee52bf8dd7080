using System.IO;
using System.Linq;
using System.Threading;
using AIORecorder.Helpers;
using Stubs.Launcher;
using Xunit;

namespace AIORecorder.Tests
{
    [Collection("device")]
    public class FilesPageTests
    {
        string _strDevice;

        string Media(string strSub) => Path.Combine(_strDevice, "storage/emulated/0/Android/media/in.mirenor.aior/AIORecorder", strSub);

        void Place(string strSub, string strName, string strText)
        {
            Directory.CreateDirectory(Media(strSub));
            File.WriteAllText(Path.Combine(Media(strSub), strName), strText);
            // The 30 ms pause gives each file a later write time. The newest-first order (b.wav
            // before a.wav) depends on it.
            Thread.Sleep(30);
        }

        /// <summary>A new device with a.wav (older) and b.wav (newer) in audio/ and v.mp4 in video/, then the app opened on Files.</summary>
        Phone Open()
        {
            _strDevice = TestDevice.New();
            Place("audio", "a.wav", "old");
            Place("audio", "b.wav", "newer");
            Place("video", "v.mp4", "video");
            var phone = new Phone();
            phone.Start("Files");
            return phone;
        }

        Phone Open_Audio()
        {
            var phone = Open();
            phone.Do("tap Audio");
            // The file list loads in the background, so the helper waits until the count shows.
            TestDevice.Until(phone, "lblTilteAudio: 2 file(s)");
            return phone;
        }

        [Fact]
        public void The_Tabs_List_Their_Folders_Newest_First()
        {
            var phone = Open();
            Assert.Contains("lblTitleCalls: No files found.", TestDevice.Until(phone, "lblTitleCalls: No files found."));

            phone.Do("tap Audio");
            string strScreen = TestDevice.Until(phone, "lblTilteAudio: 2");
            // 8 bytes is "old" (3) plus "newer" (5).
            Assert.Contains("lblTilteAudio: 2 file(s) (8 bytes)", strScreen);
            // b.wav, written later, must be listed above a.wav.
            Assert.Matches(@"- b\.wav \| [-0-9: ]+ \| 5 bytes\s+- a\.wav \| [-0-9: ]+ \| 3 bytes", strScreen);
            phone.Do("tap Video");
            strScreen = TestDevice.Until(phone, "lblTilteVideo: 1");
            Assert.Contains("lblTilteVideo: 1 file(s) (5 bytes)", strScreen);
            Assert.Contains("- v.mp4 |", strScreen);

            // the last tab opens again next time
            phone.Do("back");
            // A new Phone on the same device stands in for reopening the app. The Video tab chosen
            // last must be selected again.
            phone = new Phone();
            phone.Start("Files");
            Assert.Contains("tabs: Calls | Audio | *Video* | Screen", TestDevice.Until(phone, "lblTilteVideo: 1"));
        }

        [Fact]
        public void Pull_To_Refresh_Shows_A_New_File()
        {
            var phone = Open_Audio();
            Place("audio", "c.wav", "c");
            Assert.DoesNotContain("! ", phone.Do("pull"));
            Assert.Contains("- c.wav |", TestDevice.Until(phone, "lblTilteAudio: 3 file(s)"));
        }

        [Fact]
        public void Play_And_Share_Open_The_Selected_File()
        {
            var phone = Open_Audio();
            phone.Do("tap a.wav");
            Assert.Contains("shown: android.intent.action.VIEW data=file://" + Path.Combine(Media("audio"), "a.wav"), phone.Do("tap Play"));
            // Playing a file adds one to FILE_PLAY_COUNT.
            Assert.Equal(1, clsSettings.FILE_PLAY_COUNT);
            phone.Do("back");
            // A single selected file is still shared with SEND_MULTIPLE.
            Assert.Matches(@"shown: chooser .*SEND_MULTIPLE .*audio/a\.wav", phone.Do("tap Share"));
        }

        [Fact]
        public void Rename_Renames_The_File_In_Place()
        {
            var phone = Open_Audio();
            phone.Do("tap a.wav");
            phone.Do("tap Rename");
            phone.Do("type talk.wav");
            Assert.Contains("- talk.wav |", phone.Do("tap Ok"));
            Assert.Equal("old", File.ReadAllText(Path.Combine(Media("audio"), "talk.wav")));
            Assert.False(File.Exists(Path.Combine(Media("audio"), "a.wav")));
        }

        [Fact]
        public void Delete_Removes_All_Files_Selected_By_The_Title()
        {
            var phone = Open_Audio();
            // Tapping the tab title selects every file in that tab.
            phone.Do("tap lblTilteAudio");
            Assert.Contains("Do you want to delete", phone.Do("tap Delete"));
            string strScreen = phone.Do("tap Yes");
            Assert.DoesNotContain(".wav", strScreen);
            Assert.Empty(Directory.GetFiles(Media("audio")));
        }

        [Fact]
        public void Move_Puts_The_File_In_Downloads()
        {
            var phone = Open_Audio();
            phone.Do("tap b.wav");
            Assert.Contains("to the Download folder?", phone.Do("tap Move"));
            string strScreen = phone.Do("tap Yes");
            Assert.Contains("toast: 1 file(s) moved successfully.", strScreen);
            Assert.DoesNotContain("b.wav", strScreen);
            Assert.Equal("newer", File.ReadAllText(Path.Combine(_strDevice, "storage/emulated/0/Download/b.wav")));
            // Only the moved file leaves the folder, and its content is unchanged at the new
            // place.
            Assert.Equal(new[] { "a.wav" }, Directory.GetFiles(Media("audio")).Select(Path.GetFileName));
        }

        [Fact]
        public void Move_To_Puts_The_Files_In_The_Picked_Folder()
        {
            var phone = Open_Audio();
            phone.Do("tap lblTilteAudio");
            Assert.Contains("system screen: android.intent.action.OPEN_DOCUMENT_TREE", phone.Do("tap Move To"));
            // The picker is answered with a folder under the device's shared storage.
            string strScreen = phone.Do("allow Music/kept");
            Assert.Contains("toast: 2 file(s) moved successfully.", strScreen);
            Assert.DoesNotContain(".wav", strScreen);
            string strKept = Path.Combine(_strDevice, "storage/emulated/0/Music/kept");
            Assert.Equal("old", File.ReadAllText(Path.Combine(strKept, "a.wav")));
            Assert.Equal("newer", File.ReadAllText(Path.Combine(strKept, "b.wav")));
            Assert.Empty(Directory.GetFiles(Media("audio")));
        }

        [Fact]
        public void Move_To_Leaves_A_Closed_Pages_Selection_And_Counts_What_Is_Left()
        {
            _strDevice = TestDevice.New();
            Place("audio", "a.wav", "old");
            Place("audio", "b.wav", "newer");
            Place("audio", "c.wav", "c");
            var phone = new Phone();
            phone.Start();
            // The first time Files opens from Home, it asks for the storage permission.
            Assert.Contains("permission prompt", phone.Do("tap Files"));
            Assert.DoesNotContain("permission prompt", phone.Do("allow"));
            string Select_On_A_New_Files_Page(string strRow)
            {
                Assert.StartsWith("== Files ==", phone.Do("tap Files"));
                Assert.Contains("*Audio*", phone.Do("tap Audio"));
                Assert.Contains("lblTilteAudio: 3 file(s)", TestDevice.Until(phone, "lblTilteAudio: 3 file(s)"));
                return phone.Do("tap " + strRow);
            }
            // a.wav is selected on a first Files page, which is then closed. Only b.wav, selected
            // on the second page, may be moved.
            Assert.Matches(@"- a\.wav \|.*\(selected\)", Select_On_A_New_Files_Page("a.wav"));
            Assert.StartsWith("== MainPage ==", phone.Do("back"));
            Assert.Matches(@"- b\.wav \|.*\(selected\)", Select_On_A_New_Files_Page("b.wav"));
            Assert.Contains("system screen: android.intent.action.OPEN_DOCUMENT_TREE", phone.Do("tap Move To"));

            // The title recounts to 2 of the 3 files after the move.
            Assert.Contains("lblTilteAudio: 2 file(s) \n", phone.Do("allow Movies/kept"));
            Assert.Equal(new[] { "b.wav" }, Directory.GetFiles(Path.Combine(_strDevice, "storage/emulated/0/Movies/kept")).Select(Path.GetFileName));
            // GetFiles has no fixed order, so the names are sorted before comparing.
            Assert.Equal(new[] { "a.wav", "c.wav" }, Directory.GetFiles(Media("audio")).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Fact]
        public void Every_Action_Asks_For_A_Selection_First()
        {
            var phone = Open_Audio();
            foreach (string strAction in new[] { "Play", "Share", "Move", "Move To", "Rename", "Delete" })
            {
                // Every action shows the same dialog while nothing is selected, and no file
                // changes.
                Assert.Contains("dialog: All-In-One Recorder: Please select an item.  [OK]", phone.Do("tap " + strAction));
                phone.Do("tap OK");
            }
            Assert.Equal(2, Directory.GetFiles(Media("audio")).Length);
        }

        [Fact]
        public void A_New_Name_Is_Cut_To_30_Characters()
        {
            var phone = Open_Audio();
            phone.Do("tap a.wav");
            phone.Do("tap Rename");
            // Input is cut at 30 characters: three copies of "abcdefghij" make 30. Everything
            // after that, including ".wav", is dropped, so the file ends up with no extension.
            Assert.Contains("input [abcdefghijabcdefghijabcdefghij]", phone.Do("type abcdefghijabcdefghijabcdefghij_more.wav"));
            phone.Do("tap Ok");
            Assert.True(File.Exists(Path.Combine(Media("audio"), "abcdefghijabcdefghijabcdefghij")));
        }
    }
}
