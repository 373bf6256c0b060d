/*
 * Shows the confirmation element only when the first bound value is non-null and the second is
 * true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ALROLIO.UI.Functionality.Common.ChangePasswordDialog
{
	public class PasswordConfirmVisibilityConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Hidden rather than Collapsed, so the element keeps its layout space.
			return ( values[0] != null ) && (bool) values[1] ? Visibility.Visible : Visibility.Hidden;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
