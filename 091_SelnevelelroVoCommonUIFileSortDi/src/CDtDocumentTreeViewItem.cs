using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// File sorting file Tree View item class
    /// </summary>
    internal class CDtDocumentTreeViewItem : CDtMultiSelectTreeViewItem
    {
        /// <summary>
        /// String block
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }

        /// <summary>
        /// Component to itself...
        /// 
        /// Component in itself.
        /// </summary>
        /// <returns></returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Child containers use this same type, so nested levels get the same focus behaviour.
            return new CDtDocumentTreeViewItem();
        }

        /// <summary>
        /// Confirm that a itself.
        /// 
        /// Item itself to check.
        /// </summary>
        /// <param name="item">Elements</ param>
        /// <returns></returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items already of this type serve as their own container, with no wrapper.
            return (item is CDtDocumentTreeViewItem);
        }

        /// <summary>
        /// Add element with optional already organized element.
        /// 
        /// Element container being prepared
        /// </summary>
        /// <param name="element">Elements</ param>
        /// <param name="item">Elements</ param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Base preparation runs first so the container is set up before it takes focus.
            base.PrepareContainerForItemOverride(element, item);

            if (item is CDtMultiSelectTreeViewItemData)
            {
                if (((CDtMultiSelectTreeViewItemData)item).Selected)
                {
                    // Focus goes to the container of a data item marked Selected. With several
                    // selected items, the one prepared last keeps keyboard focus.
                    Keyboard.Focus(element as CDtDocumentTreeViewItem);
                }
            }

        }
    }
}
