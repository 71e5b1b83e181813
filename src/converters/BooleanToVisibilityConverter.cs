/*
 * Converts a bool binding value into Visible or Collapsed and back, for showing or hiding controls
 * from a bool.
 */
using System.Windows;
using System.Windows.Data;
namespace MTG_Toolbox_2._0.converters {
    public class BooleanToVisibilityConverter : IValueConverter {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A null value counts as false, so the control is collapsed.
            if (value == null) {
                return Visibility.Collapsed;
            }

            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Only Visible maps back to true. Collapsed gives false.
            Visibility visibility = (Visibility)value;
            return visibility == Visibility.Visible;
        }
    }
}
