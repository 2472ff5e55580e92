/*
 * Decides from a browser view model's status whether its fax library is currently shown.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    public static class CDtCommonViewModelUtility
    {
        /// <summary>
        /// True when the fax folder tab is selected, or when the address bar tab is selected and
        /// CDtBrowserCheckUtility recognises the current address as a fax library name; a null view
        /// model or no selected tab gives false.
        /// </summary>
        public static bool CheckFaxLibraryActive(IDtBrowserViewModel i_browserVM)
        {
            if (i_browserVM == null)
            {
                return false;
            }

            if (i_browserVM.Status.SelectedNavigationTab == null)
            {
                return false;
            }

            if (i_browserVM.Status.SelectedNavigationTab.Id == DtTabId.FaxFolderTab
                || (CDtBrowserCheckUtility.IsFaxLibraryName(i_browserVM.Status.CurrentAddress)
                    && i_browserVM.Status.SelectedNavigationTab.Id == DtTabId.AddressBar))
            {
                return true;
            }

            return false;
        }
    }
}
