using AIORecorder.Models;
using AIORecorder.Views;

namespace AIORecorder.ViewModels
{
    /// <summary>
    /// View model for the files page; it holds no state of its own yet.
    /// </summary>
    public class FilesPageVM: BaseViewModel
    { 
        #region Methods

        /// <summary>
        /// Declared with a void return, so this is an ordinary method and not a constructor;
        /// creating the view model does not call it.
        /// </summary>
        public void FilePageVM() { }

        #endregion
    }
}
