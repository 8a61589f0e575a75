/*
 * WPF binding converter that maps any null value to Visibility.Collapsed and every other value to
 * Visible, for one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CyviNia.GamerGift.Wpf.Updater.Converters
{
    /// <summary>
    /// 值为 null 时折叠，否则显示
    /// </summary>
    public class IsNullToVisibilityConverter : IValueConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null collapses; an empty string, zero or false still counts as a value and
            // stays visible, and the parameter and culture are ignored.
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws because a Visibility cannot be turned back into the source value, so a TwoWay
            // binding would fail here.
            throw new NotSupportedException();
        }
    }
}
