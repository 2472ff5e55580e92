/*
 * Carries the location data of a file in a library: its locations, direct reference paths, root
 * and library root. It also holds check-in conditions (whether a checkout folder exists, the
 * modified time), an optional overwrite flag, category upload properties and an untyped TempData
 * slot. All constructors chain into the last one, which stores the given collections and list by
 * reference without copying them. InitializeCheckInConditions resets the two check-in values to
 * the ones the default constructor uses.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.Common.Data {
    [CLSCompliant(true)]
    [Serializable]
    public class CDtLibraryFileData {
        private Collection<string> m_locations;
        private Collection<string> m_directReferencePaths;
        private string m_rootLocation;
        private string m_rootLibraryLocation;
        private bool? m_canFileOverwrite;

        private bool m_isExistCheckoutFolder;
        private DateTime? m_modifiedTime;
        private IList<CDtItemProperty> m_catetoryUploadPropertyList;
        private object m_tempData;

        #region Property.
        /// <summary>
        /// Locations and DirectReferencePaths have no setter. The collection passed to the
        /// constructor is returned as it is, so callers edit it in place, and it is null if null
        /// was passed.
        /// </summary>
        public Collection<string> Locations {
            get { return m_locations; }
        }

        public Collection<string> DirectReferencePaths {
            get { return m_directReferencePaths; }
        }

        public string RootLocation {
            get { return m_rootLocation; }
            set { m_rootLocation = value; }
        }

        public string RootLibraryLocation {
            get { return m_rootLibraryLocation; }
            set { m_rootLibraryLocation = value; }
        }

        /// <summary>
        /// No constructor sets this flag, so it stays null until assigned.
        /// </summary>
        public bool? CanFileOverwrite {
            get { return m_canFileOverwrite; }
            set { m_canFileOverwrite = value; }
        }

        public bool IsExistCheckoutFolder {
            get { return m_isExistCheckoutFolder; }
            set { m_isExistCheckoutFolder = value; }
        }

        public DateTime? ModifiedTime {
            get { return m_modifiedTime; }
            set { m_modifiedTime = value; }
        }

        [CLSCompliant(false)]
        public IList<CDtItemProperty> CatetoryUploadPropertyList {
            get { return m_catetoryUploadPropertyList; }
        }

        /// <summary>
        /// The list property is read-only, so this method is the way to replace the list after
        /// construction; the list is stored by reference.
        /// </summary>
        public void SetCatetoryUploadPropertyList(IList<CDtItemProperty> i_catetoryUploadPropertyList) {
            this.m_catetoryUploadPropertyList = i_catetoryUploadPropertyList;
        }

        public object TempData {
            get { return this.m_tempData; }
            set { this.m_tempData = value; }
        }
        #endregion Prpperty

        #region Costructor.
        /// <summary>
        /// The defaults are empty collections, empty root strings, a checkout folder marked as
        /// existing, no modified time and no upload property list.
        /// </summary>
        public CDtLibraryFileData()
            : this(new Collection<string>(), String.Empty, String.Empty, new Collection<string>(), true, null) {
        }

        public CDtLibraryFileData(Collection<string> i_locations, string i_rootLocation, string i_rootLibraryLocation,
                                 Collection<string> i_directReferencePaths)
            : this(i_locations, i_rootLocation, i_rootLibraryLocation, i_directReferencePaths, true, null) {
        }

        /// <summary>
        /// Passes null for the upload property list, so CatetoryUploadPropertyList is null unless
        /// it is set later.
        /// </summary>
        public CDtLibraryFileData(Collection<string> i_locations, string i_rootLocation, string i_rootLibraryLocation,
            Collection<string> i_directReferencePaths,
            bool i_isExistCheckoutFolder, DateTime? i_modifiedTime)
            : this(i_locations, i_rootLocation, i_rootLibraryLocation, i_directReferencePaths,
                   i_isExistCheckoutFolder, i_modifiedTime, null) {
        }

        public CDtLibraryFileData(Collection<string> i_locations, string i_rootLocation, string i_rootLibraryLocation,
            Collection<string> i_directReferencePaths,
            bool i_isExistCheckoutFolder, DateTime? i_modifiedTime,
            IList<CDtItemProperty> i_catetoryUploadPropertyList) {
            this.m_locations = i_locations;
            this.m_rootLocation = i_rootLocation;
            this.m_rootLibraryLocation = i_rootLibraryLocation;
            this.m_directReferencePaths = i_directReferencePaths;
            this.m_isExistCheckoutFolder = i_isExistCheckoutFolder;
            this.m_modifiedTime = i_modifiedTime;
            this.m_catetoryUploadPropertyList = i_catetoryUploadPropertyList;
        }
        #endregion Costructor

        public override string ToString() {
            // Shows only the first element of each collection or list, or an empty string when it
            // is null or empty; with Locations holding a and b, only a appears. A null
            // CanFileOverwrite or ModifiedTime prints as empty text.
            return String.Format(CultureInfo.CurrentCulture,
                "Locations[0]={0} DirectReferencePaths[0]={1} RootLocation={2} RootLibraryLocation={3} " +
                "CanFileOverwrite={4} IsExistCheckoutFolder={5} ModifiedTime={6} " +
                "CatetoryUploadPropertyList={7}",
                this.Locations != null && this.Locations.Count > 0 ? this.Locations[0] : String.Empty,
                this.DirectReferencePaths != null && this.DirectReferencePaths.Count > 0 ?
                    this.DirectReferencePaths[0] : String.Empty, this.RootLocation, this.RootLibraryLocation,
                this.CanFileOverwrite, this.IsExistCheckoutFolder, this.ModifiedTime,
                this.CatetoryUploadPropertyList != null && this.CatetoryUploadPropertyList.Count > 0 ?
                    this.CatetoryUploadPropertyList[0].ToString() : String.Empty);
        }

        public void InitializeCheckInConditions() {
            // CanFileOverwrite, the paths and the upload list are left untouched.
            this.m_isExistCheckoutFolder = true;
            this.m_modifiedTime = null;
        }
    }
}
