/*
 * Three WPF template selectors choose how a print-setting combo box item is drawn. Each one casts
 * the bound item to CDtPrintSettingsBasicItemData and switches on its ID. A few listed IDs get the
 * resource keyed "PrintSettingComboItemWidthHelp", and every other ID gets
 * "PrintSettingComboItem". The selectors share no state. WPF calls SelectTemplate for each item
 * container it generates, and FindResource resolves the key starting at that container, so both
 * keys must be reachable from the container's element tree or from the application resources. When
 * the item is not that data type, or the container is not a FrameworkElement, null is returned.
 */
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.Selector
{
    /// <summary>
    /// CDtBookTypeComboboxDataTemplateSelector class [CDtPrintSettingsValueSelector.cs]
    /// </summary>
    public class CDtBookTypeComboboxDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>DataTemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Stays null unless both casts below succeed; the as-casts give null instead of
            // throwing when the item or container has another type.
            DataTemplate returnTemplate = null;
            CDtPrintSettingsBasicItemData printSettingsValue = item as CDtPrintSettingsBasicItemData;
            FrameworkElement element = container as FrameworkElement;

            // Both checks are needed: FindResource is a FrameworkElement method, and ID can only
            // be read from the typed item.
            if (element != null && printSettingsValue != null)
            {               
                // ID is compared with enum members cast to int, so the item's ID must hold the
                // underlying integer of a DtBookTypeConst value for a specific case to match.
                switch (printSettingsValue.ID)
                {
                    case (int)CDtPrintSettingsBasicItemData.DtBookTypeConst.BUSINESS_CARDS:  //Business Cards
                        // FindResource throws ResourceReferenceKeyNotFoundException when the key
                        // cannot be found; the as-cast turns a resource of another type into a
                        // null result.
                        returnTemplate = element.FindResource("PrintSettingComboItemWidthHelp") as DataTemplate;
                        break;

                    // Post cards share the business-card template; the two cases differ only in
                    // the enum value they match.
                    case (int)CDtPrintSettingsBasicItemData.DtBookTypeConst.POSTCARDS:  //Post Cards
                        returnTemplate = element.FindResource("PrintSettingComboItemWidthHelp") as DataTemplate;
                        break;

                    // Every other book type ID, including integers outside the enum, gets the
                    // plain item template.
                    default:
                        returnTemplate = element.FindResource("PrintSettingComboItem") as DataTemplate;
                        break;
                }                 
            }
            // May be null when the guard failed or when the resource found was not a DataTemplate.
            return returnTemplate;
        }
    }


    /// <summary>
    /// CDtColorModeComboboxDataTemplateSelector class [CDtPrintSettingsValueSelector.cs]
    /// </summary>
    public class CDtColorModeComboboxDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>DataTemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate returnTemplate = null;
            CDtPrintSettingsBasicItemData printSettingsValue = item as CDtPrintSettingsBasicItemData;
            FrameworkElement element = container as FrameworkElement;

            if (element != null && printSettingsValue != null)
            {
                switch (printSettingsValue.ID)
                {
                    // Only the Monochrome colour mode gets the help template; the ID is matched
                    // against the integer value of DtColorMode.Monochrome, which comes from a
                    // different namespace than the book-type enum.
                    case (int)Selnevel.elroVo.Binder.Common.DtColorMode.Monochrome:  //Mono
                        returnTemplate = element.FindResource("PrintSettingComboItemWidthHelp") as DataTemplate;                        
                        break;
                    default:
                        returnTemplate = element.FindResource("PrintSettingComboItem") as DataTemplate;
                        break;
                }
            }
            return returnTemplate;
        }
    }

    /// <summary>
    /// CDtPaperSizeComboboxDataTemplateSelector class [CDtPrintSettingsValueSelector.cs]
    /// </summary>
    public class CDtPaperSizeComboboxDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>DataTemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate returnTemplate = null;
            CDtPrintSettingsBasicItemData printSettingsValue = item as CDtPrintSettingsBasicItemData;
            FrameworkElement element = container as FrameworkElement;

            if (element != null && printSettingsValue != null)
            {
                switch (printSettingsValue.ID)
                {
                    // The paper size None entry is the only one given the help template; every
                    // other paper size, even an unknown ID, uses the plain template.
                    case (int)Selnevel.elroVo.Common.Data.DtPaperSize.None:
                        returnTemplate = element.FindResource("PrintSettingComboItemWidthHelp") as DataTemplate;
                        break;
                    default:
                        returnTemplate = element.FindResource("PrintSettingComboItem") as DataTemplate;
                        break;
                }
            }
            return returnTemplate;
        }
    }
}
