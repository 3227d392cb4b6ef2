/*
 * WPF binding converter that decides whether a city link is clickable.
 */
using LibMETIER.Geographie;
using System;
using System.Globalization;

namespace DataEditor.classes
{
    public class HyperlinkActiveVilleConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Ville ville = null;
                // A value that is not a Ville, including null, is handled as null and yields
                // false.
                if (value is Ville)
                {
                    ville = (Ville)value;
                }
                return IsVilleCliquable(ville);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True only for a non-null city with a non-zero Id; public static so other code can reuse
        /// the rule, and any exception in Convert is reported through Monitoring and returns false.
        /// </summary>
        public static bool IsVilleCliquable(Ville ville)
        {
            if (ville == null || ville.Id == 0)
            {
                return false;
            }

            return true;
        }
    }
}
