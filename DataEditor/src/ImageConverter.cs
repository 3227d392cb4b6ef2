/*
 * WPF binding converter that turns a string URI into a BitmapImage, and gives an empty BitmapImage
 * whenever that fails; converting back throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace DataEditor
{
    public sealed class ImageConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return new BitmapImage(new Uri((string)value));
            }
            catch
            {
                // Null, non-string and malformed values all end up here, so the binding does not
                // break.
                return new BitmapImage();
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion

    }

}
