using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// This is abstract class of ViewItem info.
    /// </summary>
    public abstract class CDtAbstractViewItemInfo : IDtViewItemInfo, ICloneable, IDtLocationData, IDtRenameInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Base for items shown in the browser. Members return neutral defaults (null images, false
        /// capabilities, empty strings) for subclasses to override. Of the built-in properties,
        /// only rename state and opacity raise PropertyChanged. This field is internal, so code in
        /// the same assembly can read or replace it directly.
        /// </summary>
        internal CDtExceptionlessDictionary<string, object> m_propertiesDataDictionary;
        private bool m_isExpanded;
        private bool m_isCutItem;
        private const string PLUG_IN_NAME = "CabinetPlugIn";
        /// <summary>
        /// m_itemOpacity starts at this same value, so a new item matches IsCutItem being false.
        /// </summary>
        private const double DEFAULT_ITEM_OPACITY = 1.0;
        private const double CUT_ITEM_OPACITY = 0.5;
        private bool m_isEditMode;

        #region Events

        /// <summary>
        /// INotifyPropertyChanged.PropertyChangedイベントハンドラー
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>The logger.</value>
        [CLSCompliant(false)]
        public static CIwLogger Logger
        {
            // All instances share the logger from CDtDefines.
            get { return CDtDefines.Logger; }
        }

        /// <summary>
        /// Gets the name of the file leaf.
        /// </summary>
        /// <value>The name of the file leaf.</value>
        public virtual string FileLeafName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type of the view item.
        /// </summary>
        /// <value>The type of the view item.</value>
        public virtual DtFileType ViewItemType
        {
            get { return DtFileType.None; }
        }

        /// <summary>
        /// Gets the name of the plug in.
        /// </summary>
        /// <value>The name of the plug in.</value>
        public virtual string PlugInName
        {
            // Every item reports the same plug-in name unless a subclass overrides it.
            get { return PLUG_IN_NAME; }
        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        public virtual string Address
        {
            get
            {
                return string.Empty;
            }
            protected set
            { }
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>The location.</value>
        public virtual string Location
        {
            get
            {
                // Location and IdLocation both fall back to Address, so a subclass that overrides
                // only Address changes all three. The protected setters discard the value in the
                // base.
                return Address;
            }
            protected set
            { }
        }

        /// <summary>
        /// Gets the ID location.
        /// </summary>
        /// <value>The ID location.</value>
        public virtual string IdLocation
        {
            get
            {
                return Address;
            }
            protected set
            { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can expand.
        /// </summary>
        /// <value><c>true</c> if this instance can expand; otherwise, <c>false</c>.</value>
        public virtual bool CanExpand
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can output.
        /// </summary>
        /// <value><c>true</c> if this instance can output; otherwise, <c>false</c>.</value>
        public virtual bool CanOutput
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can output all item.
        /// </summary>
        /// <value><c>true</c> if this instance can output all item; otherwise, <c>false</c>.</value>
        public virtual bool CanMultiOutput
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can shortcut.
        /// </summary>
        /// <value><c>true</c> if this instance can shortcut; otherwise, <c>false</c>.</value>
        public virtual bool CanShortcut
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can hotFolder send.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can hotFolder send; otherwise, <c>false</c>.
        /// </value>
        public virtual bool CanHotFolderSend
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the icon image source.
        /// </summary>
        /// <value>The icon image source.</value>
        public virtual ImageSource IconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the large thumbnail image source.
        /// </summary>
        /// <value>The large thumbnail image source.</value>
        public virtual ImageSource LargeThumbnailImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the middle thumbnail image source.
        /// </summary>
        /// <value>The middle thumbnail image source.</value>
        public virtual ImageSource MiddleThumbnailImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the small thumbnail image source.
        /// </summary>
        /// <value>The small thumbnail image source.</value>
        public virtual ImageSource SmallThumbnailImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the large thumbnail icon image source.
        /// </summary>
        /// <value>The large thumbnail icon image source.</value>
        public virtual ImageSource LargeThumbnailIconImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the middle thumbnail icon image source.
        /// </summary>
        /// <value>The middle thumbnail icon image source.</value>
        public virtual ImageSource MiddleThumbnailIconImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the small thumbnail icon image source.
        /// </summary>
        /// <value>The small thumbnail icon image source.</value>
        public virtual ImageSource SmallThumbnailIconImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the navigation expanded icon image source.
        /// </summary>
        /// <value>The navigation expanded icon image source.</value>
        public virtual ImageSource NavigationExpandedIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the navigation collapsed icon image source.
        /// </summary>
        /// <value>The navigation collapsed icon image source.</value>
        public virtual ImageSource NavigationCollapsedIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the navigation disconnect icon image source.
        /// </summary>
        /// <value>The navigation disconnect icon image source.</value>
        public virtual ImageSource NavigationDisconnectIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the auto execution monitoring folder icon image source.
        /// </summary>
        /// <value>The auto execution monitoring folder icon image source.</value>
        public virtual ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the auto execution folder thumbnail icon image source.
        /// </summary>
        /// <value>The auto execution folder thumbnail icon image source.</value>
        public virtual ImageSource AutoExecutionFolderThumbnailIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the auto execution status icon image source.
        /// </summary>
        /// <value>The auto execution status icon image source.</value>
        public virtual ImageSource AutoExecutionStatusIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the monitoring thumbnail icon image source.
        /// </summary>
        /// <value>The monitoring thumbnail icon image source.</value>
        public virtual ImageSource MonitoringThumbnailIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the seiton monitoring icon image source.
        /// </summary>
        /// <value>The seiton monitoring icon image source.</value>
        public virtual ImageSource SeitonMonitoringIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the seiton icon image source.
        /// </summary>
        /// <value>The seiton icon image source.</value>
        public virtual ImageSource SeitonIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the seiton large thumbnail icon image source.
        /// </summary>
        /// <value>The seiton large thumbnail icon image source.</value>
        public virtual ImageSource SeitonLargeThumbnailIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the seiton medium thumbnail icon image source.
        /// </summary>
        /// <value>The seiton medium thumbnail icon image source.</value>
        public virtual ImageSource SeitonMediumThumbnailIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the seiton small thumbnail icon image source.
        /// </summary>
        /// <value>The seiton small thumbnail icon image source.</value>
        public virtual ImageSource SeitonSmallThumbnailIconImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is search result.
        /// </summary>
        /// <value><c>true</c> if this instance is search result; otherwise, <c>false</c>.</value>
        public virtual bool IsSearchResult
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cut item.
        /// </summary>
        /// <value><c>true</c> if this instance is cut item; otherwise, <c>false</c>.</value>
        public virtual bool IsCutItem
        {
            get
            {
                return m_isCutItem;
            }
            set
            {
                m_isCutItem = value;

                // Cutting dims the item to 0.5 opacity and uncutting restores 1.0. Bindings learn
                // of the change through ItemOpacity, since IsCutItem itself raises no
                // notification. A later direct set of ItemOpacity overrides this without changing
                // IsCutItem.
                if (true == value)
                {
                    ItemOpacity = CUT_ITEM_OPACITY;
                }
                else
                {
                    ItemOpacity = DEFAULT_ITEM_OPACITY;
                }
            }
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public virtual string TypeName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the TextBlock.FontWeight of the navigation item.
        /// </summary>
        /// <value>The file font weight.</value>
        public virtual FontWeight TextFontWeight
        {
            get { return FontWeights.Normal; }
        }

        /// <summary>
        /// Gets the property dictionary.
        /// </summary>
        /// <value>The property dictionary.</value>
        public virtual CDtExceptionlessDictionary<string, object> PropertiesDataDictionary
        {
            get
            {
                // Calls the overridable createPropertiesDictionary before returning the field, so
                // a subclass override decides what dictionary this getter hands out.
                createPropertiesDictionary();
                return m_propertiesDataDictionary;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extension property completed acquisition.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is extension property completed acquisition; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsExtensionPropertyCompletedAcquisition
        {
            get { return true; }
            // The base always reports the acquisition as complete and ignores assignments.
            set { return; }
        }

        /// <summary>
        /// Gets the name of the log on user.
        /// </summary>
        /// <value>The name of the log on user.</value>
        public virtual string LogOnUserName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public virtual bool IsActive
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        public virtual bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }
            set
            {
                // Stores the state without a change notification; see NavigationImageSource.
                m_isExpanded = value;
            }
        }

        /// <summary>
        /// Gets the navigation image source.
        /// </summary>
        /// <value>The navigation image source.</value>
        public virtual ImageSource NavigationImageSource
        {
            get
            {
                // A disconnected item shows the disconnect icon whatever its expanded state; only
                // active items choose between the expanded and collapsed icons. IsExpanded raises
                // no notification, so bindings to this property refresh only when
                // NotifyPropertyChanged("NavigationImageSource") is called.
                if (!IsActive)
                {
                    return NavigationDisconnectIconImageSource;
                }
                else if (IsExpanded)
                {
                    return NavigationExpandedIconImageSource;
                }
                else
                {
                    return NavigationCollapsedIconImageSource;
                }
            }
        }

        /// <summary>
        /// Gets the display name max length.
        /// </summary>
        /// <value>The display name max length.</value>
        public virtual int DisplayNameMaxLength
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the name of the display file leaf.
        /// </summary>
        /// <value>The name of the display file leaf.</value>
        public virtual string DisplayFileLeafName
        {
            get
            {
                var result = this.FileLeafName;

                // Only items whose ViewItemType is File can have the extension hidden; folders and
                // other types always show FileLeafName unchanged.
                if (DtFileType.File.Equals(this.ViewItemType))
                {
                    try
                    {
                        // Starts as true, so the extension stays visible unless the "isExtension"
                        // setting yields false. The setting is read again on every access of this
                        // property.
                        var ext = true;
                        CDtUserSettings.SystemConfigurationXmlDocument.GetValue("isExtension", ref ext);

                        if (ext == false)
                        {
                            // Only the last extension is removed, e.g. "report.final.pdf" becomes
                            // "report.final"; a name without a dot is returned as is.
                            result = System.IO.Path.GetFileNameWithoutExtension(this.FileLeafName);
                        }

                    }
                    catch (Configuration.SystemSettingsCommon.CDtSystemConfigurationException ex)
                    {
                        Logger.LogErrorException(ex);
                    }
                    catch (ArgumentException ex)
                    {
                        Logger.LogErrorException(ex);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is monitor setting folder.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is monitor setting folder; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsMonitorSettingFolder
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is auto execution folder.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is auto execution folder; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsAutoExecutionFolder
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is suspended.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is suspended; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsSuspended
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a monitoring file or folder.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a monitoring file or folder; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsMonitoringFolder
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a monitoring file or folder.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a monitoring file or folder; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsEnabledMonitoringFolder
        {
            get
            {
                // Follows IsMonitoringFolder unless a subclass overrides this separately.
                return this.IsMonitoringFolder;
            }
        }

        /// <summary>
        /// Gets the item info.
        /// </summary>
        /// <value>The item info.</value>
        public virtual object ItemInfo
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        /// <value>The item count.</value>
        public virtual int ItemCount
        {
            get
            {
                // The base returns -1 and ignores assignments.
                return -1;
            }
            set
            { }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible expand icon dependent item.
        /// </summary>
        /// <value><c>true</c> if this instance is visible expand icon dependent item; otherwise, <c>false</c>.</value>
        public virtual bool IsVisibleExpandIconDependentItem
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible expand icon.
        /// </summary>
        /// <value><c>true</c> if this instance is visible expand icon; otherwise, <c>false</c>.</value>
        public virtual bool IsVisibleExpandIcon
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the type of the view item information.
        /// </summary>
        /// <value>The type of the view item information.</value>
        public virtual DtViewItemInfoType ViewItemInfoType
        {
            get { return DtViewItemInfoType.None; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can rename.
        /// </summary>
        /// <value><c>true</c> if this instance can rename; otherwise, <c>false</c>.</value>
        public virtual bool CanRename
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enable edit mode.
        /// </summary>
        /// <value><c>true</c> if [this is edit mode]; otherwise, <c>false</c>.</value>
        public bool IsEditMode
        {
            get
            {
                return this.m_isEditMode;
            }
            set
            {
                // Raises a change notification on every set, even when the value is unchanged;
                // EditName and OldName behave the same way.
                this.m_isEditMode = value;
                this.onNotifyPropertyChanged("IsEditMode");
                return;
            }
        }

        /// <summary>
        /// Gets the name of the edit.
        /// </summary>
        /// <value>The name of the edit.</value>
        public string EditName
        {
            get
            {
                return this.m_editText;
            }
            set
            {
                this.m_editText = value;
                this.onNotifyPropertyChanged("EditName");
                return;
            }
        }

        /// <summary>
        /// Gets the name of the old.
        /// </summary>
        /// <value>The name of the old.</value>
        public string OldName
        {
            get
            {
                return this.m_oldText;
            }
            set
            {
                this.m_oldText = value;
                this.onNotifyPropertyChanged("OldName");
                return;
            }
        }

        #region インタフェース:IDtThumbnailsRequest

        /// <summary>
        /// Gets or sets the item of thumbnails requests.
        /// </summary>
        /// <value>The thumbnails request.</value>
        [CLSCompliant(false)]
        public Selnevel.elroVo.Common.Data.CDtThumbnailsRequest ThumbnailsRequest
        {
            get;
            set;
        }

        #endregion インタフェース:IDtThumbnailsRequest

        /// <summary>
        /// Gets the properties binding dictionary.
        /// </summary>
        /// <value>The properties binding dictionary.</value>
        protected CDtExceptionlessDictionary<string, object> PropertiesBindingDictionary
        {
            get
            {
                // Returns the field directly without calling createPropertiesDictionary, so it
                // yields null until the field has been set.
                return m_propertiesDataDictionary;
            }
        }

        #region インタフェース:IDtViewItemInfo

        /// <summary>
        /// Gets or sets the opacity of the item.
        /// </summary>
        /// <value>The item opacity.</value>
        public double ItemOpacity
        {
            get
            {
                return this.m_itemOpacity;
            }
            set
            {
                this.m_itemOpacity = value;
                this.onNotifyPropertyChanged("ItemOpacity");
                return;
            }
        }

        /// <summary>
        /// Gets the auto execution status flag.
        /// </summary>
        /// <value>
        /// The auto execution status flag.
        /// </value>
        public virtual DtAutoExecutionItemStatus AutoExecutionStatus
        {
            // The base starts with None, and AutoExecutionStatusToolTipText starts empty rather
            // than null.
            get;
            set;
        } = DtAutoExecutionItemStatus.FileNotExecuted;

        /// <summary>
        /// Gets the image source for the read status icon of ViewItemInfo.
        /// </summary>
        /// <value>The img source for unread status.</value>
        public virtual ImageSource UnreadStatusImageSource
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the visibility for the read status icon of ViewItemInfo.
        /// </summary>
        /// <value>The visibility for unread status.</value>
        public virtual Visibility UnreadStatusVisibility
        {
            get { return Visibility.Collapsed; }
        }

        /// <summary>
        /// Gets or sets the auto execution status tool tip text.
        /// </summary>
        /// <value>
        /// The auto execution status tool tip text.
        /// </value>
        public virtual string AutoExecutionStatusToolTipText
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Gets the visibility for the auto execution status icon of ViewItemInfo.
        /// </summary>
        /// <value>The visibility for auto execution status.</value>
        public virtual Visibility AutoExecutionStatusIconVisibility
        {
            get { return Visibility.Collapsed; }
        }

        /// <summary>
        /// Gets the visibility for the auto execution status tool tip of ViewItemInfo.
        /// </summary>
        /// <value>The visibility for auto execution status.</value>
        public virtual Visibility AutoExecutionStatusToolTipVisibility
        {
            get { return Visibility.Collapsed; }
        }

        /// <summary>
        /// Gets the name used in ToolTip string.
        /// </summary>
        /// <value>
        /// The name used in ToolTip string.
        /// </value>
        public virtual string ToolTipFileLeafName
        {
            get
            {
                return this.FileLeafName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether PropertyChanged has event handler.
        /// </summary>
        /// <value>
        ///   <c>true</c> if has event handler; otherwise, <c>false</c>.
        /// </value>
        public bool IsBind
        {
            // True when at least one handler is attached, letting callers skip work for items that
            // no view is bound to.
            get { return (null == this.PropertyChanged) ? false : true; }
        }

        #endregion インタフェース:IDtViewItemInfo

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtAbstractViewItemInfo"/> class.
        /// </summary>
        protected CDtAbstractViewItemInfo()
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Determines whether the specified data equals item.
        /// </summary>
        /// <param name="i_data">The data.</param>
        /// <returns><c>true</c> if the specified data equals item; otherwise, <c>false</c>.</returns>
        public virtual bool EqualsItem(IDtViewItemInfo i_data)
        {
            return true;
        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <param name="i_data">The information data.</param>
        public virtual void UpdateData(IDtViewItemInfo i_data)
        {
            // NOP
        }

        /// <summary>
        /// Notifies the changed specified data binding property.
        /// </summary>
        /// <param name="i_propertyName">Name of the property.</param>
        public virtual void NotifyPropertyChanged(string i_propertyName)
        {
            // Public entry point for callers and subclasses, with the same thread handling as
            // onNotifyPropertyChanged.
            this.onNotifyPropertyChanged(i_propertyName);
            return;
        }

        /// <summary>
        /// Sets the emphasis display.
        /// </summary>
        /// <param name="i_isEmphasis">if set to <c>true</c> [i_is emphasis].</param>
        public virtual void SetEmphasis(bool i_isEmphasis)
        {
            // NOP
        }

        /// <summary>
        /// Clears the cache data.
        /// </summary>
        public virtual void ClearCacheData()
        {
            // 処理なし
        }

        /// <summary>
        /// Compares the location.
        /// </summary>
        /// <param name="i_location">The location.</param>
        /// <returns><c>true</c> if location is equals, <c>false</c> otherwise.</returns>
        public virtual bool EqualsLocation(string i_location)
        {
            // The one-argument form compares ordinally and ignoring case, so "C:\Docs" matches
            // "c:\DOCS".
            if (EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the location.
        /// </summary>
        /// <param name="i_location">The location.</param>
        /// <param name="i_stringComparison">The string comparison.</param>
        /// <returns><c>true</c> if location is equals, <c>false</c> otherwise.</returns>
        public virtual bool EqualsLocation(string i_location, StringComparison i_stringComparison)
        {
            // A null location never matches, and a non-null one does not match a null Location
            // either.
            if (null != i_location && i_location.Equals(this.Location, i_stringComparison))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clone CDtAbstractViewItemInfo.
        /// </summary>
        /// <returns>The instance of IDtViewItemInfo that cloned.</returns>
        public virtual object Clone()
        {
            return this;
        }

        /// <summary>
        /// Set extension property dictionary for implementing the IDtViewItemInfo.
        /// </summary>
        /// <param name="i_dictionary">The dictionary.</param>
        public void SetPropertiesDataDictionary(CDtExceptionlessDictionary<string, object> i_dictionary)
        {
            // Stores the given instance as is; null is accepted and is then what
            // PropertiesBindingDictionary returns.
            this.m_propertiesDataDictionary = i_dictionary;
        }

        #endregion Methods

        #region インタフェース:INotifyPropertyChanged

        /// <summary>
        /// プロパティ変更通知を行います。
        /// </summary>
        /// <param name="i_propertyName">プロパティ名。</param>
        protected void onNotifyPropertyChanged(string i_propertyName)
        {
            // Raises PropertyChanged only when a handler is attached. On an MTA thread the event
            // is queued to the application dispatcher at DataBind priority and this call returns
            // at once, so subscribers see it later and in dispatcher order. On an STA thread it is
            // raised synchronously on the calling thread.
            if (null != this.PropertyChanged)
            {
                if (null == System.Threading.Thread.CurrentThread)
                {
                    return;
                }
                if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.MTA)
                {
                    // With no Application or no dispatcher, as during shutdown or in a host
                    // without a WPF application, a notification from an MTA thread is dropped
                    // rather than raised off the dispatcher.
                    if (null == System.Windows.Application.Current || null == System.Windows.Application.Current.Dispatcher)
                    {
                        return;
                    }

                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Checked again inside the queued call because every handler may have been
                        // detached between queuing and running.
                        if (null == this.PropertyChanged)
                        {
                            return;
                        }

                        this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(i_propertyName));
                    }), System.Windows.Threading.DispatcherPriority.DataBind);

                    return;
                }

                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// プロパティ値格納用辞書を作成します。
        /// </summary>
        /// <returns>true：プロパティ辞書を作成しました。<br/>
        /// false：プロパティ辞書の作成に失敗しました。</returns>
        protected virtual bool createPropertiesDictionary()
        {
            bool result = false;

            // Serializes the creation of the field when the getter is used from several
            // threads. The base version always returns true.
            lock (m_syncObject)
            {
                if (null == m_propertiesDataDictionary)
                {
                    m_propertiesDataDictionary = new CDtExceptionlessDictionary<string, object>();
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Synchronize object
        /// </summary>
        private object m_syncObject = new object();

        /// <summary>
        /// Stores the opacity of the item.
        /// </summary>
        private double m_itemOpacity = 1.0;

        #endregion
        /// <summary>
        /// Stores the text of the edit.
        /// </summary>
        private string m_editText = string.Empty;

        /// <summary>
        /// Stores the text of the old.
        /// </summary>
        private string m_oldText = string.Empty;
    }
}
