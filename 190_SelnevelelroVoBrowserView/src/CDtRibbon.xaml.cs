using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Markup;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtRibbon.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRibbon : Ribbon
    {
        /// <summary>
        /// .ctor
        /// </summary>
        public CDtRibbon()
        {
            // The end log is written even if InitializeComponent throws. The exception still
            // reaches the caller.
            try
            {
                // Output the function start log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // Initialize ribbon.xaml
                this.InitializeComponent();
            }
            finally
            {
                // Output the function end log.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Switch a popup state of the shortcut key.
        /// </summary>
        /// <param name="i_isOpen">Popup state.</param>
        public void SwitchOutputPopup(bool i_isOpen)
        {
            // This opens or closes the shortcut-key popups on both the selected tab and the quick
            // access toolbar.
            this.switchRibbonOutputButtonPopup(i_isOpen);
            this.switchQatOutputButtonPopup(i_isOpen);
        }

        /// <summary>
        /// Switch a ribbon's popup state of the shortcut key.
        /// </summary>
        /// <param name="isOpen">isOpen</param>
        private void switchRibbonOutputButtonPopup(bool isOpen)
        {
            // It finds out the button for the output in the items of the selection tab.
            foreach (RibbonTab tab in this.ItemsSource as Collection<RibbonTab>)
            {
                // ItemsSource must be a Collection<RibbonTab>. Any other source makes the cast
                // null, and foreach then throws. Only the selected tab's output buttons are
                // switched.
                if (tab.IsSelected)
                {
                    Collection<RibbonGroup> groups = tab.ItemsSource as Collection<RibbonGroup>;

                    // If the selected tab's groups are not a Collection<RibbonGroup>, no button is
                    // switched.
                    if (groups == null)
                    {
                        break;
                    }

                    foreach (RibbonGroup group in groups)
                    {
                        ItemCollection items = group.Items;
                        for (int i = 0; i < items.Count; i++)
                        {
                            // The match is on the exact type, so subclasses of
                            // CDtRibbonDynamicSplitButton are not switched.
                            if (items.GetItemAt(i).GetType() == typeof(CDtRibbonDynamicSplitButton))
                            {
                                CDtRibbonDynamicSplitButton button = items.GetItemAt(i) as CDtRibbonDynamicSplitButton;
                                if (button != null)
                                {
                                    button.IsShortcutKeyPopupOpen = isOpen;
                                }
                            }
                        }
                    }
                    // Only one tab is selected, so the search ends after it.
                    break;
                }
            }
        }

        /// <summary>
        /// Switch a Qat's popup state of the shortcut key.
        /// </summary>
        /// <param name="isOpen">isOpen</param>
        private void switchQatOutputButtonPopup(bool isOpen)
        {
            if (this.QuickAccessToolBar == null)
            {
                return;
            }

            ItemCollection items = this.QuickAccessToolBar.Items;
            for (int i = 0; i < items.Count; i++)
            {
                // The match is on the exact type, as on the tabs.
                if (items.GetItemAt(i).GetType() == typeof(CDtRibbonDynamicSplitButton))
                {
                    CDtRibbonDynamicSplitButton button = items.GetItemAt(i) as CDtRibbonDynamicSplitButton;
                    if (button != null)
                    {
                        bool isVisible = false;

                        foreach (RibbonTab tab in this.ItemsSource as Collection<RibbonTab>)
                        {
                            if (tab.IsVisible)
                            {
                                isVisible = true;
                                break;
                            }
                        }

                        // If the state which collapsed the ribbon, then can't open a popup of QAT.
                        if (!(this.IsMinimized
                         && !this.ShowQuickAccessToolBarOnTop && isVisible))
                        {
                           button.IsShortcutKeyPopupOpen = isOpen;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ribbon's SizeChanged event handler.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void ribbonSizeChangedEventHandler(object sender, RoutedEventArgs e)
        {
            // SizeChanged also fires during the first layout, before Loaded. The QAT popups are
            // only closed after the ribbon has loaded.
            if (this.IsLoaded)
            {
                // If ribbon's size changed, then close the popup of the QAT.
                this.switchQatOutputButtonPopup(false);
            }
        }

        /// <summary>
        /// Ribbon's PreviewMouseLeftButtonDown event handler.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void ribbonPreviewMouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            // Focus movement of edit sure field.
            CDtMainWindow mainWindow = Window.GetWindow(this) as CDtMainWindow;
            if (mainWindow != null)
            {
                // This is a preview (tunnelling) event, so it runs before the click reaches a
                // ribbon control. It asks the property pane to move focus for checking first.
                mainWindow.PropertyPane.MoveFocusForCheck(e.RoutedEvent);
            }
        }

        /// <summary>
        /// Ribbon's ActivatingKeyTip event handler.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void activatingKeyTipEventHandler(object sender, ActivatingKeyTipEventArgs e)
        {
            // Focus movement of edit sure field.
            CDtMainWindow mainWindow = Window.GetWindow(this) as CDtMainWindow;
            // This runs as key tips are activated, before keyboard access to the ribbon.
            // ExecuteRename is called on the main window first.
            if (mainWindow != null)
            {
                // Execute rename.
                CDtViewUtility.ExecuteRename(mainWindow);
            }         
        }
    } 
}
