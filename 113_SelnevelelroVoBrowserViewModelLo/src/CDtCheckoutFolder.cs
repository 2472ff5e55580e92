/*
 * Represents the checkout folder as a fixed navigation entry with no stored data of its own. Its
 * name comes from a localized resource and also serves as its address. Every icon state shows the
 * checkout folder icon, no expand icon is shown, and it never matches another item. Instances come
 * only from CreateInstance, which clears the thumbnail images before returning the object.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel;
    using Selnevel.elroVo.Common.Data;

    public class CDtCheckoutFolder : CDtAbstractViewItemInfo
    {
        #region [Override]

        /// <summary>
        /// Get navigation pane expand icon
        /// </summary>
        public override ImageSource NavigationExpandedIconImageSource
        {
            get
            {
                // Expanded and collapsed states both reuse the disconnect icon, so the node looks
                // the same in every state.
                return NavigationDisconnectIconImageSource;
            }
        }

        /// <summary>
        /// Get Navigation Pane collapse icon
        /// </summary>
        public override ImageSource NavigationCollapsedIconImageSource
        {
            get
            {
                return NavigationDisconnectIconImageSource;
            }
        }

        public override ImageSource NavigationDisconnectIconImageSource
        {
            get
            {
                // Access and IO failures while loading the icon are logged and give no icon; other
                // exceptions propagate.
                try
                {
                    return CDtIconManager.Instance.GetCheckoutFolderIcon();
                }
                catch (System.UnauthorizedAccessException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
                catch (System.IO.IOException exception)
                {
                    Logger.LogErrorException(exception);
                    return null;
                }
            }
        }

        /// <summary>
        /// Checkout folder name
        /// </summary>
        public override string FileLeafName
        {
            get
            {
                return CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0003", string.Empty);
            }

            // Assignments are ignored, so the name cannot be changed from outside.
            set
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Address
        /// </summary>
        public override string Address
        {
            get
            {
                // The address follows the localized name, so it changes with the display language
                // text.
                return this.FileLeafName;
            }
        }

        public override bool IsVisibleExpandIconDependentItem
        {
            get
            {
                return false;
            }
        }

        public override bool IsVisibleExpandIcon
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Get ViewItemInfo type
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.CheckoutFolder;
            }
        }
        #endregion

        #region [Constructor]

        private CDtCheckoutFolder()
        {
        }

        public static CDtCheckoutFolder CreateInstance()
        {
            // The private constructor makes this the only way to create an instance. UpdateData
            // ignores its argument, clears all six thumbnail images, then raises one change
            // notification.
            var checkoutFolder = new CDtCheckoutFolder();
            checkoutFolder.UpdateData(checkoutFolder);

            return checkoutFolder;
        }

        #endregion

        #region [Override Method]

        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            // Always false, even when compared with itself.
            return false;
        }

        public override void UpdateData(IDtViewItemInfo i_data)
        {
            this.LargeThumbnailImageSource = null;
            this.MiddleThumbnailImageSource = null;
            this.SmallThumbnailImageSource = null;
            this.LargeThumbnailIconImageSource = null;
            this.MiddleThumbnailIconImageSource = null;
            this.SmallThumbnailIconImageSource = null;
            onNotifyPropertyChanged(null);
        }

        #endregion
    }
}
