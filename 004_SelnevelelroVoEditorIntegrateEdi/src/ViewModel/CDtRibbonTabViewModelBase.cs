/*
 * Base view model for a ribbon tab, holding its id, visibility flag, group list and resource
 * dictionary; the tab is visible from construction. Only RibbonGroupList raises change
 * notifications, so bindings will not notice later changes to the id, visibility or resources.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls.Ribbon;

using Selnevel.elroVo.CommonUI.Controls.Ribbon;

using Selnevel.elroVo.CommonUI.MVVMToolKit;


namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    class CDtRibbonTabViewModelBase : CDtViewModelBase, IDtRibbonTabViewModel
    {
        string _ribbonTabID;
        bool _isVisible;
        ObservableCollection<RibbonGroup> _ribbonGroupList;
        ResourceDictionary _ribbonTabResource;

        /// <summary>
        /// Private so outside code cannot create a tab without an id; it only writes log entries.
        /// </summary>
        private CDtRibbonTabViewModelBase()
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            try
            {

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Any string is accepted as the id, including null; IsVisible starts true.
        /// </summary>
        internal CDtRibbonTabViewModelBase(string i_ribbonTabID)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            try
            {
                this._ribbonTabID = i_ribbonTabID;

                this.IsVisible = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        public string RibbonTabID
        {
            get { return this._ribbonTabID; }
            set { this._ribbonTabID = value; }
        }

        public bool IsVisible
        {
            get { return this._isVisible; }
            set { this._isVisible = value; }
        }

        /// <summary>
        /// Created empty on first read, which also raises a notification once. The setter notifies
        /// on every assignment, even of the same collection.
        /// </summary>
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                if (this._ribbonGroupList == null)
                {
                    this._ribbonGroupList = new ObservableCollection<RibbonGroup>();
                    NotifyPropertyChanged("RibbonGroupList");
                }
                return this._ribbonGroupList;
            }
            set
            {
                this._ribbonGroupList = value;
                NotifyPropertyChanged("RibbonGroupList");
            }
        }

        public ResourceDictionary RibbonTabResource
        {
            get { return this._ribbonTabResource; }
            set { this._ribbonTabResource = value; }
        }

        /// <summary>
        /// Example: an id of "Home" gives "RibbonTabID: Home " with a trailing space; a null id
        /// leaves the text after the colon empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "RibbonTabID: {0} ", this.RibbonTabID);
        }
    }
}
