using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// This object manages conected library.
    /// </summary>
    [Serializable]
    public class CDtLibraryData
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the CDtLibraryData class. 
        /// </summary>
        public CDtLibraryData()
        {
            // Type, assembly file, host and ID strings start empty rather than null. This matters
            // to Equals, which treats null and empty as different. DisplayName, LibraryRootPath,
            // AccessInfoDisplayName, VersionString and ConvertedPath stay null until set.
            IsGenericLibraryManager = false;
            // The default library type is 3. Only the seven-argument constructor replaces it.
            LibraryType = 3;

            AccessInfoAssemblyFile = string.Empty;
            AccessInfoType = string.Empty;

            ProtoclolHandlerAssemblyFile = string.Empty;
            ProtoclolHandlerType = string.Empty;

            ConnectorAssemblyFile = string.Empty;
            ConnectorType = string.Empty;

            LibraryMode = 0;

            HostID = string.Empty;

            RecycleBinUsed = 0;

            LibraryId = string.Empty;
        }
        /// <summary>
        /// Initializes a new instance of CDtLibraryData class.
        /// </summary>
        /// <param name="i_displayName">Name of library. Use it for display.</param>
        /// <param name="i_accessinfoDisplayName">The name of an access information class.Use it for display.</param>
        /// <param name="i_LibraryRootPath">The path of the root of a library.</param>
        /// <param name="i_canConnect">Whether the library can connect.</param>
        /// <param name="i_protocolHandlerType">The name of a protocol handler class.</param>
        /// <param name="i_connectorType">The name of a connector class.</param>
        /// <param name="i_libraryType">Library type.</param>
        public CDtLibraryData(
            string i_displayName,
            string i_accessinfoDisplayName,
            string i_LibraryRootPath,
            bool i_canConnect,
            string i_protocolHandlerType,
            string i_connectorType,
            int i_libraryType)
            : this(i_displayName, i_accessinfoDisplayName, i_LibraryRootPath,
            i_canConnect, i_protocolHandlerType, i_connectorType)
        {
            // Runs after the chained constructors, so it overrides the default of 3 set by the
            // parameterless one.
            LibraryType = i_libraryType;
        }

        /// <summary>
        /// Initializes a new instance of CDtLibraryData class.
        /// </summary>
        /// <param name="i_displayName">Name of the library.Use it for displays.</param>
        /// <param name="i_accessinfoDisplayName">he name of a access-information class.Use it for displays.</param>
        /// <param name="i_LibraryRootPath">The path of the root of a library.</param>
        /// <param name="i_canConnect">Whether the library can connect.</param>
        /// <param name="i_protocolHandlerType">The namespace of a protocol handler class.</param>
        /// <param name="i_connectorType">The namespace of a connector class.</param>
        public CDtLibraryData(
            string i_displayName,
            string i_accessinfoDisplayName,
            string i_LibraryRootPath,
            bool i_canConnect,
            string i_protocolHandlerType,
            string i_connectorType)
            : this()
        {
            // this() has already run, so any member not assigned here keeps its default from the
            // parameterless constructor.
            this.DisplayName = i_displayName;
            this.AccessInfoDisplayName = i_accessinfoDisplayName;
            this.LibraryRootPath = i_LibraryRootPath;
            this.CanConnect = i_canConnect;
            this.ProtoclolHandlerType = i_protocolHandlerType;
            this.ConnectorType = i_connectorType;
        }
        #endregion

        #region Proterty
        /// <summary>
        /// Gets or sets the name of a library that was displayed. 
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets a value in spite of an error, a value whether the library can connect.
        /// </summary>
        /// <remarks>True If it is connectable.</remarks>
        public bool CanConnect
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets  the route path of a library. 
        /// </summary>
        public string LibraryRootPath
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets  the display name of the access info. 
        /// </summary>
        public string AccessInfoDisplayName
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets  the glossary ID of the access info.
        /// </summary>
        public string AccessInfoDisplayNameGlossaryId
        {
            get;
            internal set;
        }
        /// <summary>
        /// It obtains it as elroVo version.
        /// </summary>
        /// <example>"2".</example>
        public string VersionString
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value, this Library(CDtLibraryData) was created from Managerplugin(CDtGenericLibraryManager) only or not.
        /// </summary>
        internal bool IsGenericLibraryManager { get; set; }

        /// <summary>map pair of ItemType and iGigLibrary.Icon</summary>
        public IDictionary<string, string> IconGroup { get { return m_iconGroup; } }

        /// <summary>Icons for each item type.</summary>
        public IDictionary<string, CDtIconData> IconGroupEx
        {
            // The setter replaces the whole dictionary, so earlier references to the old one no
            // longer reflect this object.
            get { return m_iconGroupEx; }
            internal set { m_iconGroupEx = value; }
        }

        /// <summary>
        /// Gets or sets access info's assembly file.
        /// </summary>
        public string AccessInfoAssemblyFile { get; set; }

        /// <summary>
        /// Gets or sets the type of access info.
        /// </summary>
        public string AccessInfoType { get; set; }

        /// <summary>
        /// Gets or sets protoclol handler's assembly file.
        /// </summary>
        public string ProtoclolHandlerAssemblyFile { get; set; }

        /// <summary>
        /// Gets or sets the type of protoclol handler.
        /// </summary>
        public string ProtoclolHandlerType { get; set; }

        /// <summary>
        /// Gets or sets connector's assembly file.
        /// </summary>
        public string ConnectorAssemblyFile { get; set; }

        /// <summary>
        /// Gets or sets the type of connector.
        /// </summary>
        public string ConnectorType { get; set; }

        /// <summary>
        /// Builds strings that shows values of which the member variables is had.
        /// </summary>
        /// <returns>A built string.</returns>
        public override string ToString()
        {
            // Clearing the length reuses the one builder held by this instance, so each call
            // starts from empty output.
            m_sb.Length = 0;
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "Version=[{0}],", VersionString);
            m_sb.AppendFormat(CultureInfo.CurrentCulture, "DisplayName=[{0}],", DisplayName);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "CanConnect=[{0}],", CanConnect);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryRootPath=[{0}],", LibraryRootPath);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ProtoclolHandlerType=[{0}],", ProtoclolHandlerType);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ConnectorType=[{0}],", ConnectorType);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "IsGenericLibraryManager=[{0}],", IsGenericLibraryManager);

            m_sb.AppendFormat(CultureInfo.InvariantCulture, "AccessInfoType=[{0}]", AccessInfoType);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "IconGroup=<");
            // The section labelled IconGroup lists IconGroupEx. Each value appears through
            // CDtIconData's own ToString.
            foreach (string key in IconGroupEx.Keys)
            {
                // Item Type = source
                m_sb.AppendFormat(CultureInfo.CurrentCulture, "[{0}]=[{1}],", key, IconGroupEx[key]);
            }
            m_sb.AppendFormat(CultureInfo.InvariantCulture, ">");
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "ConvertedPath=[{0}]", ConvertedPath);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryMode=[{0}]", LibraryMode);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "HostID=[{0}]", HostID);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "RecycleBinUsed=[{0}]", RecycleBinUsed);
            m_sb.AppendFormat(CultureInfo.InvariantCulture, "LibraryId=[{0}]", LibraryId);
            return m_sb.ToString();
        }

        /// <summary>
        /// Compare all members if the target object is CDtLibraryData with this object.
        /// </summary>
        /// <param name="obj">The object to compare with this object.</param>
        /// <returns>True if this object and the target are “equal”, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Only these members decide equality: DisplayName, LibraryRootPath, CanConnect,
            // ProtoclolHandlerType, ConnectorType, AccessInfoType, IsGenericLibraryManager,
            // ConvertedPath, LibraryMode, RecycleBinUsed and LibraryId. Display-name glossary ID,
            // version, icons, assembly files, HostID and LibraryType are ignored.
            var tgt = obj as CDtLibraryData;
            if (tgt == null)
            {
                return false;
            }

            // A null string matches only null, and string.Equals is ordinal and case-sensitive.
            // For example, "C:\Lib" and "c:\lib" are not equal.
            if ((DisplayName == null && tgt.DisplayName == null) || (DisplayName != null && DisplayName.Equals(tgt.DisplayName)))
            {
                if ((LibraryRootPath == null && tgt.LibraryRootPath == null) || (LibraryRootPath != null && LibraryRootPath.Equals(tgt.LibraryRootPath)))
                {
                    if (CanConnect.Equals(tgt.CanConnect))
                    {
                        if ((ProtoclolHandlerType == null && tgt.ProtoclolHandlerType == null) || (ProtoclolHandlerType != null && ProtoclolHandlerType.Equals(tgt.ProtoclolHandlerType)))
                        {
                            if ((ConnectorType == null && tgt.ConnectorType == null) || (ConnectorType != null && ConnectorType.Equals(tgt.ConnectorType)))
                            {
                                if ((AccessInfoType == null && tgt.AccessInfoType == null) || (AccessInfoType != null && AccessInfoType.Equals(tgt.AccessInfoType)))
                                {
                                    if (IsGenericLibraryManager.Equals(tgt.IsGenericLibraryManager))
                                    {
                                        if ((ConvertedPath == null && tgt.ConvertedPath == null) || (ConvertedPath != null && ConvertedPath.Equals(tgt.ConvertedPath)))
                                        {
                                            // LibraryMode and RecycleBinUsed are ints compared by
                                            // value. A zero default on one side matches only zero
                                            // on the other.
                                            if (LibraryMode.Equals(tgt.LibraryMode))
                                            {
                                                if (RecycleBinUsed.Equals(tgt.RecycleBinUsed))
                                                {
                                                    if (((LibraryId == null) && (tgt.LibraryId == null)) ||
                                                        (LibraryId != null && LibraryId.Equals(tgt.LibraryId)))
                                                    {
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Private Field
        /// <summary>String storing object. 
        /// </summary>
        private readonly StringBuilder m_sb = new StringBuilder();

        #endregion

        #region private member

        /// <summary>DtItemType, path of icon file</summary>
        private IDictionary<string, string> m_iconGroup = new Dictionary<string, string>();

        /// <summary>DtItemType, DtIconData</summary>
        private IDictionary<string, CDtIconData> m_iconGroupEx = new Dictionary<string, CDtIconData>();

        #endregion

        /// <summary>
        /// Library type.
        /// </summary>
        public int LibraryType { get; set; }

        /// <summary>
        /// Gets a library path changed path delimiter from '\' to '/'.
        /// </summary>
        public string ConvertedPath { get; internal set; }

        /// <summary>
        /// Gets library mode codes of library functionality.
        /// </summary>
        public int LibraryMode { get; internal set; }

        /// <summary>
        /// Gets or sets Machine ID.
        /// </summary>
        public string HostID { get; set; }

        /// <summary>
        /// Gets restore target area code.
        /// </summary>
        public int RecycleBinUsed { get; internal set; }

        /// <summary>
        /// Gets or sets library ID.
        /// </summary>
        public string LibraryId { get; internal set; }
    }
}
