/*
 * Picks the item container style for the stamp menu: stamp view models get StampMenuItemStyle, and
 * every other item gets ExtraMenuItemStyle. Both styles are plain settable properties, and the
 * selector only hands back whichever one applies. It keeps no other state.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Selector
{
    public class CDtStampItemContainerStyleSelector : StyleSelector
    {
        #region Property

        /// <summary>
        /// Property of StampMenuItemStyle.
        /// </summary>
        public Style StampMenuItemStyle
        {
            // Null unless assigned. A null style returned to WPF leaves the container with its
            // default style.
            get;
            set;
        }

        /// <summary>
        /// Property of ExtraMenuItemStyle.
        /// </summary>
        public Style ExtraMenuItemStyle
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Constructor of CDtStampItemContainerStyleSelector.
        /// </summary>
        public CDtStampItemContainerStyleSelector() 
            : base()
        {
            try {
                CDtDefines.LOGGER.LogFunctionStart((this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd((this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name), null, null);
            }
        }

        #region Method

        /// <summary>
        /// Function of SelectStyle.
        /// </summary>
        /// <param name="item">Type:object - arguments of item.</param>
        /// <param name="container">Type:DependencyObject - arguments of container.</param>
        /// <returns>Tpye:Style - return value.</returns>
        public override Style SelectStyle( object item, DependencyObject container )
        {
            // Containers that are not FrameworkElements get null, so no custom style is applied to
            // them.
            if (container is FrameworkElement) {
                if (item is CDtStampDataViewModel) {
                    return StampMenuItemStyle;
                }
                else {
                    // This branch also catches a null item, since null is not a
                    // CDtStampDataViewModel.
                    return ExtraMenuItemStyle;
                }
            }
            return null;
        }

        #endregion
    }
}
