using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AIORecorder.Helpers;
using AIORecorder.ViewModels;
using AIORecorder.Interfaces;

namespace AIORecorder.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        #region Global Members
        //Object | Class - Level
        AboutPageVM viewModel;
        clsShowAds _objShowAds;
        #endregion

        #region Init
        /// <summary>
        /// Pre-Defined Constructor
        /// </summary>
        public AboutPage()
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent because it writes to lblVersion, which is only
                // created by the XAML load.
                Initialize_Controls();

                BindingContext = viewModel = new AboutPageVM();
            }
            catch (Exception exc)
            {
                // Any failure while building the page is shown as a toast instead of crashing
                // navigation.
                clsFrequent.Toast_Message(exc.Message, true, true, true, exc.StackTrace);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Control Event
        /// </summary>
        protected override void OnAppearing()
        {
            //Check and show Ads if allowed
            base.OnAppearing();

            // A new ad helper is created on every appearance and released in OnDisappearing, so
            // each return to this page runs the ad check again.
            _objShowAds = new clsShowAds();
            _objShowAds.Check_And_Show_Ad(false);
        }

        /// <summary>
        /// Control Event
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _objShowAds = null;
        }

        /// <summary>
        /// Buttons Click Event - Share App
        /// </summary>
        private void btnShareApp_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The link is built as share text, a space, then the store URL with "?id=" and
                // this app's package name, so the shared link always points at the installed
                // package. The returned task is not awaited, so failures inside it are not caught
                // here.
                Share.RequestAsync(clsResources.Current.ShareAppText + " " + clsResources.Current.PlayStoreUrl + "?id=" + AppInfo.PackageName);
            }
            catch (Exception exc)
            {
                clsFrequent.Toast_Message(exc.Message, true, true, true, exc.StackTrace);
            }
        }

        /// <summary>
        /// Buttons Click Event - Rate App
        /// </summary>
        private void btnRateApp_Clicked(object sender, EventArgs e)
        {
            try
            {
                //Call specific code and perform specific/base on platform dependencies.
                DependencyService.Get<clsICommon>().Rate_App();
            }
            catch (Exception exc)
            {
                clsFrequent.Toast_Message(exc.Message, true, true, true, exc.StackTrace);
            }
        }

        /// <summary>
        /// Buttons Click Event - Email Support
        /// Passes the path of the current and archived log file to help the support team debug faster.
        /// </summary>
        private void btnEmailSupport_Clicked(object sender, EventArgs e)
        {
            try
            {
                // false asks for the current log path and true for the archived one; both are
                // passed so support receives both files.
                string strFilePath = clsFrequent.Get_Log_File_Path(false);
                string strFilePathArchived = clsFrequent.Get_Log_File_Path(true);

                clsFrequent.Send_Support_Email(strFilePath, strFilePathArchived);
            }
            catch (Exception exc)
            {
                clsFrequent.Toast_Message(exc.Message, true, true, true, exc.StackTrace);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Initialize Controls
        /// </summary>
        private void Initialize_Controls()
        {            
            // Overwrites the placeholder text from the XAML with the installed version, e.g.
            // "Version: 1.2.3".
            lblVersion.Text = String.Format("Version: {0}", AppInfo.Version);
        }
        #endregion
    }
}
