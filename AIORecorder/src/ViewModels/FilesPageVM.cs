/*
 * View model for the files page, with no state beyond BaseViewModel.
 */
using AIORecorder.Models;
using AIORecorder.Views;

namespace AIORecorder.ViewModels
{
    public class FilesPageVM: BaseViewModel
    { 
        #region Methods

        public FilesPageVM() { }

        #endregion
    }
}
