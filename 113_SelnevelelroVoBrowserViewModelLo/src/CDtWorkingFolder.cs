using System;
using Selnevel.elroVo.Browser.Common;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    #region CDtWorkingFolder Class
    /// <summary>
    /// View Item-Information of CDtWorkingFolder.
    /// </summary>
    /// <since>elroVo1.0</since>
    /// <version>elroVo4.0</version>
    public class CDtWorkingFolder : CDtAbstractViewItemInfo {
        /// <summary>
        /// Icon file name of WorkingFolder.
        /// </summary>
        private const string WORKING_FOLDER_ICON_NAME = "ico_mytray.png";

        #region Public Property
        /// <summary>
        /// Gets the Icon Image Source of Expanded navigation.
        /// </summary>
        /// <returns>The Icon Image Source.</returns>
        /// <version>elroVo1.0</version>
        public override ImageSource NavigationExpandedIconImageSource {
            get {
                // Expanded and collapsed states show the same icon as
                // NavigationDisconnectIconImageSource, so the node looks the same whether it is
                // open or closed.
                return this.NavigationDisconnectIconImageSource;
            }
        }

        /// <summary>
        /// Gets the Icon Image Source of Collapsed navigation.
        /// </summary>
        /// <returns>The Icon Image Source.</returns>
        /// <version>elroVo1.0</version>
        public override ImageSource NavigationCollapsedIconImageSource {
            get {
                return this.NavigationDisconnectIconImageSource;
            }
        }

        /// <summary>
        /// Gets the Icon Image Source of connect navigation.
        /// </summary>
        /// <returns>The Icon Image Source.</returns>
        /// <version>elroVo1.0</version>
        public override ImageSource NavigationDisconnectIconImageSource {
            get {
                // An access or I/O failure while loading the icon is logged and yields null, so
                // the tree draws the node without an icon. Any other exception type still
                // propagates.
                try {
                    return CDtIconManager.Instance.GetWorkingFolderIcon();
                }
                catch(UnauthorizedAccessException ex) {
                    Logger.LogErrorException(ex);
                    return null;
                }
                catch(System.IO.IOException ex) {
                    Logger.LogErrorException(ex);
                    return null;
                }
			}
        }

        /// <summary>
        /// Gets the file name of leaf.
        /// The file name of leaf serves as the file name without directory.
        /// </summary>
        /// <returns>The file name without directory.</returns>
        public override string FileLeafName {
            get {
                // The name is read from the localized resources on every access, so it follows the
                // current UI language. An empty string is passed as the default.
                return CDtBrowserLocalizeData.Instance.GetProperty(
                    "GL_NAV_0002_0007", ""); //Working Folder Name of the View
            }
            // The name is fixed by the resources, so assignments are ignored.
            set {
            }
        }

        /// <summary>
        /// Gets the Address.
        /// </summary>
        /// <returns>The Address.</returns>
        /// <version>elroVo1.0</version>
        public override string Address {
            get {
                // The working folder has no file path to show, so its address is the same
                // localized name.
                return this.FileLeafName;
            }
        }

        /// <summary>
        /// Gets the Icon Image Source of common.
        /// </summary>
        /// <returns>The Icon Image Source.</returns>
        /// <version>elroVo1.0</version>
        public override ImageSource IconImageSource {
            get {
                // This node has no generic icon, thumbnails or monitoring icons. These getters
                // return null and the setters discard the value.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the image source of large size thumbnail.
        /// </summary>
        /// <value>The image source of large size thumbnail.</value>
        /// <version>elroVo1.0</version>
        public override ImageSource LargeThumbnailImageSource {
            get {
                return null;
            }
            set {
					//Do nothing
            }
        }

        /// <summary>
        /// Gets or sets the image source of middle size thumbnail.
        /// </summary>
        /// <value>The image source of middle size thumbnail.</value>
        /// <version>elroVo1.0</version>
        public override ImageSource MiddleThumbnailImageSource {
            get {
                return null;
            }
            set {
					//Do nothing
            }
        }

        /// <summary>
        /// Gets or sets the image source of small size thumbnail.
        /// </summary>
        /// <value>The image source of small size thumbnail.</value>
        /// <version>elroVo1.0</version>
        public override ImageSource SmallThumbnailImageSource {
            get {
                return null;
            }
            set {
					//Do nothing
            }
        }

        /// <summary>
        /// Gets or sets the image source of large size thumbnail icon.
        /// </summary>
        /// <value>The image source of large size thumbnail image icon.</value>
		/// <version>elroVo2.0</version>
        public override ImageSource LargeThumbnailIconImageSource {
            get {
                return null;
            }
            set {
					//Do nothing
            }
        }

        /// <summary>
        /// Gets or sets the image source of middle size thumbnail icon.
        /// </summary>
        /// <value>The image source of middle size thumbnail image icon.</value>
		/// <version>elroVo2.0</version>
        public override ImageSource MiddleThumbnailIconImageSource {
            get {
                return null;
            }
            set {
					//Do nothing
            }
        }

        /// <summary>
        /// Gets or sets the image source of small size thumbnail icon.
        /// </summary>
        /// <value>The image source of small size thumbnail image icon.</value>
		/// <version>elroVo2.0</version>
        public override ImageSource SmallThumbnailIconImageSource {
            get {
                return null;
            }
            set {
					//Do nothing
            }
        }
		
//---------- elroVo2.1 internal Management No.431 Start
        /// <summary>
        /// Gets monitoring icon image source.
        /// </summary>
        /// <value>The image source of monitoring icon image.</value>
        /// <version>elroVo2.1</version>
		public override ImageSource AutoExecutionMonitoringFolderIconImageSource {
			get {
				return null;
			}
		}
		
        /// <summary>
        /// Gets monitoring icon image source.
        /// </summary>
        /// <value>The image source of monitoring icon image.</value>
        /// <version>elroVo3.0</version>
		public override ImageSource MonitoringThumbnailIconImageSource 
        {
			get {
				return null;
			}
		}
//---------- elroVo2.1 internal Management No.431 End

        /// <summary>
        /// Gets or sets a value indicating whether this instance is search result.
        /// </summary>
        /// <value>If System.Boolean.True that this instance is search result,If System.Boolean.False than that it isn't.</value>
        /// <version>elroVo1.0</version>
        public override bool IsSearchResult {
            get {
					// Fixed at false, and assignments are ignored, so the working folder never
					// appears as a search hit.
					return false;   //Working Folder is not target of search(m_isSearchResult is always false).
				}
            set {
					// Working Folder is not target of search.
            }
        }

        /// <summary>
        /// Gets the reference of dictionary of data relation for properties.
        /// </summary>
        /// <returns>The dictionary of data relation for properties.</returns>
        /// <version>elroVo1.0</version>
        public override CDtExceptionlessDictionary<string,object> PropertiesDataDictionary {
            get {
                // Created on first access, so callers always get a non-null dictionary and the
                // same instance afterwards.
                if(this.m_propertiesDataDictionary == null) {
                        this.m_propertiesDataDictionary = new CDtExceptionlessDictionary<string,object>();
                }

                return this.m_propertiesDataDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the flag of whether or not acquired extension property.
        /// </summary>
        /// <value>If System.Boolean.True that this instance is completed acquisition extension property,If System.Boolean.False than that is must be acquired.</value>
        /// <version>elroVo2.0</version>
		public override bool IsExtensionPropertyCompletedAcquisition { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible expand icon dependent item.
        /// </summary>
        /// <value>If System.Boolean.True that this instance is visible,If System.Boolean.False than that it isn't.</value>
        /// <version>elroVo2.0</version>
        public override bool IsVisibleExpandIconDependentItem {
            get {
					// Both expand-icon flags are false, so the node never shows an expand arrow.
					return false;
				}
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible expand icon.
        /// </summary>
        /// <value>If System.Boolean.True that this instance is visible,If System.Boolean.False than that it isn't.</value>
        /// <version>elroVo2.0</version>
        public override bool IsVisibleExpandIcon {
            get {
					return false;
				}
        }

        /// <summary>
        /// Gets the type of the view item information.
        /// </summary>
        /// <value>The type of the view item information.</value>
        /// <version>elroVo2.0</version>
        public override DtViewItemInfoType ViewItemInfoType {
            get {
					return DtViewItemInfoType.WorkingFolder;
				}
        }
        #endregion

        #region Constructor,Destructor
        /// <summary>
        /// Initializes a new instance of the Selnevel.elroVo.Browser.ViewModel.Logic.CDtWorkingFolder class.
        /// </summary>
        /// <version>elroVo1.0</version>
        public CDtWorkingFolder() {
            // Raises the change notification at construction so that bindings read the computed
            // values at once.
            this.updateWorkingFolder();
        }
        #endregion

        //---------- elroVo2.0 Memory Leak Measures Start

        #region Public method
        /// <summary>
        /// Comparison flag of whether a situation is the same.
        /// </summary>
        /// <param name="i_data">Comparison of Object.</param>
        /// <returns>If System.Boolean.True that state is the same,otherwise System.Boolean.False.</returns>
        /// <version>elroVo1.0</version>
	    public override bool EqualsItem(IDtViewItemInfo i_data)
	    {
		    return base.Equals(i_data);
	    //---------- elroVo2.0 Memory Leak Measures End
	    }

        /// <summary>
        /// Update the data.
        /// </summary>
        /// <param name="i_data">data.</param>
        /// <version>elroVo1.0</version>
        public override void UpdateData(IDtViewItemInfo i_data) {
            // i_data is not read. Every value here is fixed or computed on read, so updating only
            // re-raises the change notification.
            this.updateWorkingFolder();
        }

        /// <summary>
        /// Update the Working Folder.
        /// </summary>
        /// <version>elroVo1.0</version>
        private void updateWorkingFolder() {
            // Passes null instead of one property name. Under the INotifyPropertyChanged
            // convention this means all properties changed, which suits a node whose values are
            // all computed when read.
            this.onNotifyPropertyChanged(null);
        }

        /// <summary>
        /// For Clone.
        /// </summary>
        /// <returns>Null.</returns>
        /// <version>elroVo1.0</version>
        public override Object Clone() {
            return null;
        }
        #endregion
    }
    #endregion
}
