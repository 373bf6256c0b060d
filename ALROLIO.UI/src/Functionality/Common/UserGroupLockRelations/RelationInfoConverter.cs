using System;
using System.Globalization;
using System.Windows.Data;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
    /// <summary>
    /// Makes the RelationInfo that RelationsDisplayControl shows from a
    /// relation cell: the cell value, its row and the column's field name. The row's error for the
    /// cell, when there is one, is shown instead of the value.
    /// </summary>
    public class RelationInfoConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var row = values[1] as RelationDataHolder;
            var fieldName = values[2] as string;
            if (row == null || fieldName == null)
                return null;

            return new RelationInfo
            {
                IsSelected = row.RelationSelectionsContainer[fieldName],
                Data = (object)row.RelationErrorsContainer[fieldName] ?? values[0]
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
