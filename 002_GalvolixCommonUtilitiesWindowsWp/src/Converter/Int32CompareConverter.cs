/*
 * Turns a bound value into a bool by comparing it, as an int, with the converter parameter, using
 * the operator set in Operator. It works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Galvolix.CommonUtilities.Windows.Wpf.Converter;

public class Int32CompareConverter : IValueConverter
{
    public enum RelationalOperators
    {
        Equality,
        Inequality,
        LessThan,
        GreaterThan,
        LessThanOrEqual,
        GreaterThanOrEqual
    }

    public RelationalOperators Operator { get; set; }

    #region "IValueConverter Member"

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        int valueNumber;
        int parameterNumber;

        // A value or parameter that is null, or whose text is not an integer, yields false instead
        // of an error. For example, the value "abc" gives false for every operator.
        if (int.TryParse(value?.ToString(), out valueNumber) == false)
        {
            return false;
        }

        if (int.TryParse(parameter?.ToString(), out parameterNumber) == false)
        {
            return false;
        }

        // For example, value 5 with parameter "3" gives true under GreaterThan and false under
        // LessThanOrEqual. An enum value outside the listed ones gives false.
        return Operator switch
        {
            RelationalOperators.Equality => valueNumber == parameterNumber,
            RelationalOperators.Inequality => valueNumber != parameterNumber,
            RelationalOperators.LessThan => valueNumber < parameterNumber,
            RelationalOperators.GreaterThan => valueNumber > parameterNumber,
            RelationalOperators.LessThanOrEqual => valueNumber <= parameterNumber,
            RelationalOperators.GreaterThanOrEqual => valueNumber >= parameterNumber,
            _ => false,
        };
    }

    /// <summary>
    /// A binding that writes back through this converter will throw here.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    #endregion
}
