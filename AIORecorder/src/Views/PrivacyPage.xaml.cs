/*
 * Shows either a log file or a bundled privacy HTML page in a web view, picking which by comparing
 * the title passed in against localized resource strings. For the log title it adds Email and
 * Clear toolbar items; Clear asks for confirmation, empties the file, then renders it again. An ad
 * check runs each time the page appears, and the helper is dropped when it disappears.
 */
using System;
using System.Runtime.CompilerServices;
using AIORecorder.Helpers;
using AIORecorder.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AIORecorder.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPage : ContentPage
    {

        /// <summary>
        /// Created fresh in OnAppearing and set to null in OnDisappearing, so it holds a value only
        /// while the page is visible.
        /// </summary>
        private clsShowAds _objShowAds;

        public PrivacyPage(string strTitle)
        {

            InitializeComponent();

            try
            {

                this.Title = strTitle;

                // A title that matches neither resource string leaves the web view with no source.
                if(this.Title == AppResource.LogFile)
                {
                    string strFilePath = clsFrequent.Get_Log_File_Path(false);

                    this.ToolbarItems.Add(new ToolbarItem(AppResource.Email, "email48.png", () =>
                    {
                        // The path is fetched again when the item is tapped, once with false and
                        // once with true, instead of reusing strFilePath.
                        clsFrequent.Send_Support_Email(clsFrequent.Get_Log_File_Path(false), 
                                                       clsFrequent.Get_Log_File_Path(true));
                    }, ToolbarItemOrder.Secondary));

                    this.ToolbarItems.Add(new ToolbarItem(AppResource.Clear, "delete48.png", async () =>
                    {
                        if(await clsGeneral.Message_Box_Await(clsResources.Current.AppName, AppResource.MsgQnClearLog, 
                                                              clsGeneral.MessageType.Question, 
                                                              clsGeneral.MessageButtons.YesNo, 
                                                              AppResource.Yes, AppResource.No))
                        {
                            clsFrequent.Clear_File(strFilePath);
                            // Rendering again after clearing replaces the shown text with the
                            // emptied file's content.
                            Display_Log_File_Content(strFilePath);
                        }
                    }, ToolbarItemOrder.Secondary, 1));

                    Display_Log_File_Content(strFilePath);
                }
                else if(this.Title == AppResource.Privacy)
                {
                    string strLink = @"file:///android_asset/aior_privacy.html";
                    webView.Source = strLink;
                }
            }
            catch (Exception ex)
            {
                // Any exception during setup is shown as a long toast instead of leaving the
                // constructor.
                clsFrequent.Toast_Message(ex.Message, blnShowShort: false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _objShowAds = new clsShowAds();
            _objShowAds.Check_And_Show_Ad(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _objShowAds = null;
        }

        private bool Display_Log_File_Content(string strFilePath)
        {
            bool blnValue = false;

            // If the file is missing, the web view keeps its previous source and false is
            // returned; the callers here ignore the result.
            if (System.IO.File.Exists(strFilePath))
            {
                string strFileContent = System.IO.File.ReadAllText(strFilePath);

                HtmlWebViewSource webSource = new HtmlWebViewSource();
                // Only CRLF line breaks become <br>; the rest of the file text goes into the HTML
                // unchanged.
                webSource.Html = @"<html><body>" +
                                 "<p>" + strFileContent.Replace("\r\n", "<br>") + "</p>" +
                                 "</body></html>";
                webView.Source = webSource;
                blnValue = true;
            }

            return blnValue;
        }
    }
}
