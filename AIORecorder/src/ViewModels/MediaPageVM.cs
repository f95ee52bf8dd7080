/*
 * Has no members of its own; BaseViewModel supplies all behavior.
 */
namespace AIORecorder.ViewModels
{
    public class MediaPageVM : BaseViewModel
    {
        public MediaPageVM() : base()
        {
        }
    }
}
