/*
 * View model for the main page, adding nothing to BaseViewModel.
 */
using Xamarin.Forms;

namespace AIORecorder.ViewModels
{
    public class MainPageVM: BaseViewModel
    {
        public MainPageVM()
        {
        }
    }
}
