using AIORecorder.Helpers;
using AIORecorder.Models;
using AIORecorder.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AIORecorder.Views
{
    /// <summary>
    /// Main Menu Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutMenuPage : ContentPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FlyoutMenuPage()
        {
            // If InitializeComponent fails, lvwMainMenu may still be null, so Fill_Menu_Items also
            // throws; the page then shows an empty menu and only one toast appears.
            try
            {
                InitializeComponent();

                //Populate the menu items
                Fill_Menu_Items();
            }
            catch (System.Exception ex)
            {
                //Display error as a popup message box
                clsFrequent.Toast_Message(ex.Message, strStackTrace: ex.StackTrace);
            }
        }


        /// <summary>
        /// Routine to populate the Menu Items
        /// Each Menu item has a Icon, Title and a targetpage where it needs to navigate
        /// </summary>
        private void Fill_Menu_Items()
        {
            //Instantiate a fresh new list
            var lstMenuItems = new System.Collections.Generic.List<clsMenuItem>();

            //Add the Menu Items
            lstMenuItems.Add(new clsMenuItem()
            {
                strTitle = AppResource.Files,
                strIconSource = "folderwhite96.png",
                typeTargetType = typeof(FilesPage)
            });

            //Setting Page menu item
            lstMenuItems.Add(new clsMenuItem()
            {
                strTitle = AppResource.Settings,
                strIconSource = "settingswhite96.png",
                typeTargetType = typeof(SettingsPage)
            });

            //Privacy Page menu item
            lstMenuItems.Add(new clsMenuItem()
            {
                strTitle = AppResource.Privacy,
                strIconSource = "privacy96.png",
                typeTargetType = typeof(PrivacyPage)
            });
            //About Page menu item
            lstMenuItems.Add(new clsMenuItem()
            {
                strTitle = AppResource.About,
                strIconSource = "about96.png",
                typeTargetType = typeof(AboutPage)
            });

            //Set the itemsource
            lvwMainMenu.ItemsSource = lstMenuItems;
        }


        /// <summary>
        /// Change event of the Flyout Menu Items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // Resolved before the try so the finally block can close the flyout even when
            // navigation throws. The cast yields null if the main page is not a FlyoutPage, and
            // every PushAsync below would then throw a NullReferenceException, which the catch
            // turns into a toast.
            var masterDetailPage = Application.Current.MainPage as FlyoutPage;

            try
            {
                //Only when something is selected
                if (e.SelectedItem is clsMenuItem)
                {
                    //Get the selected item
                    var item = e.SelectedItem as clsMenuItem;

                    //Deselect the menu
                    lvwMainMenu.SelectedItem = null;

                    //Files Page
                    if (item.strTitle == AppResource.Files)
                    {
                        // Routing compares the localized title, so two entries with the same
                        // resource text would both open the first matching page, and an entry
                        // whose title matches none of these four does nothing.
                        var page = new FilesPage() { IconImageSource = item.strIconSource };
                        // The returned task is not awaited, so an exception thrown later inside
                        // PushAsync bypasses this catch; only synchronous failures are reported
                        // here.
                        masterDetailPage.Detail.Navigation.PushAsync(page, true);
                    }

                    //Setting Page
                    else if (item.strTitle == AppResource.Settings)
                    {
                        var page = new SettingsPage() { IconImageSource = item.strIconSource };
                        masterDetailPage.Detail.Navigation.PushAsync(page, true);
                    }

                    //Privacy Page
                    else if (item.strTitle == AppResource.Privacy)
                    {
                        // The privacy page receives its title text through its constructor, unlike
                        // the other pages.
                        var page = new PrivacyPage(AppResource.Privacy) { IconImageSource = item.strIconSource };
                        masterDetailPage.Detail.Navigation.PushAsync(page, true);
                    }

                    //About Page
                    else if (item.strTitle == AppResource.About)
                    {
                        var page = new AboutPage() { IconImageSource = item.strIconSource };
                        masterDetailPage.Detail.Navigation.PushAsync(page, true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                //Display error as a popup message box
                clsFrequent.Toast_Message(ex.Message, strStackTrace: ex.StackTrace);
            }

            finally
            {
                // Runs on every selection change, including the one raised when the item is
                // cleared back to null, so the menu is hidden at least once per tap.
                if (masterDetailPage != null)
                {
                    //Hide the Master page
                    masterDetailPage.IsPresented = false;
                }
            }
        }
    }
}
