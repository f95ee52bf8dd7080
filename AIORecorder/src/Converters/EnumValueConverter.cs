/*
 * Ignores the bound value and returns the member of the target enum whose number is the converter
 * parameter, or -1 when the target is not an enum. It converts one way only.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace AIORecorder.Converters
{
    public class EnumValueConverter : IValueConverter
    {

        #region [ Public / Private Methods ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.ToObject needs an integral or enum parameter; a plain string parameter throws
            // ArgumentException.
            if (targetType != null && targetType.IsEnum) return Enum.ToObject(targetType, parameter);
            else return -1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion [ Public / Private Methods ]

    }
}
