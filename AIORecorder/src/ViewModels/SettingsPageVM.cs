/*
 * Defines nothing beyond its constructor; behavior comes from BaseViewModel.
 */
namespace AIORecorder.ViewModels
{
    public class SettingsPageVM : BaseViewModel
    {
        public SettingsPageVM() : base()
        {
        }
    }
}
