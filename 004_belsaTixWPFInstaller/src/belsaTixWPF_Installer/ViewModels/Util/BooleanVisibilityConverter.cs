/*
 * Converts a bool into a Visibility for WPF bindings, inverted when Negate is set. It can be
 * written directly in XAML as a markup extension. Non-bool input, or a target type other than
 * Visibility, gives Hidden rather than Collapsed.
 */
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows;
using System;

namespace belsaTixWPF_Installer.ViewModels.Util
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanVisibilityConverter : MarkupExtension, IValueConverter
    {
        public bool Negate { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(Visibility) && targetType != typeof(Visibility?))
                return Visibility.Hidden;

            if (value is not bool v)
                return Visibility.Hidden;

            if (Negate)
            {
                if (v)
                    return Visibility.Hidden;

                return Visibility.Visible;
            }

            if (v)
                return Visibility.Visible;

            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reverse direction: Visible maps to true (false with Negate). Both Hidden and
            // Collapsed count as not visible. A wrong target type or a non-Visibility value
            // returns false.
            return (targetType != typeof(bool) && targetType != typeof(bool?)) || value is not Visibility v ? (object)false : Negate ? (object)(v != Visibility.Visible) : v == Visibility.Visible;
        }

        /// <summary>
        /// Returns the same instance, so the converter, with its Negate setting, is created where
        /// it is declared in XAML.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
