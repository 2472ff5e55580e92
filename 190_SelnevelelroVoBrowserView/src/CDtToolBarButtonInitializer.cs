using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// This class holds all methods to initialize tool button.
    /// </summary>
    public static class CDtToolBarButtonInitializer
    {
        /// <summary>
        /// Initializes ToolBar button with parameters passed, depending on whether
        /// tool bar button is normal, has drop down, split button or is a toggle.
        /// </summary>
        /// <param name="i_buttonControl">Button control to intialize.</param>
        /// <param name="io_toolBarButtonInfo">Information needed for button initialization</param>
        public static void InitializeToolBarButton(IDtToolBarButton i_buttonControl, CDtToolBarButtonInfo io_toolBarButtonInfo)
        {
            // Null arguments go through CDtBrowserUtility.ValidateArgument, and its return value
            // is used from here on.
            if (io_toolBarButtonInfo == null)
            {
                io_toolBarButtonInfo = CDtBrowserUtility.ValidateArgument<CDtToolBarButtonInfo>(io_toolBarButtonInfo, "io_toolBarButtonInfo");
            }

            if (i_buttonControl == null)
            {
                i_buttonControl = CDtBrowserUtility.ValidateArgument<IDtToolBarButton>(i_buttonControl, "i_buttonControl");
            }
            
            // Initialize button tool tip.
            i_buttonControl.ToolBarButtonBase.ToolTip = io_toolBarButtonInfo.ToolTipText;

            // Even if Button is disabled, tool tip will display.
            ToolTipService.SetShowOnDisabled(i_buttonControl.ToolBarButtonBase, true);

            // Initialize button text.
            i_buttonControl.ToolBarContent.Text = io_toolBarButtonInfo.ButtonText;
               
            // Initialize button command with command from menu item.
            i_buttonControl.ToolBarButtonBase.Command = io_toolBarButtonInfo.Command;

            // Change the ImageWidth and ImageHeight to required sizes before loading the images.
            if (io_toolBarButtonInfo.ImageSourceBinding == null)
            {
                // A binding wins over a bitmap. A static bitmap sizes the Image to itself, so a
                // 24x24 bitmap gives 24x24.
                if (io_toolBarButtonInfo.HeaderBitmapImage != null)
                {
                    i_buttonControl.ToolBarImageData.Width = io_toolBarButtonInfo.HeaderBitmapImage.Width;
                    i_buttonControl.ToolBarImageData.Height = io_toolBarButtonInfo.HeaderBitmapImage.Height;
                    i_buttonControl.ToolBarImageData.Source = io_toolBarButtonInfo.HeaderBitmapImage;
                }
                else
                {
                    // With no image, the empty Image keeps the 16x16 slot from XAML, so the text
                    // lines up with buttons that have icons.
                    i_buttonControl.ToolBarImageData.Width = 16;
                    i_buttonControl.ToolBarImageData.Height = 16;
                    i_buttonControl.ToolBarImageData.Source = null;
                }
            }
            else
            {
                // A bound image is always shown at 16x16, whatever size the bound source turns out
                // to have.
                i_buttonControl.ToolBarImageData.Width = 16;
                i_buttonControl.ToolBarImageData.Height = 16;
                i_buttonControl.ToolBarImageData.SetBinding(Image.SourceProperty, io_toolBarButtonInfo.ImageSourceBinding);
            }
        }
    }
}
