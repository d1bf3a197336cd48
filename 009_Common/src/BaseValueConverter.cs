using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace SolbeRex.Dialogs
{
    /// <summary>
    /// Base value converter to directly use without defining instance object.
    /// Provides basic overridable functions required to conversion logic.
    /// </summary>
    /// <typeparam name="T">Class inheriting from this base class</typeparam>
    public abstract class BaseValueConverter<T> : MarkupExtension, IValueConverter where T : class, new()
    {
        #region Private Static Properties
        // Bind to Singleton
        private static T _converter = null;
        #endregion

        #region Abstract/Virtual Implementation

        ///<inheritdoc/>
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        ///<inheritdoc/>
        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

        #endregion

        #region Markup Extension Method
        /// <summary>
        /// Provides the value of converter instance.
        /// The converter instance is singleton and will be created if the instance is null
        /// </summary>
        /// <param name="serviceProvider">Service Provider</param>
        /// <returns>Instance of the T type class</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Test if the static property _converter is null and assign new object  
            if (_converter == null)
                _converter = new T();

            // Return the object
            return _converter;
        }
        #endregion
    }
}
