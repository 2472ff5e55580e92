/*
 * Converts in both directions between the ribbon tab info bound as the current tab and the index
 * of that tab in the ribbon's tab list. The binding supplies two values: slot 0 is the tab info
 * and slot 1 is the ribbon view model. Convert caches that view model in a field, and ConvertBack
 * depends on it, returning null until Convert has seen one. Convert matches tabs by RibbonTabID
 * through each tab's DataContext. ConvertBack resolves an index back to tab info by searching the
 * framework's tab list first, then the current editing mode, then the other modes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;

using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Converter
{
//#######################################
// CDtRibbonSelectionChangeConverter Class
//#######################################

/// <summary>
/// CDtRibbonSelectionChangeConverter Class
/// </summary>
	public class CDtRibbonSelectionChangeConverter : IMultiValueConverter
	{
        /// <summary>Ribbon ViewModel</summary>
        private CDtRibbonViewModel m_ribbonViewModel;

        /// <summary>
        ///     Convert
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>Convert</returns>
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            // The finally block logs retValue, so each early exit below logs 0 as its result.
            CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", values, targetType, parameter, culture );

            int retValue = 0;
            try
            {
                // A null array maps to index 0, the first tab.
                if ( values == null )
                {
                    return 0;
                }

                // The CDtRibbonViewModel is reacquired here. The value of an object bound by OneWayToSource is sometimes only available in Convert.
                if ( values[ 1 ] != null )
                {
                    // The view model is cached before the validity check below, so ConvertBack can
                    // use it even when slot 0 holds no usable tab info.
                    if ( values[ 1 ] is CDtRibbonViewModel )
                    {
                        m_ribbonViewModel = values[ 1 ] as CDtRibbonViewModel;
                    }
                }
                // Indexing slot 1 requires at least two bound values. If either slot is missing or
                // has the wrong type, the result falls back to 0.
                if ( ( values[ 0 ] == null ) || ( values[ 1 ] == null ) || ( !( values[ 0 ] is CDtRibbonTabInfo ) ) || ( !( values[ 1 ] is CDtRibbonViewModel ) ) )
                {
                    return 0;
                }

                CDtRibbonTabInfo currentTabInfo = values[ 0 ] as CDtRibbonTabInfo;

                // Linear scan over the tabs. Tabs whose DataContext is not an
                // IDtRibbonTabViewModel are skipped and never match.
                for ( retValue = 0; retValue < m_ribbonViewModel.RibbonTabList.Count; retValue++ )
                {
                    RibbonTab tab = m_ribbonViewModel.RibbonTabList[ retValue ];
                    IDtRibbonTabViewModel checker = tab.DataContext as IDtRibbonTabViewModel;
                    if ( ( checker != null ) && ( checker.RibbonTabID.Equals( currentTabInfo.RibbonTabID ) ) )
                    {
                        break;
                    }
                }
                // With no match, the loop exits with retValue equal to Count, for example 3 for
                // three tabs, and this resets it to 0.
                if ( retValue >= m_ribbonViewModel.RibbonTabList.Count )
                {
                    retValue = 0;
                }

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", retValue );
            }
        }

        /// <summary>
        ///     ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetType[]</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>ConvertBack</returns>
        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", value, targetTypes, parameter, culture );
            try
            {
                // Returns null until Convert has cached a view model.
                if ( ( value == null ) || ( targetTypes == null ) || ( m_ribbonViewModel == null ) )
                {
                    return null;
                }
                // The value must be a boxed int. An index of -1, such as when nothing is selected,
                // gives null.
                int index = ( int )value;
                if ( index < 0 )
                {
                    return null;
                }

                // The array is sized to the target types, and slot 1 is written, so at least two
                // targets are expected. Slot 1 always hands back the cached view model.
                object[] retValue = new object[ targetTypes.Length ];
                retValue[ 1 ] = m_ribbonViewModel;

                RibbonTab selectedRibbonTab = m_ribbonViewModel.RibbonTabList[ index ];
                IDtRibbonTabViewModel ribbonTabVM = selectedRibbonTab.DataContext as IDtRibbonTabViewModel;
                // A tab info can be looked up only when the tab's DataContext carries a tab ID and
                // an editing mode is current.
                if ( ( ribbonTabVM != null ) && ( m_ribbonViewModel.CommonStatusViewModel.ModeManager.CurrentEditingMode != null ) )
                {
                    retValue[ 0 ] = m_ribbonViewModel.FrameworkRibbonTabInfoList
                                                     .Where( ( CDtRibbonTabInfo eachRibbonTabInfo ) => eachRibbonTabInfo.RibbonTabID.Equals( ribbonTabVM.RibbonTabID ) )
                                                     .FirstOrDefault();

                    // If the information from the framework does not contain the information from the edit mode, search the edit mode.
                    if ( retValue[ 0 ] == null )
                    {
                        // This runs only when the framework list holds no tab with the selected
                        // ID.
                        retValue[ 0 ] = m_ribbonViewModel.CommonStatusViewModel.ModeManager.CurrentEditingMode.RibbonInfo.RibbonTabInfoList
                                                         .Where( x => x.RibbonTabID.Equals( ribbonTabVM.RibbonTabID ) )
                                                         .FirstOrDefault();
                    }

                    // If still not found, search the tab information of the other editing modes (excluding the current editing mode).
                    if ( retValue[ 0 ] == null )
                    {
                        // Pairs every tab info with the mode that owns it, skips the current mode,
                        // which was already searched, and takes the first match in mode order.
                        retValue[ 0 ] = m_ribbonViewModel.CommonStatusViewModel.ModeManager.EditModeList
                                                         .SelectMany( ( CDtEditingMode eachEditMode ) => eachEditMode.RibbonInfo.RibbonTabInfoList,
                                                                      ( CDtEditingMode eachEditMode, CDtRibbonTabInfo eachRibbonTabInfo ) => new { eachEditMode, eachRibbonTabInfo } )
                                                         .Where( ( e => ( e.eachRibbonTabInfo.RibbonTabID.Equals( ribbonTabVM.RibbonTabID ) ) && ( !e.eachEditMode.EditModeKey.Equals( m_ribbonViewModel.CommonStatusViewModel.ModeManager.CurrentEditingModeKey ) ) ) )
                                                         .Select( e => e.eachRibbonTabInfo )
                                                         .FirstOrDefault();
                    }
                }
                else
                {
                    // Slot 0 is null when the tab has no tab view model or no editing mode is
                    // current.
                    retValue[ 0 ] = null;
                }

                return retValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        ///     ToString
        /// </summary>
        /// <returns>(string)</returns>
        public override string ToString()
        {
            // The text shows the cached view model, which is null before the first Convert call.
            return string.Format( System.Globalization.CultureInfo.CurrentCulture, "m_ribbonViewModel: {0} ", m_ribbonViewModel );
        }
	}
}
