/*
 * WPF one-way binding converter that shows a boxed int zero as an empty string and passes any
 * other value unchanged, including a double 0.0, which is not equal to the int 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DataEditor.classes
{
    public class AffichageNotesConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (0.Equals(value))
                return "";

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
