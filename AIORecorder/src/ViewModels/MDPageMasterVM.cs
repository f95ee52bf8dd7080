/*
 * Adds nothing of its own; all behavior comes from BaseViewModel.
 */
namespace AIORecorder.ViewModels
{
    public class MDPageMasterVM : BaseViewModel
    {
        public MDPageMasterVM() : base()
        {
        }
    }
}
