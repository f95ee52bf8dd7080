using System;
using System.Globalization;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AIORecorder
{
    public partial class App : Application
    {
        public App(string startPage)
        {
            if (Helpers.clsSettings.FIRST_RUN_DATE is null)  // THIS IS NULL ONLY ON FIRST RUN
            { 
                Helpers.clsSettings.FIRST_RUN_DATE = DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (Helpers.clsFrequent.Does_Culture_Exist(Helpers.clsSettings.APP_LOCALE)) {
                // The UI culture is set before any page is built, so pages created below use the
                // saved language.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Helpers.clsSettings.APP_LOCALE);
            }
            InitializeComponent();

            // A null or empty start page also opens the home screen.
            if (string.IsNullOrEmpty(startPage) | startPage == "Home")
            {
                // The home page is not wrapped in a NavigationPage, unlike the files and settings
                // pages.
                this.MainPage = new Views.FOPage();
            }
            else if (startPage == "Files")
            {
                this.MainPage = new NavigationPage(new Views.FilesPage());
            }
            else if (startPage == "Settings")
            {
                this.MainPage = new NavigationPage(new Views.SettingsPage());
            }
        }

        protected override void OnStart()
        {
            // This is read before the count is incremented, so only the launch with a count of
            // zero runs detection.
            bool first_run = Helpers.clsSettings.APP_RUN_COUNT == 0;
            if (first_run)
            {
                // Failures are swallowed. The launch still counts, so detection is not retried.
                try
                {
                    Helpers.clsQualityFns cq = new Helpers.clsQualityFns();
                    cq.Get_And_Save_Initial_Settings();
                }
#pragma warning disable 0168
                catch (Exception _e)
                {
                }
#pragma warning restore 0168
            }
            Helpers.clsSettings.APP_RUN_COUNT++; // This must come after Get_And_Save_Initial_Settings()
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
