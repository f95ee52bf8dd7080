/*
 * Xamarin.Forms flyout page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AIORecorder.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FOPage : FlyoutPage
	{
		public FOPage ()
		{
			// Builds the XAML-declared children; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
