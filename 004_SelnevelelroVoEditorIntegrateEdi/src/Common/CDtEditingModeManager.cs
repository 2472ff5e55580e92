using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
//#############################################
// CDtEditingModeManager Class
//#############################################

/// <summary>
/// CDtEditingModeManager Class
/// </summary>
	public class CDtEditingModeManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Internal property
        /// </summary>
        private CDtInternalProperty m_internalProperty;

        /// <summary>
        /// Edit mode list (encapsulated externally by CDtEditingModeManager.EditModeList)
        /// </summary>
        private List<CDtEditingMode> m_editModeList = new List<CDtEditingMode>();

        /// <summary>
        /// Current editing mode key (internally encapsulated by CDtEditingModeManager.CurrentEditModeKey)
        /// </summary>
        private string m_currentEditingModeKey;

        /// <summary>
        /// Ribbon control data of all editing modes, keyed by ID
        /// </summary>
        private Dictionary<string, CDtRibbonControlData> _availableRibbonControlDataDictionary;

        #region --- EVENT

        /// <summary>
        /// Property change event handler (INotifyPropertyChanged)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // EVENT

        #region --- PROPERTY

        /// <summary>
        /// Current editing mode key (m_currentEditingModeKey)
        /// </summary>
        public string CurrentEditingModeKey
        {
            get
            {
                return m_currentEditingModeKey;
            }
            internal set
            {
                // Ordinal, null-safe comparison. Assigning the current key again does nothing and
                // raises no event.
                if ( !string.Equals( m_currentEditingModeKey, value ) )
                {
                    // The key is assigned before the switch. If the switch throws, the previous
                    // key is restored and the exception rethrown, so the key and
                    // CurrentEditingMode never disagree.
                    string bak = m_currentEditingModeKey;
                    m_currentEditingModeKey = value;
                    try
                    {
                        // A null key, or a key matching no mode, throws inside ChangeEditingMode,
                        // which triggers the rollback.
                        ChangeEditingMode( m_currentEditingModeKey );
                    }
                    catch ( Exception )
                    {
                        m_currentEditingModeKey = bak;
                        throw;
                    }
                    // The notification is raised only after a successful switch, so listeners
                    // already see the new CurrentEditingMode.
                    CDtDefines.Logger.LogPerformanceStart( "NotifyPropertyChanged( CurrentEditingModeKey )" );
                    NotifyPropertyChanged( "CurrentEditingModeKey" );
                    CDtDefines.Logger.LogPerformanceEnd( "NotifyPropertyChanged( CurrentEditingModeKey )" );
                }
            }
        }

        /// <summary>
        /// Current edit mode (CDtInternalProperty.CurrentEditMode)
        /// </summary>
        internal CDtEditingMode CurrentEditingMode
        {
            get
            {
                // Not stored here: the value is read from the internal property passed to the
                // constructor.
                return m_internalProperty.CurrentEditMode;
            }
        }

        /// <summary>
        /// Edit mode list (m_editModeList)
        /// </summary>
        internal IList<CDtEditingMode> EditModeList
        {
            get
            {
                // A new read-only wrapper is created on each call over the live list. Callers
                // cannot modify it but do see later additions.
                return new ReadOnlyCollection<CDtEditingMode>( m_editModeList );
            }
        }

        /// <summary>
        /// Ribbon control data of all editing modes, keyed by ID
        /// </summary>
        public Dictionary<string, CDtRibbonControlData> AvailableRibbonControlDataDictionary
        {
            get
            {
                // Built lazily on first access and then cached. Modes added by
                // InitializeEditingModes after that are not reflected.
                if ( _availableRibbonControlDataDictionary == null )
                {
                    _availableRibbonControlDataDictionary = initializeAvailableRibbonControlDataDictionary();
                }

                return _availableRibbonControlDataDictionary;
            }
        }
        #endregion // PROPERTY

        #region --- CONSTRUCTOR/DESTRUCTOR

        /// <summary>
        /// Prohibited constructor
        /// </summary>
        private CDtEditingModeManager()
        {
            // Private, so the class cannot be created without an internal property.
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_internalProperty">internal property</param>
        public CDtEditingModeManager( CDtInternalProperty i_internalProperty )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // Stored without a null check; CurrentEditingMode and ChangeEditingMode
                // dereference it.
                m_internalProperty = i_internalProperty;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        #endregion // CONSTRUCTOR/DESTRUCTOR

        #region --- PUBLIC METHOD

        /// <summary>
        /// Returns the string representing this objct
        /// </summary>
        /// <returns>(string)</returns>
        public override string ToString()
        {
            return string.Format( CultureInfo.CurrentCulture, "Base: {0} ", base.ToString() );
        }

        /// <summary>
        /// It discriminates as to whether the present editing mode is the specified operating mode
        /// </summary>
        /// <param name="i_modeKey">edit mode key</param>
        /// <returns>true: Current</returns>
        public bool IsCurrentEditMode( string i_modeKey )
        {
            // Ordinal comparison, and a null argument matches a null current key.
            return string.Equals( this.CurrentEditingModeKey, i_modeKey );
        }

        /// <summary>
        /// Is the specified tab selected in the present navigation pane
        /// </summary>
        /// <param name="i_modeKey">call string of sort mode</param>
        /// <returns>true:Current</returns>
        public bool IsCurrentNavigationTabMode( string i_modeKey )
        {
            bool isCurrentNavigationTabMode = false;

            // A current editing mode must be set, because it is dereferenced directly. Navigation
            // data is loaded before the tab ID is compared.
            if ( ( this.CurrentEditingMode.NavigationInfo != null ) && ( this.CurrentEditingMode.NavigationInfo.LastSelectedNavigationTabInfo != null ) )
            {
                this.CurrentEditingMode.NavigationInfo.LoadNavigationInfoData();
                isCurrentNavigationTabMode = string.Equals( this.CurrentEditingMode.NavigationInfo.LastSelectedNavigationTabInfo.NavigationTabID, i_modeKey );
            }

            return isCurrentNavigationTabMode;
        }

        /// <summary>
        /// Whether or not the navigation pane of the present control mode is being displayed
        /// </summary>
        /// <returns>true:display</returns>
        public bool IsCurrentNavigationPaneVisible()
        {
            bool isVisible = false;

            if ( this.CurrentEditingMode.NavigationInfo != null )
            {
                // The data is loaded on each call before visibility is read, so the value reflects
                // the latest load.
                this.CurrentEditingMode.NavigationInfo.LoadNavigationInfoData();
                isVisible = this.CurrentEditingMode.NavigationInfo.IsNavigationVisible;
            }

            return isVisible;
        }
        #endregion

        #region --- INTERNAL METHOD

        /// <summary>
        /// Editing Mode initial processing
        /// </summary>
        /// <param name="i_modeList">edit mode list</param>
        /// <param name="i_editorParameter">initial parameter for plug-in</param>
        internal void InitializeEditingModes( IList i_modeList, CDtEditorParameter i_editorParameter )
        {
            // Perform mode initial processing.
            foreach ( CDtEditingMode eachEditMode in i_modeList )
            {
                // Each mode is initialized before it is added. If Initialize throws, earlier modes
                // stay in the list and the failing one is left out. Every element of the list must
                // be a CDtEditingMode, or the foreach cast throws. Duplicate keys are not checked,
                // and lookups return the first.
                eachEditMode.Initialize( i_editorParameter );

                // Because I maintain it for the list with the requirement of the problem in the external IF, I maintain it by adding
                m_editModeList.Add( eachEditMode );
            }
        }

        /// <summary>
        /// Editing Mode change
        /// </summary>
        /// <param name="i_editModeKey">edit mode key</param>
        private void ChangeEditingMode( string i_editModeKey )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_editModeKey );
                // A null key is rejected before the search.
                if ( i_editModeKey == null )
                {
                    throw new ArgumentNullException( "i_editModeKey" );
                }
                // The first mode whose key matches ordinally is chosen. No match gives null.
                CDtEditingMode targetEditMode = EditModeList.Where( ( CDtEditingMode editMode ) => editMode.EditModeKey.Equals( i_editModeKey ) ).FirstOrDefault();

                ChangeEditingMode( targetEditMode );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// Editing Mode change
        /// </summary>
        /// <param name="i_editMode">editMode</param>
        private void ChangeEditingMode( CDtEditingMode i_editMode )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_editMode );
                // A key that matched no mode arrives here as null and throws, which the
                // CurrentEditingModeKey setter catches to roll back.
                if ( i_editMode == null )
                {
                    throw new ArgumentNullException( "i_editMode" );
                }
                m_internalProperty.CurrentEditMode = i_editMode;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// EditModeを取得します。
        /// </summary>
        /// <param name="i_modeKey">連携先情報キー</param>
        /// <returns>CDtEditMode</returns>
        internal CDtEditingMode GetEditMode( string i_modeKey )
        {
            // The static string.Equals tolerates null keys. Returns null when no mode matches.
            return this.EditModeList.Where( ( CDtEditingMode tempEditMode ) => string.Equals( tempEditMode.EditModeKey, i_modeKey ) ).FirstOrDefault();
        }

        /// <summary>
        /// Get editing mode key list
        /// </summary>
        /// <returns>Editing mode key enumarator</returns>
        internal IEnumerable<string> GetModeKeys()
        {
            // Deferred: the keys are enumerated when the caller iterates, from the list as it is
            // then.
            return EditModeList.Select( ( x ) => x.EditModeKey );
        }

        #endregion

        #region --- PROTECTED METHOD

        /// <summary>
        /// Property change notification processing (INotifyPropertyChanged)
        /// </summary>
        /// <param name="propertyName">property name</param>
        protected void NotifyPropertyChanged( string propertyName )
        {
            if ( this.PropertyChanged != null )
            {
                this.PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }
        #endregion // PROTECTED METHOD

        #region --- PRIVATE METHOD

        private Dictionary<string, CDtRibbonControlData> initializeAvailableRibbonControlDataDictionary()
        {
            Dictionary<string, CDtRibbonControlData> result = new Dictionary<string, CDtRibbonControlData>();

            // Modes with a null control list are skipped, and every mode's RibbonInfo must be
            // non-null. The first occurrence of an ID wins in EditModeList order: if modes A and B
            // both define the same ID, A's data is kept.
            this.EditModeList
                .Where( ( CDtEditingMode editMode ) => editMode.RibbonInfo.RibbonControlDataList != null )
                .SelectMany( ( CDtEditingMode editMode ) => editMode.RibbonInfo.RibbonControlDataList,
                             ( CDtEditingMode editMode, CDtRibbonControlData ribbonControlData ) => new { ID = ribbonControlData.ID, ribbonControlData = ribbonControlData } )
                .ToList()
                .ForEach( ( ribbonControlDataDictionary ) =>
                {
                    // Later duplicates are skipped instead of letting Add throw.
                    if ( !result.ContainsKey( ribbonControlDataDictionary.ID ) )
                    {
                        result.Add( ribbonControlDataDictionary.ID, ribbonControlDataDictionary.ribbonControlData );
                    }
                } );

            return result;
        }

        #endregion
	}
}
