using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AIORecorder.Controls;
using AIORecorder.Helpers;
using AIORecorder.Interfaces;
using AIORecorder.Models;
using AIORecorder.ResX;
using AIORecorder.ViewModels;

using static AIORecorder.Helpers.clsGeneral;

namespace AIORecorder.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilesPage : TabbedPage
    {
        #region Page Load Events

        private FilesPageVM viewModel;
        private clsShowAds _objShowAds;
        private bool _blnCallFilesLoaded, _blnAudioFilesLoaded, _blnVideoFilesLoaded, _blnScreenFilesLoaded;

        /// <summary>
        /// On load event
        /// </summary> 
        public FilesPage()
        {
            try
            {
                InitializeComponent();

                BindingContext = viewModel = new FilesPageVM();

                //do pull to refresh
                Files_Pull_To_Refresh();

                // The handler is attached before CurrentPage is restored so that restoring a saved
                // tab 1 to 3 raises the event and fills that tab.
                CurrentPageChanged += OnPageChanged;
                if (clsSettings.LAST_OPENED_FILES_PAGE == 0)
                {
                    // CurrentPage already points at the first child, so assigning index 0 below
                    // would not raise CurrentPageChanged. The first tab is filled by calling the
                    // handler directly.
                    OnPageChanged(null, null);
                }

                // The saved index must lie between 0 and Children.Count - 1 (four tabs here). Any
                // other value throws and is shown in the toast below.
                CurrentPage = Children[clsSettings.LAST_OPENED_FILES_PAGE];
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// On Page change event
        /// </summary> 
        void OnPageChanged(object sender, EventArgs args)
        {
            try
            {
                //fill Call tab
                if (CurrentPage == cpCallRecordedFiles && !_blnCallFilesLoaded)
                {
                    // Only the calls tab passes true for blnFindCN. Pull to refresh passes true
                    // for every tab.
                    Fill_Files(lvCallFiles, lblTitleCalls, clsFrequent.CALLS_DEFAULT_FOLDER, true);
                    // Each tab is filled once, on its first visit. After that only pull to refresh
                    // reloads it, so files created while the page is open appear only after a
                    // refresh.
                    _blnCallFilesLoaded = true;
                }
                //fill Audio tab
                else if (CurrentPage == cpAudioRecordedFiles && !_blnAudioFilesLoaded)
                {
                    Fill_Files(lvAudioFiles, lblTilteAudio, clsFrequent.AUDIO_DEFAULT_FOLDER);
                    _blnAudioFilesLoaded = true;
                }
                //fill Video tab
                else if (CurrentPage == cpVideoRecordedFiles && !_blnVideoFilesLoaded)
                {
                    Fill_Files(lvVideoFiles, lblTilteVideo, clsFrequent.VIDEO_DEFAULT_FOLDER);
                    _blnVideoFilesLoaded = true;
                }
                //fill Screen tab
                else if (CurrentPage == cpScreenRecordedFiles && !_blnScreenFilesLoaded)
                {
                    Fill_Files(lvScreenFiles, lblTilteScreen, clsFrequent.SCREEN_DEFAULT_FOLDER);
                    _blnScreenFilesLoaded = true;
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Set pull to refresh commands for list view
        /// </summary> 
        private void Files_Pull_To_Refresh()
        {
            //call files - do pull to refresh
            lvCallFiles.RefreshCommand = new Command(() =>
            {
                //set to true when you want to show refreshing indicator
                lvCallFiles.IsRefreshing = true;

                //call your get request
                Fill_Files(lvCallFiles, lblTitleCalls, clsFrequent.CALLS_DEFAULT_FOLDER, true);

                //set to false when you want to HIDE refreshing indicator
                lvCallFiles.IsRefreshing = false;
            });

            //audio files - do pull to refresh
            lvAudioFiles.RefreshCommand = new Command(() =>
            {
                //set to true when you want to show refreshing indicator
                lvAudioFiles.IsRefreshing = true;

                //call your get request
                Fill_Files(lvAudioFiles, lblTilteAudio, clsFrequent.AUDIO_DEFAULT_FOLDER, true);

                //set to false when you want to HIDE refreshing indicator
                lvAudioFiles.IsRefreshing = false;
            });

            //video files - do pull to refresh
            lvVideoFiles.RefreshCommand = new Command(() =>
            {
                //set to true when you want to show refreshing indicator
                lvVideoFiles.IsRefreshing = true;

                //call your get request
                Fill_Files(lvVideoFiles, lblTilteVideo, clsFrequent.VIDEO_DEFAULT_FOLDER, true);

                //set to false when you want to HIDE refreshing indicator
                lvVideoFiles.IsRefreshing = false;
            });

            //screen files - do pull to refresh
            lvScreenFiles.RefreshCommand = new Command(() =>
            {
                //set to true when you want to show refreshing indicator
                lvScreenFiles.IsRefreshing = true;

                //call your get request
                Fill_Files(lvScreenFiles, lblTilteScreen, clsFrequent.SCREEN_DEFAULT_FOLDER, true);

                //set to false when you want to HIDE refreshing indicator
                lvScreenFiles.IsRefreshing = false;
            });
        }

        /// <summary>
        /// On appearing event
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                //create object
                if (_objShowAds == null)
                    _objShowAds = new clsShowAds();

                //check and show ad
                _objShowAds.Check_And_Show_Ad();

                //show warning for file delete
                Show_File_Deletion_Warning();
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Show the file deletion waring in some dates and some times widely
        /// </summary>         
        private void Show_File_Deletion_Warning()
        {
            bool blnShowMsg = false;
            // From 50 app runs on, the warning never shows.
            if (clsSettings.APP_RUN_COUNT >= 50)
                return;
            else if (clsSettings.APP_RUN_COUNT < 5 && DateTime.Now.Second % 19 == 0)
            {
                // Second % 19 == 0 holds at seconds 0, 19, 38 and 57, so a page opened at a random
                // moment shows the warning about 4 times in 60 during the first 5 runs.
                blnShowMsg = true;
            }
            else if (clsSettings.APP_RUN_COUNT < 20 && DateTime.Now.Second % 29 == 0)
            {
                // Seconds 0 and 29 match (58 % 29 is also 0, so 58 matches too). That is about 3
                // times in 60 for runs 5 to 19.
                blnShowMsg = true;
            }
            else if (clsSettings.APP_RUN_COUNT < 50 && DateTime.Now.Second % 59 == 0)
            {
                // Only seconds 0 and 59 match, about 2 times in 60 for runs 20 to 49.
                blnShowMsg = true;
            }

            if (blnShowMsg)
            {
                clsFrequent.Toast_Message(AppResource.MsgWnSafeMoveFiles, clsSettings.SHOW_INFO_MSGS, false, false);
            }
        }

        /// <summary>
        /// On disappearing event
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            try
            {
                //save last opened page
                clsSettings.LAST_OPENED_FILES_PAGE = Children.IndexOf(CurrentPage);
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }

            //release object
            _objShowAds = null;
        }

        /// <summary>
        /// Setup messaging center subscribers
        /// </summary> 
        private void Subscribe_Messages()
        {
            //when file move choose folder returns the result
            MessagingCenter.Subscribe<string, object[]>(this, clsServiceMsgs.Current.CHOOSE_FOLDER_RESULT,
                (msg, objs) =>
            {
                try
                {
                    //one answer per folder pick
                    Unsubscribe_Messages();

                    //check for valid values
                    if (objs.Length != 4 || msg != "Success")
                    {
                        return;
                    }

                    //track the moved files count
                    int intCountMoved = 0;

                    //get common handler
                    clsICommon objCommon = DependencyService.Get<clsICommon>();

                    //get shown listview and label
                    clsListView lvCurrent = Get_Current_LV();
                    // The tab showing when the result arrives decides which selection is moved, so
                    // switching tabs while the folder picker is open moves that tab's selection.
                    Label lblTitleCurrent = Get_Current_Label();
                    // The list is only updated when ItemsSource is an ObservableCollection.
                    // Fill_Files always assigns one, but before the first fill the cast gives
                    // null.
                    ObservableCollection<FileListViewItem> objListItems = lvCurrent.ItemsSource as ObservableCollection<FileListViewItem>;

                    //get folder path
                    Uri uriParent = (Uri)objs[3];

                    //check of the selected items exists
                    for (int i = lvCurrent.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            //get file path
                            string strFilePath = lvCurrent.SelectedItems[i].strFilePath;

                            //move the file to the selected path
                            if (objCommon.Move_File_To_Folder(strFilePath, uriParent))
                            {
                                //remove from list                        
                                if (objListItems != null)
                                {
                                    //check if the file exists
                                    if (File.Exists(strFilePath))
                                        File.Delete(strFilePath);

                                    //update the list
                                    FileListViewItem objItem = lvCurrent.SelectedItems[i];
                                    objListItems.Remove(objItem);
                                    lvCurrent.SelectedItems.Remove(objItem);
                                }

                                // Files are counted only when the move call reports success. A
                                // failing file shows its own toast and the loop goes on with the
                                // rest.
                                intCountMoved++;
                            }
                        }
                        catch (Exception ex)
                        {
                            clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                        }
                    }

                    //check if any files are moved
                    if (intCountMoved > 0)
                    {
                        //set new title
                        lblTitleCurrent.Text = String.Format(AppResource.MsgNFiles, objListItems.Count,
                            String.Empty);

                        //show message
                        clsFrequent.Toast_Message(String.Format(AppResource.MsgFilesMoved, intCountMoved),
                            true, true, true);
                    }
                }
                catch (Exception ex)
                {
                    clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// Unregister Messaging Center subscribers
        /// </summary>
        private void Unsubscribe_Messages()
        {
            //when file move choose folder result
            MessagingCenter.Unsubscribe<string, object[]>(this, clsServiceMsgs.Current.CHOOSE_FOLDER_RESULT);
        }

        /// <summary>
        /// Fill file list with title
        /// </summary>
        /// <param name="lvList"> listView </param>
        /// <param name="lblTitle"> label title </param>
        /// <param name="strSubFolder"> sub folder </param>
        private void Fill_Files(ListView lvList, Label lblTitle, string strSubFolder = "", bool blnFindCN = false)
        {
            string[] strFiles;
            ObservableCollection<FileListViewItem> objListItems;

            try
            {
                //get data folder
                string strDataFolder = clsFrequent.Get_Data_Folder(strSubFolder);

                //check if folder exists
                if (!Directory.Exists(strDataFolder))
                {
                    // A missing folder only changes the title. ItemsSource keeps whatever list it
                    // had before.
                    lblTitle.Text = AppResource.MsgNoFile;
                    return;
                }

                //get files
                strFiles = Directory.GetFiles(strDataFolder, "*.*", SearchOption.TopDirectoryOnly);
                objListItems = new ObservableCollection<FileListViewItem>();

                //fill files in background
                Task.Run(() =>
                {
                    try
                    {
                        // A double holds the running byte total. For example, files of 1,500,000
                        // and 2,500,000 bytes give 4,000,000 bytes, which is formatted for the
                        // title.
                        double dblTotalFileSize = 0;
                        foreach (string f in strFiles)
                        {
                            //get file info
                            FileInfo fileInfo = new FileInfo(f);

                            //fill object
                            FileListViewItem obj = new FileListViewItem()
                            {
                                strFilePath = f,
                                strFileName = fileInfo.Name,
                                strFileSize = clsFrequent.Get_File_Size(fileInfo.Length),
                                dtmCreationTime = fileInfo.CreationTime
                            };

                            // This collection is used only inside this task. The UI gets the
                            // sorted copy made below, so adding from the background thread touches
                            // no bound list.
                            objListItems.Add(obj);

                            //change the total file size
                            dblTotalFileSize += fileInfo.Length;
                        }

                        //sort - newest first
                        var objListItemsSorted = new ObservableCollection<FileListViewItem>(objListItems.OrderByDescending(x => x.dtmCreationTime));

                        // ItemsSource and label text must be set on the main thread. Each fill
                        // replaces the whole collection, so selections on the old items are not
                        // carried over.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                //assign source
                                lvList.ItemsSource = objListItemsSorted;

                                //set title
                                if (objListItems.Count == 0)
                                {
                                    // An empty folder and a missing folder both show the same
                                    // no-file text.
                                    lblTitle.Text = AppResource.MsgNoFile;
                                }
                                else
                                {
                                    lblTitle.Text = String.Format(AppResource.MsgNFiles, objListItemsSorted.Count,
                                        "(" + clsFrequent.Get_File_Size(dblTotalFileSize) + ")");
                                }
                            }
                            catch (Exception ex)
                            {
                                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Get only phone number from calling file name
        /// </summary>
        /// <param name="strText"> text </param>
        /// <returns> string </returns>
        private string Get_Phone_No_From_String(string strText)
        {
            string strPhone = string.Empty;

            // The phone number is the part of the name before the first '_'. For example,
            // "5551234_rec.mp3" gives "5551234".
            int intPos = strText.IndexOf('_');

            if (intPos >= 0)
            {
                // A leading '_' gives an empty number, and a name with no '_' also returns empty.
                // Callers skip dialing in both cases.
                strPhone = strText.Substring(0, intPos);
            }

            return strPhone;
        }

        /// <summary>
        /// On menu item selected
        /// </summary>
        private void AudioMenuItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                clsListView lvCurrent = null;
                Label lblTitleCurrent = null;

                //get current list        
                if (CurrentPage == cpCallRecordedFiles)
                {
                    lvCurrent = lvCallFiles;
                    lblTitleCurrent = lblTitleCalls;
                }
                else if (CurrentPage == cpAudioRecordedFiles)
                {
                    lvCurrent = lvAudioFiles;
                    lblTitleCurrent = lblTilteAudio;
                }
                else if (CurrentPage == cpVideoRecordedFiles)
                {
                    lvCurrent = lvVideoFiles;
                    lblTitleCurrent = lblTilteVideo;
                }
                else if (CurrentPage == cpScreenRecordedFiles)
                {
                    lvCurrent = lvScreenFiles;
                    lblTitleCurrent = lblTilteScreen;
                }

                // This is null only when CurrentPage is not one of the four tabs.
                if (lvCurrent == null)
                {
                    return;
                }

                //check for selected items
                if (lvCurrent.SelectedItems == null ||
                    lvCurrent.SelectedItems.Count == 0) return;

                //cast sender as menu item
                var mnu = sender as MenuItem;
                if (mnu == null) return;

                //call selected items
                if (mnu.Text == AppResource.Contacts)
                {
                }
                else if (mnu.Text == AppResource.Call)
                {
                    if (lvCurrent.SelectedItems.Count > 0)
                    {
                        //get phone number from file name
                        string strPhone = Get_Phone_No_From_String(lvCurrent.SelectedItems[0].strFileName);
                        if (!string.IsNullOrEmpty(strPhone))
                            clsFrequent.Call_Number(strPhone);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// On toolbar item selected
        /// </summary>
        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The action is chosen by comparing the item's Text with the localized resource
                // strings, so Text in the XAML must stay bound to those same resources.
                if (sender is ToolbarItem)
                {
                    //cast the sender
                    var tb = sender as ToolbarItem;

                    //get the list and label
                    clsListView lvCurrent = Get_Current_LV();
                    Label lblTitleCurrent = Get_Current_Label();

                    //check for selected items
                    if (lvCurrent == null ||
                    lvCurrent.SelectedItems == null ||
                    lvCurrent.SelectedItems.Count == 0)
                    {
                        //no file selected
                        await Message_Box_Await(AppInfo.Name, AppResource.MsgSelectAnItem, MessageType.Warning,
                            MessageButtons.OK, AppResource.OK);

                        //exit
                        return;
                    }

                    //call item selection       
                    if (tb.Text == AppResource.Play)
                    {
                        //play
                        if (lvCurrent != null && lvCurrent.SelectedItems != null && lvCurrent.SelectedItems.Count > 0)
                        {
                            // When several items are selected, Play opens only the last one.
                            clsFrequent.Open_With_Default_App(lvCurrent.SelectedItems.LastOrDefault().strFilePath);
                        }
                    }
                    //share                  
                    else if (tb.Text == AppResource.Share)
                    {
                        List<ShareFile> lstFiles = new List<ShareFile>();
                        foreach (var f in lvCurrent.SelectedItems)
                        {
                            lstFiles.Add(new ShareFile(f.strFilePath));
                        }

                        //share files
                        var shareMulti = new ShareMultipleFilesRequest();
                        shareMulti.Title = AppInfo.Name;
                        shareMulti.Files = lstFiles;

                        // All selected files are shared together in a single request.
                        await Share.RequestAsync(shareMulti);
                    }
                    //call number                    
                    else if (tb.Text == AppResource.Call)
                    {
                        if (lvCurrent.SelectedItems.Count > 0)
                        {
                            //get phone number from file name
                            string strPhone = Get_Phone_No_From_String(lvCurrent.SelectedItems[lvCurrent.SelectedItems.Count - 1].strFileName);
                            if (!string.IsNullOrEmpty(strPhone))
                                clsFrequent.Call_Number(strPhone);
                        }

                    }
                    //open contacts item                   
                    else if (tb.Text == AppResource.Contacts)
                    {
                    }
                    //rename items               
                    else if (tb.Text == AppResource.Rename)
                    {
                        //check if a file selected
                        if (lvCurrent.SelectedItems.Count > 0)
                        {
                            //get new name
                            string strNewName = await clsInputBox.Input_Box(Navigation, AppResource.Rename,
                                "Provide the new name.", lvCurrent.SelectedItems.LastOrDefault().strFileName, 30);
                            if (string.IsNullOrEmpty(strNewName)) return;

                            //get folder path and join new name
                            var dirPath = Path.GetDirectoryName(lvCurrent.SelectedItems.LastOrDefault().strFilePath);
                            // The new name is joined to the same folder, so renaming never moves
                            // the file to another folder.
                            string strNewPath = Path.Combine(dirPath, strNewName);
                            //check if exists
                            if (File.Exists(strNewPath)) return;

                            try
                            {
                                //rename file
                                File.Move(lvCurrent.SelectedItems.LastOrDefault().strFilePath, strNewPath);

                                //update file list
                                lvCurrent.SelectedItems.LastOrDefault().strFileName = strNewName;
                                // Name and path are both updated on the item itself, so later
                                // actions use the renamed file.
                                lvCurrent.SelectedItems.LastOrDefault().strFilePath = strNewPath;
                            }
                            catch (Exception ex)
                            {
                                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                            }
                        }
                    }
                    //move items
                    else if (tb.Text == AppResource.Move)
                    {
                        //check os supported
                        if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.O)
                        {
                            clsFrequent.Toast_Message(AppResource.MsgCannotDoForOlderOS, true, false, true);
                            return;
                        }

                        //ask for move choice
                        if (await Message_Box_Await(AppInfo.Name, AppResource.MsgQnMoveFiles, MessageType.Question,
                            MessageButtons.YesNo, AppResource.Yes, AppResource.No))
                        {
                            //track the moved files count
                            int intCountMoved = 0;

                            //get common handler
                            clsICommon objCommon = DependencyService.Get<clsICommon>();
                            ObservableCollection<FileListViewItem> objListItems = lvCurrent.ItemsSource as ObservableCollection<FileListViewItem>;

                            //check of the selected items exists
                            for (int i = lvCurrent.SelectedItems.Count - 1; i >= 0; i--)
                            {
                                try
                                {
                                    //get file path
                                    string strFilePath = lvCurrent.SelectedItems[i].strFilePath;

                                    //move the file to the selected path
                                    if (objCommon.Move_File_To_Download_Folder(strFilePath))
                                    {
                                        //remove from list                        
                                        if (objListItems != null)
                                        {
                                            FileListViewItem objItem = lvCurrent.SelectedItems[i];
                                            objListItems.Remove(objItem);
                                            lvCurrent.SelectedItems.Remove(objItem);
                                        }

                                        // Only files that moved are counted, and a failure on one
                                        // file does not stop the others.
                                        intCountMoved++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
                                }
                            }

                            //check if any files are moved
                            if (intCountMoved > 0)
                            {
                                //set new title
                                lblTitleCurrent.Text = String.Format(AppResource.MsgNFiles, objListItems.Count,
                                    String.Empty);

                                //show message
                                clsFrequent.Toast_Message(String.Format(AppResource.MsgFilesMoved, intCountMoved),
                                    true, true, true);
                            }
                        }
                    }
                    //move to, select folder items
                    else if (tb.Text == AppResource.MoveTo)
                    {
                        //this page answers the folder picker it opens
                        Subscribe_Messages();

                        //choose folder
                        DependencyService.Get<clsICommon>().Choose_Folder();
                    }
                    //delete items
                    else if (tb.Text == AppResource.Delete)
                    {
                        //ask for delete choice
                        if (await Message_Box_Await(AppInfo.Name, AppResource.MsgQnDeleteFiles, MessageType.Question,
                            MessageButtons.YesNo, AppResource.Yes, AppResource.No))
                        {
                            ObservableCollection<FileListViewItem> objListItems = lvCurrent.ItemsSource as ObservableCollection<FileListViewItem>;

                            //delete selected files
                            for (int i = lvCurrent.SelectedItems.Count - 1; i >= 0; i--)
                            {
                                //delete file
                                File.Delete(lvCurrent.SelectedItems[i].strFilePath);

                                //remove from list                        
                                if (objListItems != null)
                                {
                                    FileListViewItem objItem = lvCurrent.SelectedItems[i];
                                    objListItems.Remove(objItem);
                                    lvCurrent.SelectedItems.Remove(objItem);
                                }
                            }

                            //set new title
                            lblTitleCurrent.Text = String.Format(AppResource.MsgNFiles, objListItems.Count,
                                String.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Get current list view acording to the page showing
        /// </summary>
        /// <returns> clsListView </returns>
        private clsListView Get_Current_LV()
        {
            clsListView lvCurrent = null;

            if (CurrentPage == cpCallRecordedFiles)
            {
                lvCurrent = lvCallFiles;
            }
            else if (CurrentPage == cpAudioRecordedFiles)
            {
                lvCurrent = lvAudioFiles;
            }
            else if (CurrentPage == cpVideoRecordedFiles)
            {
                lvCurrent = lvVideoFiles;
            }
            else if (CurrentPage == cpScreenRecordedFiles)
            {
                lvCurrent = lvScreenFiles;
            }

            return lvCurrent;
        }

        /// <summary>
        /// Get current label acording to the page showing
        /// </summary>
        /// <returns> Label </returns>
        private Label Get_Current_Label()
        {
            Label lblTitle = null;

            if (CurrentPage == cpCallRecordedFiles)
            {
                lblTitle = lblTitleCalls;
            }
            else if (CurrentPage == cpAudioRecordedFiles)
            {
                lblTitle = lblTilteAudio;
            }
            else if (CurrentPage == cpVideoRecordedFiles)
            {
                lblTitle = lblTilteVideo;
            }
            else if (CurrentPage == cpScreenRecordedFiles)
            {
                lblTitle = lblTilteScreen;
            }

            return lblTitle;
        }

        /// <summary>
        /// Label tapped event
        /// </summary>      
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                //select or unslect all items from list
                if (sender is Label && (Label)sender == lblTitleCalls)
                {
                    Select_All_Items(lvCallFiles);
                }
                else if (sender is Label && (Label)sender == lblTilteAudio)
                {
                    Select_All_Items(lvAudioFiles);
                }
                else if (sender is Label && (Label)sender == lblTilteVideo)
                {
                    Select_All_Items(lvVideoFiles);
                }
                else if (sender is Label && (Label)sender == lblTilteScreen)
                {
                    Select_All_Items(lvScreenFiles);
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        /// <summary>
        /// Select all items in the list
        /// </summary>
        /// <param name="lvCurrent"> current list view </param>
        private void Select_All_Items(clsListView lvCurrent)
        {
            // The title tap toggles the selection: if anything is selected, everything is
            // unselected, otherwise everything is selected.
            if (lvCurrent.SelectedItems.Count > 0)
            {
                //remove all selections
                for (int i = lvCurrent.SelectedItems.Count - 1; i >= 0; i--)
                {
                    // Select_Item on an item that is already selected unselects it here. The loop
                    // counts down because each call shortens SelectedItems.
                    lvCurrent.Select_Item(lvCurrent.SelectedItems[i]);
                }
            }
            else
            {
                // Before the first fill, ItemsSource is not this collection, so the cast returns
                // null.
                var objListItems = lvCurrent.ItemsSource as ObservableCollection<FileListViewItem>;
                if (objListItems == null) return;
                //select all
                foreach (var x in objListItems)
                {
                    lvCurrent.Select_Item(x);
                }
            }
        }

        /// <summary>
        /// Menu item clicked
        /// </summary>       
        private void MenuItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                //get current list
                clsListView lvCurrent = Get_Current_LV();

                // The context menu acts on the current selection, not on the row it was opened
                // from. With nothing selected it does nothing.
                if (lvCurrent != null && lvCurrent.SelectedItems != null && lvCurrent.SelectedItems.Count > 0)
                {
                    // Like Play in the toolbar, this opens only the last selected item.
                    clsFrequent.Open_With_Default_App(lvCurrent.SelectedItems.LastOrDefault().strFilePath);
                }
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, true, true, ex.StackTrace);
            }
        }

        #endregion
    }
}
