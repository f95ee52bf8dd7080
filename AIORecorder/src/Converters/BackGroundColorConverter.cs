/*
 * Turns a bool into a background colour: true becomes a pink highlight and anything else becomes
 * Transparent. The reverse maps any colour other than Transparent back to true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace AIORecorder.Converters
{
    public class BackGroundColorConverter : IValueConverter
    {

        #region [ Public / Private Methods ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-bool input, including null, falls through to Transparent.
            if (value is bool)
            {
                return (bool)value ? Color.FromHex("#F8BBD0") : Color.Transparent;
            }
            else
            {
                return Color.Transparent;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color)
            {
                return ((Color)value != Color.Transparent);
            }
            else
            {
                return false;
            }
        }

        #endregion [ Public / Private Methods ]
    }
}
