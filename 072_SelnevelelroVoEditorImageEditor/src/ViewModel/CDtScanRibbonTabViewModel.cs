using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel
{
    /// <summary>
    /// View model of ribbon tab of scanning processing.
    /// </summary>
    internal class CDtScanRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel
    {
        /// <summary>
        /// Name when with ribbon tab ID acquired from resource dictionary.
        /// </summary>
        private string _ribbonTabID = string.Empty;

        /// <summary>
        /// Ribbon group list of tabs that displayed ribbon.
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;

        #region property

        /// <summary>
        /// Gets or sets the ribbon tab ID.
        /// </summary>
        public string RibbonTabID
        {
            get
            {
                // Starts as an empty string rather than null.
                return this._ribbonTabID;
            }
            set
            {
                this._ribbonTabID = value;
            }
        }

        /// <summary>
        /// Gets or sets the Visible State.
        /// </summary>
        public bool IsVisible
        {
            // Plain auto-property with no change notification, so bindings do not see later
            // assignments.
            get;
            set;
        }

        /// <summary>
        /// Gets the ribbon group list tab including ribbon.
        /// </summary>
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                // Built once on first access. SetRibbonTabResource must run before that, or
                // RibbonTabResource is null and the lookup throws. A missing key, or an entry that
                // is not a RibbonGroup, adds a null element.
                if (this._ribbonGroupList == null)
                {
                    this._ribbonGroupList = new ObservableCollection<RibbonGroup>();

                    // The editing, to acquire a group of ribbon tab for edit from the resource dictionary.
                    this._ribbonGroupList.Add(this.RibbonTabResource["_SCAN_RIBBONTAB_SCAN_GROUP"] as RibbonGroup);
                    this._ribbonGroupList.Add(this.RibbonTabResource["_SCAN_RIBBONTAB_ADJUST_GROUP"] as RibbonGroup);
                }

                return this._ribbonGroupList;
            }
        }

        /// <summary>
        /// Gets the resource dictionary of the ribbon tab.
        /// </summary>
        public ResourceDictionary RibbonTabResource
        {
            get;
            private set;
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtScanRibbonTabViewModel"/> class.
        /// </summary>
        internal CDtScanRibbonTabViewModel()
        {
        }
        #endregion

        #region method

        /// <summary>
        /// Sets the resource dictionary of the ribbon tab.
        /// </summary>
        /// <param name="i_ribbonTabResource">Resource dictionary of the ribbon tab.</param>
        internal void SetRibbonTabResource(ResourceDictionary i_ribbonTabResource)
        {
            // Raises no notification, and does not rebuild a RibbonGroupList that was already
            // created.
            this.RibbonTabResource = i_ribbonTabResource;
        }
        #endregion
    }
}
