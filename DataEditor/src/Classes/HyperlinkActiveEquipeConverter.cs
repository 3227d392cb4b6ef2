/*
 * WPF binding converter that decides whether a team link is clickable, true only for a non-null
 * Equipe with a non-zero IdEquipe.
 */
using LibMETIER.Equipes;
using System;
using System.Globalization;

namespace DataEditor.classes
{
    public class HyperlinkActiveEquipeConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                // The direct cast turns null into a null Equipe, which gives false, but any other
                // type throws here; the exception is reported and Convert then returns true,
                // unlike the other link converters.
                Equipe equipe = (Equipe)value;

                return IsEquipeCliquable(equipe);
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public static bool IsEquipeCliquable(Equipe equipe)
        {
            if(equipe == null || equipe.IdEquipe == 0)
            {
                return false;
            }

            return true;
        }
    }
}
