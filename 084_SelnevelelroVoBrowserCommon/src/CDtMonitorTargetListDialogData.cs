/*
 * Holds one row of the monitoring folder list dialog: a folder or search-condition path, its
 * cabinet path and a monitoring target type, with icons chosen from that type. The constructor
 * works out the display path and folder name once. The four icon properties check
 * MonitorTargetType on every read and ask CDtIconManager for an image, so a row gets an icon only
 * from the properties that match its type. If loading an icon fails with an access or I/O error,
 * the error is logged and the property returns a null image instead of throwing.
 */
using System;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Edit monitoring folder list dialog data
    /// </summary>
    public class CDtMonitorTargetListDialogData
    {
        /// <summary>
        /// Property sets the type of monitoring target data, or returns.
        /// </summary>
        private DtMonitorTargetDialogDataType m_monitorTargetType;

        /// <summary>
        /// Gets folder name.
        /// </summary>
        public string FolderName
        {
            // FolderName, FolderPath, DisplayFolderPath and CabinetPath are set only by the
            // three-argument constructor; after the parameterless constructor they stay null.
            get;
            private set;
        }

        /// <summary>
        /// Gets folder path.
        /// </summary>
        public string FolderPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets folder path(included SearchWord).
        /// </summary>
        public string DisplayFolderPath
        {
            // This equals FolderPath except for the two category search condition types, where the
            // constructor removes the query parameter part for display.
            get;
            private set;
        }

        /// <summary>
        /// Gets cabinet path.
        /// </summary>
        public string CabinetPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets the type of monitoring target data, or returns.
        /// </summary>
        public DtMonitorTargetDialogDataType MonitorTargetType
        {
            get
            {
                return m_monitorTargetType;
            }
            // The setter is public and the icon properties read this value on each get, so a later
            // change alters which icons they return; nothing in this class notifies bindings of
            // the change.
            set
            {
                m_monitorTargetType = value;
            }
        }

        /// <summary>
        /// Returns the folder icon
        /// </summary>
        public ImageSource FolderIcon
        {
            get
            {
                try
                {
                    // The plain folder icon is used for the four folder-like types; category
                    // search condition rows get null here, and their icon comes from
                    // CategorySearchConditionIconImageSource.
                    if (this.MonitorTargetType == DtMonitorTargetDialogDataType.ScanFax
                        || this.MonitorTargetType == DtMonitorTargetDialogDataType.Normal
                        || this.MonitorTargetType == DtMonitorTargetDialogDataType.SeitonFax
                        || this.MonitorTargetType == DtMonitorTargetDialogDataType.SeitonFaxWithoutFolderRule)
                    {
                        return CDtIconManager.Instance.GetFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.FOLDER_FFFF99_SICON_NAME);
                    }

                    return null;
                }
                catch(System.UnauthorizedAccessException ex)
                {
                    // An icon load that fails because of access rights or I/O is logged and gives
                    // no icon, so the exception does not propagate out of the getter.
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                catch (System.IO.IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the automatic execution(print pdfc conrert is included) monitoring folder icon.
        /// </summary>
        public ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            get
            {
                try
                {
                    // Only Normal and SeitonFaxWithoutFolderRule rows get the automatic execution
                    // monitoring icon; ScanFax and SeitonFax rows get null.
                    if (this.MonitorTargetType == DtMonitorTargetDialogDataType.Normal
                        || this.MonitorTargetType == DtMonitorTargetDialogDataType.SeitonFaxWithoutFolderRule)
                    {
                        return CDtIconManager.Instance.GetAutoExecutionMonitoringFolderItemIcon(false, true);
                    }

                    return null;
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                catch (System.IO.IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the SEITON FAX data icon
        /// </summary>
        public ImageSource SeitonIconImageSource
        {
            get
            {
                try
                {
                    // SeitonFax and SeitonFaxWithoutFolderRule use different Seiton images, and
                    // every other type gets null. For example, a SeitonFax row gets the root
                    // Seiton image here and also the plain folder icon from FolderIcon.
                    if (this.MonitorTargetType == DtMonitorTargetDialogDataType.SeitonFax)
                    {
                        return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seiton_root.png");
                    }
                    else if (this.MonitorTargetType == DtMonitorTargetDialogDataType.SeitonFaxWithoutFolderRule)
                    {
                        return CDtIconManager.Instance.GetSeitonFolderIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_seitonfax.png");
                    }

                    return null;
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                catch (System.IO.IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the Search condition for monitor target icon
        /// </summary>
        public ImageSource CategorySearchConditionIconImageSource
        {
            get
            {
                try
                {
                    // Global and local search conditions each have their own monitoring icon;
                    // folder-like types get null.
                    if (this.MonitorTargetType == DtMonitorTargetDialogDataType.CategoryGlobalSearchCondition)
                    {
                        return CDtIconManager.Instance.GetCategoryIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_GLOBAL_SEARCH_ITEM_MONITORING_ICON_NAME);
                    }
                    else if (this.MonitorTargetType == DtMonitorTargetDialogDataType.CategoryLocalSearchCondition)
                    {
                        return CDtIconManager.Instance.GetCategoryIcon(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.CATEGORY_LOCAL_SEARCH_ITEM_MONITORING_ICON_NAME);
                    }

                    return null;
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                catch (System.IO.IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Constractor.
        /// </summary>
        public CDtMonitorTargetListDialogData()
        {
        }
        
        /// <summary>
        /// Constractor.
        /// </summary>
        /// <param name="i_folderPath">folder path</param>
        /// <param name="i_cabinetPath">cabinet path</param>
        /// <param name="i_monitorTargetType">monitoring target data type</param>
        public CDtMonitorTargetListDialogData(string i_folderPath, string i_cabinetPath, DtMonitorTargetDialogDataType i_monitorTargetType)
        {
            this.FolderPath = i_folderPath;
            this.DisplayFolderPath = i_folderPath;

            // For category search conditions, FolderPath keeps the string as given, while
            // DisplayFolderPath and FolderName come from the result of
            // GetLocationWithoutQueryParameter.
            if (i_monitorTargetType.Equals(DtMonitorTargetDialogDataType.CategoryGlobalSearchCondition) ||
                i_monitorTargetType.Equals(DtMonitorTargetDialogDataType.CategoryLocalSearchCondition))
            {
                string tmpDisplayFolderPath = CDtCommonDataUtility.GetLocationWithoutQueryParameter(this.FolderPath, false);
                DisplayFolderPath = tmpDisplayFolderPath;
                this.FolderName = CDtBrowserPathUtility.GetFolderName(DisplayFolderPath);
            }
            else
            {
                // All other types take the folder name straight from the full path, so
                // DisplayFolderPath stays equal to FolderPath.
                this.FolderName = CDtBrowserPathUtility.GetFolderName(this.FolderPath);
            }
            this.CabinetPath = i_cabinetPath;
            // The icon getters depend only on this value, not on the paths set above.
            this.MonitorTargetType = i_monitorTargetType;
        }
    }
}
