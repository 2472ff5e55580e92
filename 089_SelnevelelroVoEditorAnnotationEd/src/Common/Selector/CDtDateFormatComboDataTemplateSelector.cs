/*
 * Supplies the item template for the date-format combo box. A CDtItemData item gets the
 * "FormatItemTemplate" resource, found from the item's container; any other item gets null, so WPF
 * uses its default template. Lookup errors are logged, not thrown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Selector
{
	public class CDtDateFormatComboDataTemplateSelector : DataTemplateSelector
	{
		#region Constructor

		public CDtDateFormatComboDataTemplateSelector() : base()
		{
            try 
			{
				// The constructor only traces its start and end.
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			finally 
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

        #region Method

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			DataTemplate retTemplate = null;

			try 
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
													"Argument1 = {0} : Argument2 = {1}", item, container);

                FrameworkElement obj = container as FrameworkElement;

                CDtItemData mi = item as CDtItemData;

                if (obj != null && mi != null)
                {
                        // FindResource searches up the element tree and then the application
                        // resources, starting at the container. It throws if the key is missing;
                        // the catch logs that and the method returns null.
                        retTemplate = obj.FindResource("FormatItemTemplate") as DataTemplate;
                }

                return retTemplate;
			}
			catch (Exception ex)
			{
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
