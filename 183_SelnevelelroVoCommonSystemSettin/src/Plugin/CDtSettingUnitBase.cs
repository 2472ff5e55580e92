using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Reflection;
using Selnevel.elroVo.Common.SystemSettings.Common;

#region Namespace using
using CSetting = Selnevel.elroVo.Common.SystemSettings.SystemSettings;
#endregion

namespace Selnevel.elroVo.Common.SystemSettings.Plugin
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// Base class for all the others plugins
    /// </summary>
    public abstract class CDtSettingUnitBase : HeaderedItemsControl, INotifyPropertyChanged
    {
        #region Private attributs
        /// <summary>
        /// Never set by the base class; it stays null until a caller assigns SubCategory, so
        /// readers must allow for null.
        /// </summary>
        private ObservableCollection<CDtSettingUnitBase> m_SubCategory;
        /// <summary>
        /// Filled on the first read of DetailPanelView unless a view is assigned through the setter
        /// first.
        /// </summary>
        private Object m_DetailPanelView;
        #endregion

        #region Protected abstract functions
        /// <summary>
        /// Intance of panel view should be created in Constructor, so that 
        /// we set child UserControl to property. Note FindName should not be used
        /// before DetailPanelView property has been set
        /// </summary>
        /// <returns>User control for Detail Panel</returns>
        public abstract Object GetDetailPanelView();
        /// <summary>
        /// Verify is current settings are in right format
        /// </summary>
        /// <returns>True if they are right or false otherwise</returns>
        public abstract bool IsValidData();
        /// <summary>
        /// Check if the data changes, and it should be saved
        /// </summary>
        /// <returns>True if it should be save, false otherwise</returns>
        public abstract bool NeedWrite();
        /// <summary>
        /// Write settings to file
        /// </summary>
        public abstract void Write();
        /// <summary>
        /// Write settings to file even though error.
        /// </summary>
        /// <returns>Return true if write action finished.</returns>
        public abstract bool ForceWrite(Window i_ownerWindow);
        /// <summary>
        /// Cancel the operation: modifying settings
        /// </summary>
        public abstract void Cancel();
        /// <summary>
        /// Export system setting
        /// </summary>
        /// <returns>true is success, false is failure</returns>
        public abstract bool Export(string i_exportFolder, Window i_ownerWindow);
        /// <summary>
        /// Import system setting
        /// </summary>
        /// <returns>true is success, false is failure</returns>
        public abstract bool Import(string i_importFolder, Window i_ownerWindow);
        /// <summary>
        /// BackUp system setting
        /// </summary>
        /// <returns>true is success, false is failure</returns>
        public abstract bool BackUp(string i_backUpFolder, Window i_ownerWindow);
        /// <summary>
        /// Rollback system setting
        /// </summary>
        /// <returns>true is success, false is failure</returns>
        public abstract bool RollBack(string i_backUpFolder, Window i_ownerWindow);
        #endregion

        #region Constructor
        #region CDtSettingUnitBase
        //------------------------------------------------
        // QAC Warning
        // wpfgen1_009:List of constructor should be initializer
        // Some of the attributs can't be initializer in this constructor
        // we can't let this construstor has multi-constructor, 
        // that will cause the deserialize of user control fail
        //------------------------------------------------
        //Supress QAC Warning wpfgen1_009
        protected CDtSettingUnitBase()
        {
        }
        #endregion
        #endregion

        #region event handler
        /// <summary>
        /// Changed of property event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notify to WPF change of specified property
        /// </summary>
        /// <param name="propertyName">changed property name</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notify to WPF change of specified property
        /// </summary>
        /// <param name="i_propertyName">changed property name</param>
        public void UpdatePropertyNotify(String i_propertyName)
        {
            // The end entry is logged in finally, so it is written even when a PropertyChanged
            // handler throws; the exception still reaches the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_propertyName);

                NotifyPropertyChanged(i_propertyName);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        
        #region Public properties
        /// <summary>
        /// List of sub unit of this category
        /// </summary>
        public ObservableCollection<CDtSettingUnitBase> SubCategory
        {
            get
            {
                return m_SubCategory;
            }
            set
            {
                m_SubCategory = value;
            }
        }
        /// <summary>
        /// Detail view appears when category unit is selected
        /// </summary>
        public Object DetailPanelView
        {
            get
            {
                // A null result is not cached, so each read calls GetDetailPanelView again until
                // it returns a view; setting null forces a rebuild on the next read.
                if (m_DetailPanelView == null)
                {
                    // should invoke from here, if we call it in constructor, the 
                    // status only forwards to base constructor, not until asking detail
                    // UI should the instance of inherited class created
                    m_DetailPanelView = GetDetailPanelView();
                }
                return m_DetailPanelView;
            }
            set
            {
                m_DetailPanelView = value;
            }
        }
        /// <summary>
        /// If this unit is selected
        /// </summary>
        private bool m_isSelected;
        /// <summary>
        /// The notification passes the literal "IsSelected", so renaming this property also needs
        /// that string changed or bindings stop updating.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                // Assigning the current value raises no PropertyChanged, so a binding that writes
                // back the same value does not start another round of notifications.
                if (m_isSelected == value)
                    return;
                m_isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// If unit was selected, it can be set to true
        /// </summary>
        private bool m_isExpanded;
        public bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }
            set
            {
                // Same rule as IsSelected: only a real change is announced, under the literal name
                // "IsExpanded".
                if (m_isExpanded != value)
                {
                    m_isExpanded = value;
                    NotifyPropertyChanged("IsExpanded");
                }
            }
        }
        #endregion
    }
}
