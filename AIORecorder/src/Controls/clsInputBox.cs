/*
 * Shows a modal text prompt built in code and hands back the answer as a task. The caller awaits
 * it and gets the typed text after Ok, or null after Cancel. The page is pushed, the entry is
 * focused and the task is returned at once. The task completes only after a button pops the page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using AIORecorder.Behaviors;

namespace AIORecorder.Controls
{
    public class clsInputBox
    {
        public static Task<string> Input_Box(INavigation navigation, string strTitle, string strMessage, string strDefaultInput = "", int intMaxLen = 30)
        {
            var tcs = new TaskCompletionSource<string>();
            // Both button handlers share this flag, so a second tap on either button cannot pop
            // the modal twice or set the result again.
            bool blnClosing = false;

            var lblTitle = new Label { Text = strTitle, HorizontalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold, TextColor = Color.White };
            var lblMessage = new Label { Text = strMessage, TextColor = Color.White };
            var txtInput = new Entry { Text = strDefaultInput, TextColor = Color.White };
            // Caps the typed text at intMaxLen characters, which is 30 by default.
            txtInput.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = intMaxLen });

            var btnOk = new Button
            {
                Text = "Ok",
                WidthRequest = 100,
                BackgroundColor = Color.FromRgb(0.8, 0.8, 0.8),
                TextColor = Color.White
            };
            btnOk.Clicked += async (s, e) =>
            {
                if (blnClosing) return;
                blnClosing = true;
                //close the page
                var result = txtInput.Text;
                await navigation.PopModalAsync();
                // The result is set after the pop finishes, so code awaiting the task resumes with
                // the prompt already gone.
                tcs.TrySetResult(result);
            };

            var btnCancel = new Button
            {
                Text = "Cancel",
                WidthRequest = 100,
                BackgroundColor = Color.FromRgb(0.8, 0.8, 0.8),
                TextColor = Color.White
            };
            btnCancel.Clicked += async (s, e) =>
            {
                if (blnClosing) return;
                blnClosing = true;
                //close the page
                await navigation.PopModalAsync();
                // Null, not an empty string, marks a cancel, so an Ok with an empty box can still
                // be told apart.
                tcs.TrySetResult(null);
            };

            var slButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { btnOk, btnCancel }
            };

            var slMain = new StackLayout
            {
                Padding = new Thickness(10, 40, 10, 40),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = { lblTitle, lblMessage, txtInput, slButtons },
            };

            var page = new ContentPage
            {
                Content = slMain,
                BackgroundColor = Color.Black
            };

            navigation.PushModalAsync(page);

            txtInput.Focus();

            return tcs.Task;
        }
    }
}
