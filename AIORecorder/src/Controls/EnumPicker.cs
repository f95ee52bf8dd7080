using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace AIORecorder.Controls
{
    /// <summary>Defines the <see cref="EnumPicker{T}" />.</summary>
    public class EnumPicker<T> : Picker where T : struct
    {

        #region [ Constructors / Finalizers ]

        /// <summary>Initializes a new instance of the <see cref="EnumPicker{T}" /> class.</summary>
        public EnumPicker()
        {
            // The handler is subscribed before the list is filled, so the initial index set below
            // also writes SelectedItem.
            SelectedIndexChanged += OnSelectedIndexChanged;

            // Items follow Enum.GetValues order, which sorts by value with negative values last,
            // not by declaration order.
            foreach (object value in Enum.GetValues(typeof(T)))
            {
                Items.Add(GetEnumDescription(value));
            }

            // When no member is 0, default(T) has no description. Its number text is then not
            // found, and the index stays -1.
            SelectedIndex = Items.IndexOf(GetEnumDescription(SelectedItem));
        }

        #endregion [ Constructors / Finalizers ]

        #region [ Public / Private Variables ]

        /// <summary>Defines the SelectedItemProperty.</summary>
        public static BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(T), typeof(EnumPicker<T>), default(T), BindingMode.TwoWay, null, OnSelectedItemChanged);

        /// <summary>Gets or sets the SelectedItem.</summary>
        public T SelectedItem
        { get { return (T)GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }

        #endregion [ Public / Private Variables ]

        #region [ Public / Private Methods ]

        /// <summary>The OnSelectedIndexChanged.</summary>
        /// <param name="sender">The sender<see cref="object" />.</param>
        /// <param name="eventArgs">The eventArgs<see cref="EventArgs" />.</param>
        private void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // An out-of-range index, including -1 for no selection, resets SelectedItem to
            // default(T).
            if (SelectedIndex < 0 || SelectedIndex > Items.Count - 1)
            {
                SelectedItem = default(T);
            }
            else
            {
                // Parsing succeeds directly when the description equals the member name; otherwise
                // the member is found by its description.
                if (!Enum.TryParse(Items[SelectedIndex], out T item))
                {
                    item = GetEnumByDescription(Items[SelectedIndex]);
                }

                SelectedItem = (T)Enum.Parse(typeof(T), item.ToString());
            }
        }
        /// <summary>The OnSelectedItemChanged.</summary>
        /// <param name="bindable">The bindable<see cref="BindableObject" />.</param>
        /// <param name="oldvalue">The oldvalue<see cref="object" />.</param>
        /// <param name="newvalue">The newvalue<see cref="object" />.</param>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = bindable as EnumPicker<T>;
            // A value whose description is not in the list sets the index to -1 and clears the
            // selection.
            if (newvalue != null) picker.SelectedIndex = picker.Items.IndexOf(GetEnumDescription(newvalue));
        }
        /// <summary>The GetEnumByDescription.</summary>
        /// <param name="description">The description<see cref="string" />.</param>
        /// <returns>The <see cref="T" />.</returns>
        public T GetEnumByDescription(string description)
        {
            // Descriptions must be unique within the enum. The first match wins, and no match
            // returns default(T).
            var result = Enum.GetValues(typeof(T)).Cast<T>().FirstOrDefault(x => string.Equals(GetEnumDescription(x), description));
            return result;
        }
        /// <summary>The GetEnumDescription.</summary>
        /// <param name="value">The value<see cref="object" />.</param>
        /// <returns>The <see cref="string" />.</returns>
        public static string GetEnumDescription(object value)
        {
            var type = value.GetType();
            var fieldInfo = type.GetField(value.ToString());

            // Undefined values have no matching field and fall back to ToString.
            if (fieldInfo != null)
            {
                var attrs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                if (attrs != null && attrs.Any())
                {
                    return attrs.First().Description;
                }
            }

            return value.ToString();
        }

        #endregion [ Public / Private Methods ]
    }
}
