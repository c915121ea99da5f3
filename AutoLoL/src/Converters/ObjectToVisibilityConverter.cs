using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

namespace AutoLoL.Converters
{
/* Converts a value to a visibility. Null, false, a non-positive int or an empty
   string give Collapsed; any other value gives Visible. Paramater is a boolean value
   that indicates if we wish the visibility values to be reversed */
    public class ObjectToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool reverseValues = false;

            // A bool parameter is used directly. Any other value is parsed from its text, and text
            // that does not parse leaves reversal off.
            if (parameter != null)
            {
                if (parameter is bool)
                {
                    reverseValues = (bool)parameter;
                }
                else
                {
                    // try to convert
                    bool.TryParse(parameter.ToString(), out reverseValues);
                }
            }

            // set default
            Visibility originalVisibilty = Visibility.Collapsed;

            if (value != null)
            {
                // Any value that is not null, bool, int or string counts as visible.
                bool? visible = true;

                if (value is bool)
                {
                    visible = (bool)value;
                }
                else if (value is int)
                {
                    // Only int is tested here, so other number types such as long or double are
                    // always visible, even when zero.
                    visible = ((int)value) > 0;
                }
                else if (value is string)
                {
                    visible = ((string)value).Length > 0;
                }

                if (visible.HasValue && visible.Value)
                {
                    originalVisibilty = Visibility.Visible;
                }
            }

            // Reversal swaps the two results, so null with a true parameter gives Visible.
            if (reverseValues == false)
            {
                return originalVisibilty;
            }

            // invert
            return (originalVisibilty == Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;

        }

        /// <summary>
        /// Only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
