/*
 * Sums the decimal digits of a bound value's string form, either across the whole string or across
 * a slice chosen by a "start,length" converter parameter, so a digit string can be shown as one
 * number; converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace AutoLoL.Converters
{
    public class MasteryBuildToIntConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or empty input yields 0 rather than an error.
            if (value == null) return 0;
            String str = value.ToString();
            if (String.IsNullOrEmpty(str)) return 0;

            // Without a usable parameter the whole string is summed, e.g. "310" gives 3+1+0 = 4.
            int start = 0;
            int length = str.Length;

            if (parameter != null)
            {
                String[] parameters = parameter.ToString().Split(new char[] { ',' });
                // Only a parameter with exactly two comma-separated parts replaces the defaults;
                // any other count silently keeps the full range.
                if (parameters.Length == 2)
                {
                    start = int.Parse(parameters[0]);
                    length = int.Parse(parameters[1]);
                }
            }

            int total = 0;
            // With parameter "1,2" on "310" the loop visits indexes 1 and 2, giving 1+0 = 1.
            for (int i = start; i < (start + length); i++)
            {
                total += (int)Char.GetNumericValue(str[i]);
            }

            return total;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
