namespace Selnevel.elroVo.DMS {
    #region using

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    #endregion

    /// <summary>
    /// This class defines the cabinet's capability properties.  
    /// </summary>
    [Serializable()]
    public class CDtCabinetCapability {
        /// <summary>
        /// A dictionary object that holds the parameter for set capability..
        /// </summary>
        private Dictionary<string, object> m_source = new Dictionary<string, object>();

        #region Constructor (2 Overload)
        /// <summary>
        /// Constructor.  
        /// </summary>
        public CDtCabinetCapability() {
            // Only this constructor applies the full set of defaults. The other constructors set
            // only some values and leave the rest at the CLR defaults of false, 0 or the zero enum
            // value.
            this.LocationIgnorecase = true;
            this.ViewLogOnUserName = false;
            this.CanFileSystemWatcher = false;
            // By default polling is on with a value of 1000, and file-system watching is off. A
            // cabinet that supports watching has to turn it on itself.
            this.TimeSpanOfPolling = 1000;
            this.CanPolling = true;
            this.SupportedExtensionFunction = false;
            this.CanCreateFolder = true;
            // These capabilities are combined with |, so they are treated as flag sets. Here only
            // the InnerCopy and InnerMove bits are set.
            this.CopyMoveCapability = DtCopyMoveCapability.InnerCopy | DtCopyMoveCapability.InnerMove;
            // All four delete bits are on by default. To test one of them, use HasFlag or a mask;
            // comparing with == would fail whenever other bits are also set.
            this.DeleteCapability = DtDeleteCapability.NormalDelete | DtDeleteCapability.MoveDelete | DtDeleteCapability.FileDelete | DtDeleteCapability.FolderDelete;
            this.UploadDownloadCapability = DtUploadDownloadCapability.Upload | DtUploadDownloadCapability.Download;
            this.EditCapability = DtEditCapability.Normal;
            this.UndoCheckoutManagement = false;
            this.CompleteDeleteManagement = true;
            // The default is the largest int value, 2147483647.
            this.RecyclerDeleteSize = Int32.MaxValue;
            this.CheckinCommentManagement = DtCheckinCommentType.None;
            this.VersionUpWithPropertyChanged = false;
            this.SummaryMaxLength = 0;
        }
        
        /// <summary>
        /// Constructor.  
        /// </summary>
        /// <param name="i_CheckinManagement">Represent a value indicating whether the checkin management.</param>
        /// <param name="i_RequireCheckout">Represent a value indicating whether the require checkout.</param>
        /// <param name="i_HistoryManagement">Represent a value indicating whether the history management.</param>
        /// <param name="i_LicenseManagement">Represent a value indicating whether the LicenseManagement.</param>
        /// <param name="i_AuthorizedFunction">Represent a value indicating whether the AuthorizedFunction.</param>
        /// <param name="i_FileDirectReference">Represent a value indicating whether the access library service implement directly a file reference.</param>
        /// <param name="i_AcceptIPAddress">Represent a value indicating whether the access library service implement IP Address.</param>
        /// <param name="i_itemListMaxCount">Represent a value indicating the maximum value of number of items that can be acquired by the 'GetItemList' function.</param>
        /// <param name="i_nameRestrict">Chacking restriction information definition of the object name that can be set in this cabinet.</param>
        /// <param name="i_canSimpleSearch">Represent a value indicating whether the cabinet can simple search.</param>
        /// <param name="i_canAttributeSearch">Represent a value indicating whether the cabinet can attribute search.</param>
        public CDtCabinetCapability(bool i_CheckinManagement, bool i_RequireCheckout, DtHistoryManagementType i_HistoryManagement, bool i_LicenseManagement, bool i_AuthorizedFunction, bool i_FileDirectReference, bool i_AcceptIPAddress,
                                    int i_itemListMaxCount, CDtRestrictData i_nameRestrict, bool i_canSimpleSearch, bool i_canAttributeSearch) {
            // The parameters map one to one onto properties. AcceptLocationSharing, PropertySet,
            // the thumbnail, polling and search-watcher values and the copy, move, delete, upload
            // and edit capabilities are not set here and stay at their CLR defaults.
            this.CheckinManagement = i_CheckinManagement;
            this.RequireCheckout = i_RequireCheckout;
            this.HistoryManagement = i_HistoryManagement;
            this.LicenseManagement = i_LicenseManagement;
            this.AuthorizedFunction = i_AuthorizedFunction;
            this.FileDirectReference = i_FileDirectReference;
            this.AcceptIPAddress = i_AcceptIPAddress;
            this.ItemListMaxCount = i_itemListMaxCount;
            this.NameRestrict = i_nameRestrict;
            this.CanSimpleSearch = i_canSimpleSearch;
            this.CanAttributeSearch = i_canAttributeSearch;
            // These two are fixed here rather than taken as arguments, and they match the
            // parameterless constructor.
            this.LocationIgnorecase = true;
            this.ViewLogOnUserName = false;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="i_source">Cabinet's capability parameter that allows an access library service to set a cabinet's capability.(inforamation in the Dictionary type)</param>
        /// <remarks> The capability values in the dictionary type argument are below.
        /// You can get this value by accessing through [DictionaryName]["key"].
        /// 
        /// key = "CheckinManagement"              value data type is bool.
        /// key = "HistoryManagement"              value data type is DtHistoryManagementType.
        /// key = "RequireCheckout"                value data type is bool. 
        /// key = "LicenseManagement"              value data type is bool.
        /// key = "AuthorizedFunction"             value data type is bool.
        /// key = "FileDirectReference"            value data type is bool.
        /// key = "AcceptIPAddress"                value data type is bool.
        /// key = "LocationIgnorecase"             value data type is bool.
        /// key = "AcceptLocationSharing"          value data type is bool.
        /// key = "PropertySet"                    value data type is DtPropertySet.
        /// key = "FolderColorManagement"          value data type is bool.
        /// key = "RecycleBinManagement"           value data type is bool.
        /// key = "AnnotationStringManagement"     value data type is bool.
        /// key = "ThumbnailManagement"            value data type is DtAccessibility.
        /// key = "DisableLargeThumbnail"          value data type is bool.
        /// key = "ItemListMaxCount"               value data type is int.
        /// key = "ViewLogOnUserName"              value data type is bool.
        /// key = "CanSimpleSearch"                value data type is bool.
        /// key = "CanAttributeSearch"             value data type is bool.
        /// key = "CanFileSystemWatcher"           value data type is bool.
        /// key = "TimeSpanOfPolling"              value data type is int.
        /// key = "CanPolling"                     value data type is bool.
        /// key = "SupportedExtensionFunction"     value data type is bool.
        /// key = "CanCreateFolder"                value data type is bool.
        /// key = "CopyMoveCapability"             value data type is DtCopyMoveCapability.
        /// key = "DeleteCapability"               value data type is DtDeleteCapability.
        /// key = "CompleteDeleteManagement"       value data type is bool.
        /// key = "UploadDownloadCapability"       value data type is DtUploadDownloadCapability.
        /// key = "EditCapability"                 value data type is DtEditCapability.
        /// key = "RecyclerDeleteSize"             value data type is int.
        /// key = "UndoCheckoutManagement"         value data type is bool.
        /// key = "CheckinCommentManagement"       value data type is DtCheckinCommentType.
        /// key = "VersionUpWithPropertyChanged"   value data type is bool.
        /// key = "SummaryMaxLength"               value data type is int.</remarks>
        public CDtCabinetCapability(Dictionary<string, object> i_source)
            : this(i_source, null) {
        }
        
        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="i_source">Cabinet's capability parameter that allows an access library service to set a cabinet's capability.(inforamation in the Dictionary type)</param>
        /// <param name="i_nameRestrict">Property Description: Checking restriction information definition of the object name that can be set in this cabinet</param>
        public CDtCabinetCapability(Dictionary<string, object> i_source, CDtRestrictData i_nameRestrict) {
            // The caller's dictionary is kept by reference, not copied. Later changes to it show
            // up in GetCapability and ToString, but not in the properties, which are read from it
            // only once below.
            this.m_source = i_source;
            // With a null source, every property stays at its CLR default and the parameterless
            // defaults are not applied. NameRestrict is also left null even when i_nameRestrict is
            // given, because the assignment at the end is never reached.
            if (i_source == null)
                return;

            // GetProperties returns the public instance properties in no guaranteed order. That
            // does not matter here, because each property is set at most once.
            foreach (PropertyInfo info in typeof(CDtCabinetCapability).GetProperties()) {
                // Enum properties take a separate path. These three names are read from the
                // source by direct indexing, so their keys must be present or a
                // KeyNotFoundException is thrown. Other enum properties are set only when their
                // key exists.
                if (info.PropertyType.IsEnum) {
                    if (info.Name == "HistoryManagement")
                        this.HistoryManagement = (DtHistoryManagementType)i_source[info.Name];
                    else if (info.Name == "PropertySet")
                        this.PropertySet = (DtPropertySet)i_source[info.Name];
                    else if (info.Name == "ThumbnailManagement")
                        this.ThumbnailManagement = (DtAccessibility)i_source[info.Name];
                    else if (i_source.ContainsKey(info.Name))
                        info.SetValue(this, i_source[info.Name], null);
                } else if (info.Name != "NameRestrict" && i_source.ContainsKey(info.Name)) {
                    // A non-enum property is set only when its key exists. The stored value must
                    // match the property's type for the default binder, otherwise InvokeMember
                    // throws.
                    typeof(CDtCabinetCapability).InvokeMember(info.Name, BindingFlags.SetProperty, null, this, new object[] { i_source[info.Name] }, CultureInfo.CurrentCulture);
                }
            }

            // NameRestrict is skipped in the loop and assigned here last. The argument therefore
            // always wins over any "NameRestrict" entry in the dictionary, and a null argument
            // clears it.
            this.NameRestrict = i_nameRestrict;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Property: RequireCheckout
        /// A value indicating whether the checkout is required.
        /// </summary>
        /// <value> 'true' if checkout is required in Cabinet; otherwise, 'false'.</value>
        public bool RequireCheckout {
            get;
            set;
        }

        /// <summary>
        /// Property: CheckinManagement
        /// A value indicating whether the checkin management.
        /// </summary>
        /// <value> 'true' if checkin management is available Cabinet; otherwise, 'false'.</value>
        public bool CheckinManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: UndoCheckoutManagement
        /// A value indicating whether the undo checkout management.
        /// </summary>
        /// <value> 'true' if undo checkout management is available Cabinet; otherwise, 'false'.</value>
        public bool UndoCheckoutManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: HistoryManagement
        /// A value indicating whether the history management type.
        /// </summary>
        public DtHistoryManagementType HistoryManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: LicenseManagement
        /// A value indicating whether the license management.
        /// </summary>
        /// <value> 'true' if license management is available Cabinet; otherwise, 'false'.</value>
        public bool LicenseManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: AuthorizedFunction
        /// A value indicating whether the authorized function.
        /// </summary>
        /// <value> 'true' if authorized function is available Cabinet; otherwise, 'false'.</value>
        public bool AuthorizedFunction {
            get;
            set;
        }

        /// <summary>
        /// Property: FileDirectReference
        /// A value indicating whether the access library service implement directly a file reference.
        /// </summary>
        /// <value> 'true' if access library service implement directly a file reference is available Cabinet; otherwise, 'false'.</value>
        public bool FileDirectReference {
            get;
            set;
        }

        /// <summary>
        /// Property: AcceptIPAddress
        /// A value indicating whether the access library service implement IP Address.
        /// </summary>
        /// <value> 'true' if checkin access library service implement IP Address is available Cabinet; otherwise, 'false'.</value>
        public bool AcceptIPAddress {
            get;
            set;
        }

        /// <summary>
        /// Property: LocationIgnorecase
        /// A value indicating whether the location ignore case.
        /// </summary>
        /// <value> 'true' if location ignore case is available Cabinet; otherwise, 'false'.</value>
        public bool LocationIgnorecase {
            get;
            set;
        }

        /// <summary>
        /// Property: AcceptLocationSharing
        /// A value indicating whether the location sharing.
        /// </summary>
        /// <value> 'true' if location sharing is available Cabinet; otherwise, 'false'.</value>
        public bool AcceptLocationSharing {
            get;
            set;
        }

        /// <summary>
        /// Property: PropertySet
        /// A value indicating whether the property set.
        /// </summary>
        public DtPropertySet PropertySet {
            get;
            set;
        }

        /// <summary>
        /// Property: FolderColorManagement
        /// A value indicating whether the folder color management.
        /// </summary>
        /// <value> 'true' if folder color management is available Cabinet; otherwise, 'false'.</value>
        public bool FolderColorManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: RecycleBinManagement
        /// A value indicating whether the recycle bin management.
        /// </summary>
        /// <value> 'true' if recycle bin management is available Cabinet; otherwise, 'false'.</value>
        public bool RecycleBinManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: AnnotationStringManagement
        /// A value indicating whether the annotation string management.
        /// </summary>
        /// <value> 'true' if annotation string management is available Cabinet; otherwise, 'false'.</value>
        public bool AnnotationStringManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: ThumbnailManagement
        /// A value indicating whether the thumbnail management type.
        /// </summary>
        public DtAccessibility ThumbnailManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: DisableLargeThumbnail
        /// A value indicating whether the distinguish C-size thumbnail.
        /// </summary>
        /// <value> 'true' if distinguish C-size thumbnail is available Cabinet; otherwise, 'false'.</value>
        public bool DisableLargeThumbnail {
            get;
            set;
        }

        /// <summary>
        /// Property: ItemListMaxCount
        /// A value indicating the maximum value of number of items that can be acquired by the 'GetItemList' function.
        /// </summary>
        public int ItemListMaxCount {
            get;
            set;
        }

        /// <summary>
        /// Property: NameRestrict
        /// Checking restriction information definition of the object name that can be set in this cabinet.
        /// </summary>
        public CDtRestrictData NameRestrict {
            get;
            set;
        }

        /// <summary>
        /// Property: ViewLogOnUserName
        /// A value indicating whether the view log on user name.
        /// </summary>
        /// <value> 'true' if view log on user name is available Cabinet; otherwise, 'false'.</value>
        public bool ViewLogOnUserName {
            get;
            set;
        }

        /// <summary>
        /// Property: CanSimpleSearch
        /// A value indicating whether the cabinet can simple search.
        /// </summary>
        /// <value> 'true' if cabinet can simple search is available Cabinet; otherwise, 'false'.</value>
        public bool CanSimpleSearch {
            get;
            set;
        }

        /// <summary>
        /// Property: CanAttributeSearch
        /// A value indicating whether the cabinet can attribute search.
        /// </summary>
        /// <value> 'true' if cabinet can attribute search is available Cabinet; otherwise, 'false'.</value>
        public bool CanAttributeSearch {
            get;
            set;
        }

        /// <summary>
        /// Property: CanFileSystemWatcher
        /// A value indicating whether the cabinet can file system watcher.
        /// </summary>
        /// <value> 'true' if file system watcher means FileSystemWatcher object in.Net API is available Cabinet; otherwise, 'false'.</value>
        public bool CanFileSystemWatcher {
            get;
            set;
        }

        /// <summary>
        /// Property: TimeSpanOfPolling
        /// A value indicating the period time of check library content change.
        /// </summary>
        public int TimeSpanOfPolling {
            get;
            set;
        }

        /// <summary>
        /// Property: CanPolling
        /// A value indicating whether the cabinet can polling.
        /// </summary>
        public bool CanPolling {
            get;
            set;
        }

        /// <summary>
        /// Property: SupportedExtensionFunction
        /// A value indicating whether the cabinet can supported extension function.
        /// </summary>
        public bool SupportedExtensionFunction {
            get;
            set;
        }

        /// <summary>
        /// Property: CanCreateFolder
        /// A value indicating whether the cabinet can support creating folder.
        /// </summary>
        public bool CanCreateFolder {
            get;
            set;
        }

        /// <summary>
        /// Property: CopyMoveCapability
        /// A value indicating whether the cabinet's copy move capability.
        /// </summary>
        public DtCopyMoveCapability CopyMoveCapability {
            get;
            set;
        }

        /// <summary>
        /// Property: DeleteCapability
        /// A value indicating whether the cabinet's delete capability.
        /// </summary>
        public DtDeleteCapability DeleteCapability {
            get;
            set;
        }

        /// <summary>
        /// Property: CompleteDeleteManagement
        /// A value indicating whether the cabinet's complete delete management.
        /// </summary>
        public bool CompleteDeleteManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: UploadDownloadCapability
        /// A value indicating whether the cabinet's upload download capability.
        /// </summary>
        public DtUploadDownloadCapability UploadDownloadCapability {
            get;
            set;
        }

        /// <summary>
        /// Property: EditCapability
        /// A value indicating whether the cabinet's edit capability.
        /// </summary>
        public DtEditCapability EditCapability {
            get;
            set;
        }

        /// <summary>
        /// Property: RecyclerDeleteSize
        /// </summary>
        public int RecyclerDeleteSize {
            get;
            set;
        }

        /// <summary>
        /// Property: CheckinCommentManagement
        /// A value indicating whether the checkin comment manegement.
        /// </summary>
        public DtCheckinCommentType CheckinCommentManagement {
            get;
            set;
        }

        /// <summary>
        /// Property: VersionUpWithPropertyChanged
        /// A value indicating whether the version up with property changed.
        /// </summary>
        public bool VersionUpWithPropertyChanged {
            get;
            set;
        }

        /// <summary>
        /// Property: SummaryMaxLength
        /// A value indicating to summary max length.
        /// </summary>
        public int SummaryMaxLength {
            get;
            set;
        }
        #endregion Properties

        #region Methods

        #region Override 'Equals' , 'GetHashCode'
        /// <summary>
        /// Determinate whether the specified 'Object' is equal to the current 'Object'.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>'true' if the specified 'Object' is equal to the current object; otherwise, 'false'.</returns>
        public override bool Equals(object obj) {
            // The typed overload does the real comparison. A null or an object of another type
            // gives false.
            CDtCabinetCapability value = obj as CDtCabinetCapability;
            if (value == null)
                return false;
            else
                return this.Equals(value);
        }

        /// <summary>
        /// Determinate whether the specified 'CDtCabinetCapability' is equal to the current 'CDtCabinetCapability'.
        /// </summary>
        /// <param name="i_CompareObject">The 'CDtCabinetCapability' to compare with the current 'CDtCabinetCapability'.</param>
        /// <returns>'true' if the specified 'CDtCabinetCapability' is equal to the current 'CDtCabinetCapability'; otherwise, 'false'.</returns>
        public bool Equals(CDtCabinetCapability i_CompareObject) {
            if (i_CompareObject == null)
                return false;

            // Only these ten values take part in equality. Two instances that differ only in
            // polling, delete, copy or move capabilities, AcceptIPAddress, NameRestrict or the
            // other properties compare as equal.
            return this.CheckinManagement == i_CompareObject.CheckinManagement
                && this.RequireCheckout == i_CompareObject.RequireCheckout
                && this.HistoryManagement == i_CompareObject.HistoryManagement
                && this.LicenseManagement == i_CompareObject.LicenseManagement
                && this.AuthorizedFunction == i_CompareObject.AuthorizedFunction
                && this.FileDirectReference == i_CompareObject.FileDirectReference
                && this.LocationIgnorecase == i_CompareObject.LocationIgnorecase
                && this.ViewLogOnUserName == i_CompareObject.ViewLogOnUserName
                && this.CanSimpleSearch == i_CompareObject.CanSimpleSearch
                && this.CanAttributeSearch == i_CompareObject.CanAttributeSearch;
        }

        /// <summary>
        /// Determines whether two Object instances are equal.
        /// </summary>
        /// <returns>'true' if the 'object1' is the same instance as 'object2' or if both are null references or if 'object1.equals(object2)'; 
        /// otherwise, 'false'.</returns>
        /// <remarks>a.equals(b) is true;
        /// * Reflexive: for any non-null value a, a.equals(a) must return true.
        /// * Symmetric: for any non-null values a and b, a.equals(b) must return true if and only if b. equals(a) returns true.
        /// * Transitive: for any non-null values a, b, c, if a.equals(b) returns true and b.equals(c) returns true, then a.equals(c) should return true.
        /// * Consistent: for any non-null values a and b, multiple invocations of a.equals(b) consistently return true or consistently return false.
        /// * For any non-null value a, a.equals(null) returns false.
        /// ==> Caution: if you override equals(), also override hashCode().
        ///     if you need to support null, use a.equals(b) !(a is null) to avoid NullReferenceExceptions.
        /// </remarks>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion Override 'Equals' , 'GetHashCode'

        #region Extension
        /// <summary>
        /// Get the specified capability by its name.
        /// </summary>
        /// <param name="i_capabilityName">Capability name.</param>
        /// <returns>Capbiltiy instance.</returns>
        public object GetCapability(string i_capabilityName) {
            // This reads from the source dictionary, not from the properties. A value set through
            // a property setter is not returned here, and an unknown name gives null. Whenever a
            // dictionary is held, a null name makes ContainsKey throw ArgumentNullException.
            if (this.m_source != null && this.m_source.ContainsKey(i_capabilityName))
                return this.m_source[i_capabilityName];
            else
                return null;
        }
        #endregion Extension

        #region Override 'ToString'
        /// <summary>
        /// Convert this cabinet's capability to a string.
        /// </summary>
        /// <returns>A string that represents the current Object. </returns>
        public override string ToString() {
            // Each entry goes on its own line between "CabinetCapability[" and "]", for example
            // (CanPolling='True').
            StringBuilder sb = new StringBuilder("CabinetCapability[\n");
            // A non-empty source dictionary is printed instead of the properties, so values
            // changed later through setters do not appear. The parameterless and bool constructors
            // keep the empty dictionary from the field initializer, so they fall through to
            // reflection.
            if (this.m_source != null && this.m_source.Count > 0) {
                foreach (string key in this.m_source.Keys) {
                    // A null value prints as (null), which keeps the quote pair from enclosing
                    // nothing.
                    sb.Append("(").Append(key).Append("='").Append(this.m_source[key] == null ? "(null)" : this.m_source[key]).Append("')\n");
                }
            } else {
                foreach (System.Reflection.PropertyInfo info in typeof(CDtCabinetCapability).GetProperties()) {
                    // Each public property is read by reflection, so a newly added property is
                    // printed without any change here.
                    object result = typeof(CDtCabinetCapability).InvokeMember(info.Name, System.Reflection.BindingFlags.GetProperty, null, this, new object[] { }, CultureInfo.CurrentCulture);
                    sb.Append("(").Append(info.Name).Append("='").Append(result == null ? "(null)" : result).Append("')\n");
                }
            }
            sb.Append("]");
            return sb.ToString();
        }
        #endregion Override 'ToString'
        #endregion  Methods
    }
}
