/*
 * Turns an int count into a bool that is true only above one; ConvertBack throws, so it only works
 * one way.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace BrivaRo.Avalonia.Converters;

public class GreaterThanOneConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Non-int values, including null, give false; for example, 2 gives true, while 1 or 0
        // gives false.
        if (value is int count)
        {
            return count > 1;
        }

        return false;
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
