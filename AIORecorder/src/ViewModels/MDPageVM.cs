/*
 * Declares no members; it relies entirely on BaseViewModel for behavior.
 */
namespace AIORecorder.ViewModels
{
    public class MDPageVM : BaseViewModel
    {
        public MDPageVM() : base()
        {
        }
    }
}
