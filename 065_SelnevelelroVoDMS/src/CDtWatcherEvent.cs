namespace Selnevel.elroVo.DMS {
    #region using
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    #endregion

    #region public class CDtFileSystemData
    /// <summary>
    /// This class is FilesystemWather's information class.
    /// </summary>
    public class CDtFileSystemData {
        /// <summary>
        /// File system name.
        /// </summary>
        private string m_fileSystemName = string.Empty;
		
        /// <summary>
        /// Volume label.
        /// </summary>
        private string m_volumeName = string.Empty;

        /// <summary>
        /// Volume serial number.
        /// </summary>
        private uint m_volumeSerialNumber;
		
        /// <summary>
        /// FileSytem options.
        /// </summary>
        private DtFileSystemFeature m_fileSystemOption;
		
        #region Constructor (2 Overload)
        /// <summary>
        /// Initializes a new instance of the CDtFileSystemData class.
        /// </summary>
        public CDtFileSystemData() {
        }
        
        /// <summary>
        /// Initializes a new instance of the CDtFileSystemData class.
        /// </summary>
        /// <param name="i_fileSystemName">FileSytem Name.</param>
        /// <param name="i_volumeName">Volume label.</param>
        /// <param name="i_volumeSerialNumber">Volume serial number.</param>
        /// <param name="i_fileSystemOption">File systemoption.</param>
        public CDtFileSystemData(string i_fileSystemName, string i_volumeName, uint i_volumeSerialNumber, DtFileSystemFeature i_fileSystemOption) {
            // Strings default to string.Empty only when the parameterless constructor is used.
            // Here a null argument is stored as null, and ToString then prints empty brackets.
            this.m_fileSystemName = i_fileSystemName;
            this.m_volumeName = i_volumeName;
            // As a uint, a serial number with the top bit set prints as a large positive number
            // rather than a negative one.
            this.m_volumeSerialNumber = i_volumeSerialNumber;
            // The feature value is stored as given, with no check.
            this.m_fileSystemOption = i_fileSystemOption;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property: FileSystemName
        /// Gets or sets the string value indicating the file system name.
        /// </summary>
        public string FileSystemName {
            get {
                return this.m_fileSystemName;
            }
            
            set {
                this.m_fileSystemName = value;
            }
        }
        
        /// <summary>
        /// Property: VolumeName
        /// Gets or sets the string value indicating the volume name.
        /// </summary>
        public string VolumeName {
            get {
                return this.m_volumeName;
            }
            
            set {
                this.m_volumeName = value;
            }
        }
		
        /// <summary>
        /// Property: VolumeSerialNumber
        /// Gets or sets the unsigned 32bit integer value indicating the serial number.
        /// </summary>
        public uint VolumeSerialNumber {
            get {
                return this.m_volumeSerialNumber;
            }

            set {
                this.m_volumeSerialNumber = value;
            }
        }
        
        /// <summary>
        /// Property: FileSystemOption
        /// Gets or sets the DtFileSystemFeature value indicating the file system options.
        /// </summary>
        public DtFileSystemFeature FileSystemOption {
            get {
                return this.m_fileSystemOption;
            }

            set {
                this.m_fileSystemOption = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Convert this FilesytemWather's information to a string.
        /// </summary>
        /// <returns>A string that represents the FilesytemWather's information.</returns>
        public override string ToString() {
            StringBuilder info = new StringBuilder();
            // Unlike the other ToString methods here, this one uses the current culture. For these
            // string, uint and enum values that does not change the text.
            info.AppendFormat(CultureInfo.CurrentCulture, "FileSystemName=[{0}],", this.FileSystemName);
            info.AppendFormat(CultureInfo.CurrentCulture, "VolumeName=[{0}],", this.VolumeName);
            info.AppendFormat(CultureInfo.CurrentCulture, "VolumeSerialNumber=[{0}],", this.VolumeSerialNumber);
            // The label reads FileSystemFlags, not the property name FileSystemOption, so text
            // matching this output has to look for FileSystemFlags. The enum prints as its member
            // name or names, or as the number when no member matches.
            info.AppendFormat(CultureInfo.CurrentCulture, "FileSystemFlags=[{0}]", this.FileSystemOption);
            return info.ToString();
        }
        #endregion 
    }
    #endregion

    #region public class CDtFileSystemEventArgs
    /// <summary>
    /// This class is FilesystemWather's EventArgs class.
    /// </summary>
    public class CDtFileSystemEventArgs : EventArgs {
        #region member
        /// <summary>
        /// Current value of CLASS's property 'ChangeType'.
        /// </summary>
        private WatcherChangeTypes m_changeType = WatcherChangeTypes.All;

        /// <summary>
        /// Current value of CLASS's property 'Directory'.
        /// </summary>
        private string m_directory = string.Empty;

        /// <summary>
        /// Current value of CLASS's property 'Name'.
        /// </summary>
        private string m_name = string.Empty;

        /// <summary>
        /// Current value of CLASS's property 'OldName'.
        /// </summary>
        private string m_oldName = string.Empty;

        /// <summary>
        /// Current value of CLASS's property 'FullPath'.
        /// </summary>
        private string m_fullPath = string.Empty;

        /// <summary>
        /// Current value of CLASS's property 'OldFullPath'.
        /// </summary>
        private string m_oldFullPath = string.Empty;

        /// <summary>
        /// Current value of CLASS's property 'LocalPath'.
        /// </summary>
        private string m_localPath = string.Empty;

        /// <summary>
        /// Current value of CLASS's property 'OldLocalPath'.
        /// </summary>
        private string m_oldLocalPath = string.Empty;

        /// <summary>
        /// This member is used for 'ToString'.
        /// Encapsulates a string buffer used to build a String object.
        /// </summary>
        private readonly StringBuilder m_sb = new StringBuilder();
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor. Initializes a new instance of the CDtFileSystemEventArgs class.
        /// </summary>
        /// <param name="i_changeType">Represent a value indicating whether the change type.</param>
        /// <param name="i_directory">Represent a value indicating a directory value in represent a value indicating a cabinet value.</param>
        /// <param name="i_name">Represent a value indicating a name.</param>
        /// <param name="i_fullPath">Represent a value indicating the full path.</param>
        /// <param name="i_localPath">Represent a value indicating the local path.</param>
        public CDtFileSystemEventArgs(WatcherChangeTypes i_changeType, string i_directory, string i_name, string i_fullPath, string i_localPath) {
            // This form takes no old name or old paths, so those stay string.Empty rather than
            // null.
            this.m_changeType = i_changeType;
            // The directory, name and paths are stored as given, so a null argument comes back as
            // null from its property.
            this.m_directory = i_directory;
            this.m_name = i_name;
            this.m_fullPath = i_fullPath;
            this.m_localPath = i_localPath;
        }
        
        /// <summary>
        /// Constructor. Initializes a new instance of the CDtFileSystemEventArgs class.
        /// </summary>
        /// <param name="i_changeType">Represent a value indicating whether the change type.</param>
        /// <param name="i_directory">Represent a value indicating a directory value in represent a value indicating a cabinet value.</param>
        /// <param name="i_name">Represent a value indicating a name.</param>
        /// <param name="i_fullPath">Represent a value indicating the full path.</param>
        /// <param name="i_oldName">Represent a value indicating the old name.</param>
        /// <param name="i_oldFullPath">Represent a value indicating the old full path.</param>
        /// <param name="i_localPath">Represent a value indicating the local path.</param>
        /// <param name="i_oldLocalPath">Represent a value indicating the old local path.</param>
        public CDtFileSystemEventArgs(WatcherChangeTypes i_changeType, string i_directory, string i_name, string i_fullPath, string i_oldName, string i_oldFullPath, string i_localPath, string i_oldLocalPath)
            : this(i_changeType, i_directory, i_name, i_fullPath, i_localPath) {
            // The chained constructor runs first, so these assignments replace the string.Empty
            // old values. Passing null here stores null.
            this.m_oldName = i_oldName;
            this.m_oldFullPath = i_oldFullPath;
            this.m_oldLocalPath = i_oldLocalPath;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Property: ChangeType
        /// Get a value indicating whether the .Net framework's change value.
        /// </summary>
        public WatcherChangeTypes ChangeType {
            get {
                return this.m_changeType;
            }
        }
        
        /// <summary>
        /// Property: ChangeTypeEx
        /// Get a value indicating whether the DMSC's change value.
        /// </summary>
        public DtWatcherChangeTypes ChangeTypeEx {
            get { 
                // The cast keeps the numeric value and does not check it against
                // DtWatcherChangeTypes. Renamed (8) therefore comes out as whichever
                // DtWatcherChangeTypes member has the value 8, or as a bare 8 if none does. The
                // two enums must agree on their values for both properties to name the same
                // change.
                return (DtWatcherChangeTypes)this.m_changeType; 
            }
        }

        /// <summary>
        /// Property: Directory
        /// Get a value indicating whether the directory.
        /// </summary>
        public string Directory {
            get {
                return this.m_directory;
            }
        }
        
        /// <summary>
        /// Property: Name
        /// Get a value indicating whether the name.
        /// </summary>
        public string Name {
            get {
                return this.m_name;
            }
        }

        /// <summary>
        /// Property: OldName
        /// Get a value indicating whether the old name.
        /// </summary>
        public string OldName {
            get {
                return this.m_oldName;
            }
        }
        
        /// <summary>
        /// Property: FullPath
        /// Get a value indicating whether the full path.
        /// </summary>
        public string FullPath {
            get {
                return this.m_fullPath;
            }
        }

        /// <summary>
        /// Property: OldFullPath
        /// Get a value indicating whether the Old full path.
        /// </summary>
        public string OldFullPath {
            get {
                return this.m_oldFullPath;
            }
        }

        /// <summary>
        /// Property: LocalPath
        /// Get a value indicating whether the local path.
        /// </summary>
        public string LocalPath {
            get {
                return this.m_localPath;
            }
        }

        /// <summary>
        /// Property: OldLocalPath
        /// Get a value indicating whether the Old local path.
        /// </summary>
        public string OldLocalPath {
            get {
                return this.m_oldLocalPath;
            }
        }
        #endregion Properties
        #region Methods
        #region ToString
        /// <summary>
        /// Convert this class's information to a string.
        /// </summary>
        /// <returns>A string that represents the Object's Member.</returns>
        public override string ToString() {
            // Clearing the shared buffer keeps earlier output out of the result. The buffer is one
            // per instance, so this must not run on two threads at once for the same object.
            this.m_sb.Length = 0;
            // Entries are comma-separated, with no comma after the last one. Args built with the
            // five-argument constructor print their old fields as empty brackets, for example
            // OldName=[],...,OldLocalPath=[].
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "ChangeType=[{0}],", this.ChangeType);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "Directory=[{0}],", this.Directory);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "Name=[{0}],", this.Name);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "OldName=[{0}],", this.OldName);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "FullPath=[{0}],", this.FullPath);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "OldFullPath=[{0}],", this.OldFullPath);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "LocalPath=[{0}],", this.LocalPath);
            this.m_sb.AppendFormat(CultureInfo.InvariantCulture, "OldLocalPath=[{0}]", this.OldLocalPath);
            return this.m_sb.ToString();
        }
        #endregion ToString
        #endregion Methods
    }
    #endregion
}
