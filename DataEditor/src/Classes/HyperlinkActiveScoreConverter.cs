/*
 * WPF binding converter that decides whether a match result link is clickable.
 */
using LibMETIER.Matchs;
using System;
using System.Globalization;

namespace DataEditor.classes
{
    public class HyperlinkActiveScoreConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                ResultatMatch resultat = null;
                // A value that is not a ResultatMatch, including null, is treated as null and
                // yields false.
                if (value is ResultatMatch)
                {
                    resultat = (ResultatMatch)value;
                }
                return IsResultatCliquable(resultat);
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
        /// Clickable only when both scores are non-zero, so a 78 to 0 result gives false just as an
        /// unplayed 0 to 0 does; any exception in Convert is reported and returns false.
        /// </summary>
        public static bool IsResultatCliquable(ResultatMatch resultat)
        {
            if (resultat == null || resultat.ScoreHome == 0 || resultat.ScoreAway == 0)
            {
                return false;
            }

            return true;
        }
    }
}
