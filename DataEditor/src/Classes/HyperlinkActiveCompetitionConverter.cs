/*
 * WPF binding converter that decides whether a competition link is clickable.
 */
using LibMETIER.Competitions;
using System;
using System.Globalization;

namespace DataEditor.classes
{
    public class HyperlinkActiveCompetitionConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Competition competition = null;
                // A value that is not a Competition, including null, is handled as null and so
                // yields false.
                if (value is Competition)
                {
                    competition = (Competition)value;
                }
                return IsCompetitionCliquable(competition);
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
        /// True only for a non-null competition whose Id is non-zero; being public static, it lets
        /// other code apply the same rule, and any exception in Convert is reported through
        /// Monitoring and returns false.
        /// </summary>
        public static bool IsCompetitionCliquable(Competition competition)
        {
            if (competition == null || competition.Id == 0)
            {
                return false;
            }

            return true;
        }
    }
}
