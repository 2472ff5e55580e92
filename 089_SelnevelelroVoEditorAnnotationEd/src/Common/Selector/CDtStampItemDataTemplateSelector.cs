/*
 * Picks the data template for each stamp in the stamp list based on its stamp type. Text stamps,
 * as judged by CDtStampDataUtility.IsTextStamp, get TextStampItemDataTemplate, and image stamps
 * get ImageStampItemDataTemplate. Both templates are settable properties, and entry, exit and
 * errors are logged through CDtDefines.LOGGER. Any other item, container or stamp type yields
 * null, leaving WPF to pick its default template.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Selector
{
    public class CDtStampItemDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Property of TextStampItemDataTemplate.
        /// </summary>
        public DataTemplate TextStampItemDataTemplate
        {
            // Null unless assigned; if it is never set, text stamps get no custom template.
            get;
            set;
        }

        /// <summary>
        /// Property of ImageStampItemDataTemplate.
        /// </summary>
        public DataTemplate ImageStampItemDataTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor of CDtStampItemDataTemplateSelector.
        /// </summary>
        public CDtStampItemDataTemplateSelector() 
        : base() 
        {
            // Construction only writes trace entries.
            try {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Override of ToString.
        /// </summary>
        /// <returns>Type:string - return value.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #region Method

        /// <summary>
        /// Function of SelectTemplate.
        /// </summary>
        /// <param name="item">Type:object - Arguments of item.</param>
        /// <param name="container">Type:DependencyObject - Arguments of container.</param>
        /// <returns>Type:DataTemplate - Return value.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate retTemplate = null;

            try 
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                       "Argument1 = {0} : Argument2 = {1}", item, container);

                FrameworkElement obj = container as FrameworkElement;
                CDtStampDataViewModel mi = item as CDtStampDataViewModel;

                // The item must be a stamp view model and the container must be a
                // FrameworkElement, even though the container is not used after this check.
                if (obj != null && mi != null)
                {
                    // The text-stamp test runs first, and only types it rejects reach the
                    // ImageStamp comparison. A type that matches neither test leaves retTemplate
                    // null.
                    if (CDtStampDataUtility.IsTextStamp(mi.StampData.StampType))
                    {
                        retTemplate = TextStampItemDataTemplate;
                    }
                    else
                    {
                        if (mi.StampData.StampType == StampTypes.ImageStamp)
                        {
                            retTemplate = ImageStampItemDataTemplate;
                        }
                    }
                }

                return retTemplate;
            }
            catch (Exception ex)
            {
                // An exception thrown while reading StampData or StampType is logged, and the
                // method then returns null.
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                // Logs the returned template on both the normal path and the exception path.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retTemplate);
            }

            return retTemplate;
        }

        #endregion
    }
}
