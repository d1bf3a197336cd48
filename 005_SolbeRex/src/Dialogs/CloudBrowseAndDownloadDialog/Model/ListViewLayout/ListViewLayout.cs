/*
 * Provides an attached Width property that marks a GridView column as fixed and records its width,
 * plus helpers to test for that value and read it. A column counts as fixed only when Width was
 * set locally on that column as a double. Values coming from styles or inheritance do not count,
 * because ReadLocalValue sees only local values.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.Model.ListViewLayout
{
    /// <summary>
	/// FixedColumn is a wrapper class to set the properties to an attached variable.
	/// </summary>
	public class FixedColumn : LayoutColumn
    {
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private FixedColumn() : base() { }

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", typeof(double), typeof(FixedColumn));

        public static double GetWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthProperty);
        }

        public static void SetWidth(DependencyObject obj, double width)
        {
            obj.SetValue(WidthProperty, width);
        }

        /// <summary>
        /// Returns false for a null column, where the base helper would throw.
        /// </summary>
        public static bool IsFixedColumn(GridViewColumn column)
        {
            if (column == null)
            {
                return false;
            }

            return HasPropertyValue(column, WidthProperty);
        }

        /// <summary>
        /// Returns null when no local double was set; a null column throws.
        /// </summary>
        public static double? GetFixedWidth(GridViewColumn column)
        {
            return GetColumnWidth(column, WidthProperty);
        }

        /// <summary>
        /// Returns the same column, so the call can be used inline while columns are being built.
        /// </summary>
        public static GridViewColumn ApplyWidth(GridViewColumn gridViewColumn, double width)
        {
            SetWidth(gridViewColumn, width);
            return gridViewColumn;
        }
    }

    public abstract class LayoutColumn
    {
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new System.ArgumentNullException("column");
            }

            // An unset property reads as DependencyProperty.UnsetValue, whose type is not double,
            // so the check returns false.
            object value = column.ReadLocalValue(dp);
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return true;
            }

            return false;
        }

        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new System.ArgumentNullException("column");
            }

            object value = column.ReadLocalValue(dp);
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return (double)value;
            }

            return null;
        }
    }
}
