/*
 * Turns an OperationMode value into a bool for one-way bindings, where the converter parameter
 * names the mode that should count as true.
 */
using System;
using System.Windows.Data;
using System.Windows;
using ALROLIO.Dal.Entities;
using System.Globalization;

namespace ALROLIO.UI.Functionality.Locks
{
    public class OperationModeToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                throw new ArgumentNullException("OpeartionModeToBoolConverter. value is null");

            // The unboxing cast throws if the bound value is not an OperationMode.
            OperationMode mode = (OperationMode)value;

            // A missing parameter or "objectmode" tests for Object mode, and "hotelmode" tests for
            // Hotel mode, with case ignored.
            if (parameter == null || parameter.ToString().ToLower() == "objectmode")
                return mode == OperationMode.Object;

            if (parameter.ToString().ToLower() == "hotelmode")
                return mode == OperationMode.Hotel;

            // Any other parameter text throws rather than returning false.
            throw new NotImplementedException("OpeartionModeToBoolConverter. unknown parameter = " + parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so bindings must be one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
