/*
 * WPF binding converter that decides whether a coach link is clickable.
 */
using LibMETIER.Coachs;
using System;
using System.Globalization;

namespace DataEditor.classes
{
    public class HyperlinkActiveCoachConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Coach coach = null;
                // Any value that is not a Coach is treated as null, so it yields false rather than
                // throwing.
                if (value is Coach)
                {
                    coach = (Coach)value;
                }
                return IsCoachCliquable(coach);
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
        /// True only for a non-null coach with a non-zero IdCoach; it is public static so the same
        /// rule can be applied outside a binding, and an exception in Convert is reported and also
        /// gives false.
        /// </summary>
        public static bool IsCoachCliquable(Coach coach)
        {
            if (coach == null || coach.IdCoach == 0)
            {
                return false;
            }

            return true;
        }
    }
}
