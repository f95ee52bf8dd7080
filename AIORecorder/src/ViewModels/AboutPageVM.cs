/*
 * Empty view model for the about page; it has only BaseViewModel's IsBusy and Title.
 */
namespace AIORecorder.ViewModels
{
    public class AboutPageVM: BaseViewModel
    {
        public AboutPageVM()
        {
        }
    }
}
