/*
 * Supplies the item template for the date/time pattern combo box. Each CDtDateSettingsData item
 * gets the "FormatItemTemplate" resource resolved from its container, and any other item, or a
 * container that is not a FrameworkElement, yields null. Failures are logged rather than thrown,
 * so a failed lookup leaves the item with WPF's default template.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Selector
{
	/// <summary>
	/// Class of CDtDateTimePatternComboDataTemplateSelector.
	/// </summary>
	public class CDtDateTimePatternComboDataTemplateSelector : DataTemplateSelector
	{
		#region Constructor
		/// <summary>
		/// Constructor of CDtDateTimePatternComboDataTemplateSelector.
		/// </summary>
		public CDtDateTimePatternComboDataTemplateSelector() : base()
		{
            // Only traces construction; the selector keeps no state.
            try 
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

			}
			finally 
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

        #region Method
        /// <summary>
        /// Override of ToString.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        /// <summary>
        /// Function of SelectTemplate.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			DataTemplate retTemplate = null;

			try 
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
													"Argument1 = {0} : Argument2 = {1}", item, container);

                // FindResource needs a FrameworkElement, so any other kind of container is skipped
                // and null is returned.
                FrameworkElement obj = container as FrameworkElement;

                CDtDateSettingsData mi = item as CDtDateSettingsData;

                if (obj != null && mi != null)
                {
                        // The search starts at the container, so the nearest definition of the key
                        // in the element tree is the one used.
                        retTemplate = obj.FindResource("FormatItemTemplate") as DataTemplate;
                }

                return retTemplate;
			}
			catch (Exception ex)
			{
				// A missing resource key ends up here. The exception is logged and the method
				// falls through to return null.
				CDtDefines.LOGGER.LogErrorException(ex);
            }
			finally 
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retTemplate);
			}

			return retTemplate;
		}
		#endregion
	}
}
