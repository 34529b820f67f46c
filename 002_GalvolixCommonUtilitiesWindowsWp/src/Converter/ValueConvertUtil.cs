/*
 * Reads a converter parameter as a string or number. The string helper rejects null with
 * ArgumentNullException. The numeric helpers parse that text with the current culture and throw on
 * text that is not a number or is out of range.
 */
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.Converter;

internal static class ValueConvertUtil
{
    public static string ParameterToString(object? parameter)
    {
        ArgumentNullException.ThrowIfNull(parameter);
        return parameter.ToString() ?? string.Empty;
    }

    public static short ParameterToShort(object? parameter)
    {
        return short.Parse(ParameterToString(parameter));
    }

    public static int ParameterToInt(object? parameter)
    {
        return int.Parse(ParameterToString(parameter));
    }

    public static long ParameterToLong(object? parameter)
    {
        return long.Parse(ParameterToString(parameter));
    }

    public static double ParameterToDouble(object? parameter)
    {
        return double.Parse(ParameterToString(parameter));
    }
}
