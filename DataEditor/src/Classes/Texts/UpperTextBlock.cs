/*
 * TextBlock whose Text is coerced to upper case with the current culture's rules, through metadata
 * overridden once in the static constructor for every instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEditor.classes.Texts
{
    public class UpperTextBlock : TextBlock
    {
        static UpperTextBlock()
        {
            TextProperty.OverrideMetadata(typeof(UpperTextBlock), new FrameworkPropertyMetadata(null, CoerceTextProperty));
        }

        private static object CoerceTextProperty(DependencyObject d, object baseValue)
        {
            if (baseValue is string)
                return ((string)baseValue).ToUpper();

            return baseValue;
        }
    }
}
