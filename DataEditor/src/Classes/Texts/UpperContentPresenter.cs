/*
 * ContentPresenter whose Content is coerced so that string content is upper-cased with the current
 * culture's rules, while any other content passes unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DataEditor.classes.Texts
{
    /// <summary>
    /// ContentPresenter who create always an uppercase content.
    /// </summary>
    public class UpperContentPresenter : ContentPresenter
    {
        static UpperContentPresenter()
        {
            // Overriding the metadata in the static constructor applies the coercion to every
            // instance of this type; the default value stays null.
            ContentProperty.OverrideMetadata(typeof(UpperContentPresenter), new FrameworkPropertyMetadata(null, CoerceContentProperty));
        }

        private static object CoerceContentProperty(DependencyObject d, object baseValue)
        {
            if (baseValue is string)
                return ((string)baseValue).ToUpper();

            return baseValue;
        }
    }
}
