/*
 * Limits an Entry's text length: once attached, it watches TextChanged and trims any text longer
 * than MaxLength.
 */
using Xamarin.Forms;

namespace AIORecorder.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        #region [ Public / Private Variables]
        public int MaxLength { get; set; }
        #endregion

        #region [ Public / Private Methods]

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }
        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;

            // Only the last character is dropped. Setting Text raises TextChanged again, so longer
            // text shrinks one step per event: 33 characters with MaxLength 30 become 32, then 31,
            // then 30. If MaxLength is left at 0, any text is cut to empty.
            if (entry.Text.Length > MaxLength)
            {
                string entryText = entry.Text;
                entryText = entryText.Remove(entryText.Length - 1);
                entry.Text = entryText;
            }
        }

        #endregion
    }
}
