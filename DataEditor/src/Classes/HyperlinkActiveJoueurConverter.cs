/*
 * WPF binding converter for player links; IsJoueurCliquable returns true for any argument, null
 * included.
 */
using LibMETIER.Joueurs;
using System;
using System.Globalization;

namespace DataEditor.classes
{
    public class HyperlinkActiveJoueurConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value casts to a null Joueur and still gives true; a value of another
                // type throws in the cast, is reported through Monitoring, and yields false.
                Joueur joueur = (Joueur)value;

                return IsJoueurCliquable(joueur);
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

        public static bool IsJoueurCliquable(Joueur joueur)
        {
            return true;
        }
    }
}
