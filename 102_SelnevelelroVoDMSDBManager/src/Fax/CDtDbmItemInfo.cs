/*
 * Describes one stored fax job whose image file sits under a year\month\day folder tree, where the
 * day folder may carry a "(n)" index suffix. The path constructor parses the path into year,
 * month, day, folder index and file name; SetFilePathFromRoot goes the other way and rebuilds the
 * path from those values and a root. Every loader needs that path, so one of the two must run
 * first. loadProperties reads up to three companion property files derived from the path and
 * routes each named value into history or recipient fields, with later files overriding earlier
 * ones. SetModified takes the update file's write time as the change stamp.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// Properties with private or internal setters are filled only from the loaded property files.
    /// The recipient lists start empty and are replaced wholesale, not merged, when their property
    /// is loaded.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Use Pattern")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Design specification")]
    public class CDtDbmItemInfo
    {
        #region [Constant]

        public const string FILE_EXTENSION = ".TIFF";

        /// <summary>
        /// These mark the folder index in a day folder name such as "07(2)". setData parses them,
        /// and SetFilePathFromRoot writes the same shape back.
        /// </summary>
        internal const char FOLDER_INDEX_PREFIX = '(';
        internal const char FOLDER_INDEX_SUFFIX = ')';

        #endregion

        #region [Property]

        /// <summary>
        /// True once FaxOriginalCliendJobId holds a non-empty value, which only loadProperties or a
        /// caller sets; the constructor leaves it empty.
        /// </summary>
        public bool IsResend => !string.IsNullOrEmpty( FaxOriginalCliendJobId );

        public long FaxSendHistoryId { get; set ; }

        public string FaxOriginalCliendJobId { get; set ; }

        public long FaxSendYear { get; set ; }
        
        public long FaxSendMonth { get; set ; }
        
        public long FaxSendDay { get; set ; }
        
        /// <summary>
        /// Zero means the day folder has no "(n)" suffix; only values above zero are written back
        /// into the path.
        /// </summary>
        public int FaxFolderIndex { get; set ; }
        
        public string FaxFileName { get; set ; }

        /// <summary>
        /// The value is always held in UTC because the setter converts it, so a value of
        /// Unspecified kind is treated as local time. It stays DateTime.MinValue until SetModified
        /// or a caller sets it.
        /// </summary>
        public DateTime Modified
        {
            get { return m_modified ; }
            set { m_modified = value.ToUniversalTime() ; }
        }

        public string FaxJhdId { get; set ; }
        
        public string FaxDocumentName { get; internal set ; }
        
        public string FaxUserName { get; internal set ; }
        
        public string FaxPrinterName { get; private set ; }
        
        public long FaxCoverSheetCount { get; private set ; }
        
        public long FaxDataCount { get; private set ; }
        
        public long FaxCoverSheetType { get; private set ; }
        
        public DateTime FaxSendTime { get; internal set ; }
        
        public DateTime? FaxCompletionTime { get; private set ; }
        
        public string FaxMachineName { get; private set ; }
        
        public int FaxImageSize { get; private set ; }
        
        public string FaxLineName { get; private set ; }
        
        public int FaxStatus { get; set ; }
        
        public long FaxSendCount { get; set ; }

        /// <summary>
        /// Counts the number list only. If loading replaced that list with null (a value of another
        /// type), this gives 0 instead of throwing.
        /// </summary>
        public int FaxRecipientCount => FaxRecipientNumberList != null ? FaxRecipientNumberList.Count : 0;

        public int FaxCompletedPages { get; set ; }

        public long FaxCoverSheetIndex { get; set ; }

        public IList<string> FaxRecipientNameList => m_faxRecipientNameList ;
        
        public IList<string> FaxRecipientNumberList => m_faxRecipientNumberList ;
        
        public IList<string> FaxRecipientCompanyList => m_faxRecipientCompanyList ;
        
        public IList<string> FaxRecipientDepartmentList => m_faxRecipientDepartmentList ;
        
        public IList<long> FaxRecipientProtocolList => m_faxRecipientProtocolList ;

        #endregion

        #region [Field]

        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance() ;

        #endregion

        #region [Constructor]

        /// <summary>
        /// Strings start empty and lists start as empty collections, so callers can read them
        /// before any load; FaxSendCount starts at 1. The file path stays empty, so
        /// SetFilePathFromRoot must run before any loader.
        /// </summary>
        public CDtDbmItemInfo()
        {
            FaxOriginalCliendJobId = string.Empty;
            FaxFileName = string.Empty;
            FaxJhdId = string.Empty;
            FaxDocumentName = string.Empty;
            FaxUserName = string.Empty;
            FaxPrinterName = string.Empty;
            FaxMachineName = string.Empty;
            FaxCompletionTime = null;
            FaxLineName = string.Empty;
            FaxSendCount = 1;
            FaxCompletedPages = 0;
            m_faxRecipientNameList = new System.Collections.ObjectModel.Collection<string>();
            m_faxRecipientNumberList = new System.Collections.ObjectModel.Collection<string>();
            m_faxRecipientCompanyList = new System.Collections.ObjectModel.Collection<string>();
            m_faxRecipientDepartmentList = new System.Collections.ObjectModel.Collection<string>();
            m_faxRecipientProtocolList = new System.Collections.ObjectModel.Collection<long>();
        }
        
        public CDtDbmItemInfo( string i_filePath ) : this()
        {
            // Only the folder-derived fields are parsed here; the property files are not read
            // until one of the Set...Properties methods is called.
            setData( i_filePath );
        }
        #endregion

        #region [Member Function]

        internal string FilePath
        {
            get { return m_filePath ; }
        }
        
        public void SetFilePathFromRoot( string i_rootPath )
        {
            if ( string.IsNullOrEmpty( m_filePath ) )
            {
                try
                {
                    String folderDay = FaxSendDay.ToString( "00", CultureInfo.InvariantCulture );
                    if ( FaxFolderIndex > 0 )
                    {
                        // The day text is concatenated into the format string before the index is
                        // inserted; it is digits only, so it adds no format items.
                        folderDay = string.Format( CultureInfo.InvariantCulture, folderDay + "({0})", FaxFolderIndex );
                    }
                    m_filePath = Path.Combine( i_rootPath, FaxSendYear.ToString( "0000", CultureInfo.InvariantCulture ),
                                                           FaxSendMonth.ToString( "00", CultureInfo.InvariantCulture ),
                                                           folderDay,
                                                           FaxFileName );
                }
                catch ( ArgumentException e )
                {
                    s_log.LogErrorException( e );
                }
                catch ( FormatException fe )
                {
                    s_log.LogErrorException( fe );
                }
            }
        }

        public void SetModified()
        {
            try
            {
                // Uses the write time of the update (iwzu) companion file, not the image file.
                // Errors are logged and leave Modified unchanged.
                Modified = File.GetLastWriteTime( CDtFaxUpdateIwz.MakeIwzPathString( m_filePath ) ) ;
            }
            catch ( ArgumentException e )
            {
                s_log.LogErrorException( e );
            }
            catch ( IOException ioe )
            {
                s_log.LogErrorException( ioe );
            }
            catch ( UnauthorizedAccessException ue )
            {
                s_log.LogErrorException( ue );
            }
            catch ( NotSupportedException ne )
            {
                s_log.LogErrorException( ne );
            }
        } // SetModified()
        
        /// <summary>
        /// Loads all three property files in the order iwz, iwzl, iwzu, then stamps Modified. An
        /// empty iwz file throws from loadProperties before SetModified runs.
        /// </summary>
        public void SetAllProperties()
        {
            loadProperties( true, true, true );
            SetModified();
        }
        
        /// <summary>
        /// Runs the same load as SetAllProperties but leaves Modified as it was.
        /// </summary>
        public void SetAllPropertiesWithoutModified()
        {
            loadProperties( true, true, true );
        }
        
        /// <summary>
        /// Reads only the iwzu file first. If that leaves a non-empty protocol list, the iwzl file
        /// is read as well with the lock set, so its other values are applied but its protocol list
        /// cannot overwrite the one already held.
        /// </summary>
        public void SetUpdatableProperties()
        {
            loadProperties( false, false, true );
            if ( m_faxRecipientProtocolList.Count > 0 )
            {
                try
                {
                    m_faxRecipientProtocolListLock = true;
                    loadProperties( false, true, false );
                }
                finally
                {
                    // Cleared in finally so that a throwing load does not leave later loads unable
                    // to set the protocol list.
                    m_faxRecipientProtocolListLock = false;
                }
            }
        }
        
        /// <summary>
        /// Walks the path upward: the parent folder is the day (with an optional index), its parent
        /// is the month, and the next one up is the year. Example: ...\05\07(2)\a.TIFF gives day 7,
        /// month 5, folder index 2 and file name a.TIFF. Separate try blocks let later parts run
        /// after an earlier one fails, but a non-numeric year, month or day folder raises
        /// FormatException, which the first block does not catch.
        /// </summary>
        private void setData( string i_filePath )
        {
            m_filePath = i_filePath ;
            try
            {
                var folder = Path.GetDirectoryName( i_filePath ) ;
                if ( folder.EndsWith( FOLDER_INDEX_SUFFIX.ToString(), StringComparison.OrdinalIgnoreCase ) )
                {
                    // Cuts from the last '(' so that "07(2)" becomes "07" before the day is
                    // parsed. A name ending in ')' with no '(' makes Remove throw, and that is
                    // logged as an ArgumentException.
                    folder = folder.Remove( folder.LastIndexOf( FOLDER_INDEX_PREFIX ) ) ;
                }
                FaxSendDay = Convert.ToInt64( Path.GetFileName( folder ), CultureInfo.InvariantCulture );
                var monthFolder = Path.GetDirectoryName( folder ) ;
                FaxSendMonth = Convert.ToInt64( Path.GetFileName( monthFolder ), CultureInfo.InvariantCulture );
                var yearFolder = Path.GetDirectoryName( monthFolder ) ;
                FaxSendYear = Convert.ToInt64( Path.GetFileName( yearFolder ), CultureInfo.InvariantCulture );
            }
            catch ( ArgumentException e )
            {
                s_log.LogErrorException( e );
            }
            catch ( IOException e )
            {
                s_log.LogErrorException( e );
            }

            try
            {
                FaxFileName = Path.GetFileName( m_filePath ) ;
            }
            catch ( ArgumentException e )
            {
                s_log.LogErrorException( e );
            }

            // Reset before parsing, so a day folder without a suffix, or one whose index fails to
            // parse, ends with index 0.
            FaxFolderIndex = 0;

            try
            {
                var folder = Path.GetDirectoryName( m_filePath );
                if ( folder.EndsWith( FOLDER_INDEX_SUFFIX.ToString(), StringComparison.OrdinalIgnoreCase ) )
                {
                    // The index is the text between the last '(' and the last ')'; for "07(2)"
                    // that is "2".
                    var i = folder.LastIndexOf( FOLDER_INDEX_PREFIX ) + 1 ;
                    var lastp = folder.LastIndexOf( FOLDER_INDEX_SUFFIX ) ;
                    FaxFolderIndex = Convert.ToInt32( folder.Substring( i, lastp - i ), CultureInfo.InvariantCulture ) ;
                }
            }
            catch ( FormatException fe )
            {
                s_log.LogErrorException( fe );
            }
            catch ( ArgumentException e )
            {
                s_log.LogErrorException( e );
            }
        }
            
        /// <summary>
        /// Each flag selects one companion file: iwz, iwzl (list) or iwzu (update), each path
        /// derived from m_filePath. Their properties are appended in that order and applied in one
        /// pass, so when two files carry the same item, the later file's value wins.
        /// </summary>
        private void loadProperties( bool i_isIwzLoad, bool i_isIwzlLoad, bool i_isIwzuLoad )
        {
            var propertyList = new List< CDtItemProperty >() ;
            if( i_isIwzLoad )
            {
                var iwz = new CDtFaxIwz( CDtFaxIwz.MakeIwzPathString( m_filePath ), GetType() ) ;
                iwz.Load() ;
                var loadList = iwz.GetProperties() ;
                if ( loadList != null && loadList.Count == 0 )
                {
                    // An empty main iwz file aborts the whole load; empty iwzl or iwzu files are
                    // only logged.
                    throw CDtArgumentException.NewInstance( "iwz properties count is 0.", null ) ;
                }
                propertyList.AddRange( loadList ) ;
            }
            if( i_isIwzlLoad )
            {
                var file = CDtFaxListIwz.MakeIwzPathString( m_filePath ) ;
                CDtFaxIwz iwzl = new CDtFaxListIwz( file, GetType() ) ;
                iwzl.Load() ;
                var loadList = iwzl.GetProperties() ;
                if ( loadList != null && loadList.Count == 0 )
                {
                    s_log.LogError( "iwzl properties count is 0. File={0}", file );
                }
                propertyList.AddRange( loadList ) ;
            }
            if( i_isIwzuLoad )
            {
                var file = CDtFaxUpdateIwz.MakeIwzPathString( m_filePath ) ;
                CDtFaxIwz iwzu = new CDtFaxUpdateIwz( file, GetType() ) ;
                iwzu.Load() ;
                var loadList = iwzu.GetProperties() ;
                if ( loadList != null && loadList.Count == 0 )
                {
                    s_log.LogError( "iwzu properties count is 0. File={0}", file );
                }
                propertyList.AddRange( loadList ) ;
            }

            // set other properties
            foreach ( var property in propertyList )
            {
                // Null values are skipped, which keeps the constructor defaults or earlier values.
                if ( property.Value == null )
                {
                    continue ;
                }
                if (property.Item == "Selnevel.elroVo.FaxOriginalClientJobId")
                {
                    FaxOriginalCliendJobId = property.Value as string ;
                }
                else if ( property.Item == "Selnevel.elroVo.FaxJhdId" )
                {
                    FaxJhdId = property.Value as string ;
                }
                else
                {
                    // Both setters see every other property. Each ignores the names it does not
                    // handle, so no name is applied twice.
                    setHistoryProperties( property ) ;
                    setRecipientProperties( property ) ;
                }
            }
        }
        
        /// <summary>
        /// Routes one job-level property by name. String values that are null or of another type
        /// become empty strings. The count, type and send-time values are unboxed directly, so they
        /// must be stored as long or DateTime, or the cast throws InvalidCastException.
        /// </summary>
        private void setHistoryProperties( CDtItemProperty i_property )
        {
            if ( i_property == null )
            {
                return ;
            }
            if ( i_property.Item == "Selnevel.elroVo.FaxDocumentName" )
            {
                FaxDocumentName = i_property.Value as string ;
                if ( FaxDocumentName == null )
                {
                    FaxDocumentName = string.Empty ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxUserName" )
            {
                FaxUserName = i_property.Value as string ;
                if ( FaxUserName == null )
                {
                    FaxUserName = string.Empty ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxPrinterName" )
            {
                FaxPrinterName = i_property.Value as string ;
                if ( FaxPrinterName == null )
                {
                    FaxPrinterName = string.Empty ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxCoverSheetCount" )
            {
                FaxCoverSheetCount = (long)i_property.Value ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxDataCount" )
            {
                FaxDataCount = (long)i_property.Value ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxCoverSheetType" )
            {
                FaxCoverSheetType = (long)i_property.Value ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxSendTime" )
            {
                FaxSendTime = (DateTime)i_property.Value ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxCommEndTimeList" )
            {
                var value = i_property.Value as IList<DateTime?> ;
                if ( value != null )
                {
                    // Keeps the latest completion time, or null if any entry is still null.
                    FaxCompletionTime = convertToDateTime( value ) ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxMachineName" )
            {
                FaxMachineName = i_property.Value as string ;
                if ( FaxMachineName == null )
                {
                    FaxMachineName = string.Empty ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxImageSizeList" )
            {
                var value = i_property.Value as IList<long> ;
                if ( value != null )
                {
                    // Depends on FaxCoverSheetCount, so the result uses the cover-sheet count set
                    // by an earlier property in the list. If that property comes later or is
                    // absent, the count used is 0.
                    FaxImageSize = (int)CDtCommonFunctions.ConvertToPaperSize( value, Convert.ToInt32( FaxCoverSheetCount, CultureInfo.InvariantCulture ) ) ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxSendSettingsLineName" )
            {
                FaxLineName = i_property.Value as string ;
                if ( FaxLineName == null )
                {
                    FaxLineName = string.Empty ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxStatusList" )
            {
                var value = i_property.Value as IList<long> ;
                if ( value != null )
                {
                    FaxStatus = (int)CDtCommonFunctions.ConvertToStatus( value ) ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxSendCountList" )
            {
                var value = i_property.Value as IList<long> ;
                if ( value != null )
                {
                    // Takes the highest send count over all entries; the constructor's default of
                    // 1 stays if the property is missing.
                    FaxSendCount = getMaxCount( value ) ;
                }
            }
        }

        /// <summary>
        /// Recipient lists are replaced by the stored list. A value of another type sets the list
        /// to null, after which FaxRecipientCount reads 0. The protocol list is skipped while
        /// m_faxRecipientProtocolListLock is set.
        /// </summary>
        private void setRecipientProperties( CDtItemProperty i_property )
        {
            if ( i_property == null )
            {
                return ;
            }
            if ( i_property.Item == "Selnevel.elroVo.FaxRecipientNameList" )
            {
                m_faxRecipientNameList = i_property.Value as IList<string> ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxRecipientNumberList" )
            {
                m_faxRecipientNumberList = i_property.Value as IList<string> ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxRecipientCompanyList" )
            {
                m_faxRecipientCompanyList = i_property.Value as IList<string> ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxRecipientDepartmentList" )
            {
                m_faxRecipientDepartmentList = i_property.Value as IList<string> ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxRecipientProtocolList" && !m_faxRecipientProtocolListLock )
            {
                m_faxRecipientProtocolList = i_property.Value as IList<long> ;
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxRecipientCoverSheetIndexList" )
            {
                var value = i_property.Value as IList<long> ;
                if ( value != null && value.Count > 0 )
                {
                    // Keeps the last entry; an empty list leaves the previous index.
                    FaxCoverSheetIndex = value[ value.Count - 1 ] ;
                }
            }
            else if ( i_property.Item == "Selnevel.elroVo.FaxCompletedPagesList" )
            {
                var value = i_property.Value as IList<long> ;
                if ( value != null )
                {
                    // Takes the smallest completed-page count across the entries; an empty list
                    // yields int.MaxValue.
                    FaxCompletedPages = getMinCount( value ) ;
                }
            }
        }

        /// <summary>
        /// Returns the latest time only when every entry has a value. Example: [t1, t2] with t2
        /// later gives t2, while [t1, null] gives null at once. An empty list also gives null.
        /// </summary>
        static private DateTime? convertToDateTime( IList< DateTime? > i_dateTimeList )
        {
            if ( i_dateTimeList == null )
            {
                throw new ArgumentNullException( "i_dateTimeList" );
            }

            DateTime? maxTime = null;
            foreach ( var time in i_dateTimeList )
            {
                if ( time.HasValue )
                {
                    if ( maxTime.HasValue )
                    {
                        maxTime = maxTime.Value.CompareTo( time.Value ) < 0 ? time : maxTime;
                    }
                    else
                    {
                        maxTime = time;
                    }
                }
                else
                {
                    maxTime = null;
                    break;
                }
            }
            return maxTime;
        }
        
        /// <summary>
        /// Starts from 0, so an empty list, or one with only negative values, gives 0. Example: [1,
        /// 3, 2] gives 3. Each kept value is narrowed to int.
        /// </summary>
        static private int getMaxCount( IList< long > i_countList )
        {
            if ( i_countList == null )
            {
                throw new ArgumentNullException( "i_countList" );
            }

            var max = 0;
            foreach ( var count in i_countList )
            {
                if ( max < count )
                {
                    max = (int)count;
                }
            }
            return max;
        }

        /// <summary>
        /// Starts from int.MaxValue, which is what an empty list returns. Example: [5, 2, 4] gives
        /// 2.
        /// </summary>
        static private int getMinCount( IList< long > i_countList )
        {
            if ( i_countList == null )
            {
                throw new ArgumentNullException( "i_countList" );
            }

            var min = int.MaxValue;
            foreach ( var count in i_countList )
            {
                if ( min > count )
                {
                    min = (int)count;
                }
            }
            return min;
        }
        #endregion
        
        #region [Instance Variable]

        /// <summary>
        /// Set only during the second load in SetUpdatableProperties, to keep
        /// setRecipientProperties from replacing the protocol list.
        /// </summary>
        private bool m_faxRecipientProtocolListLock ;
        /// <summary>
        /// Empty until the path constructor or SetFilePathFromRoot sets it; all companion-file
        /// lookups derive from it.
        /// </summary>
        private string m_filePath = string.Empty;
        private IList< string > m_faxRecipientNameList ;
        private IList< string > m_faxRecipientNumberList ;
        private IList< string > m_faxRecipientCompanyList ;
        private IList< string > m_faxRecipientDepartmentList ;
        private IList< long > m_faxRecipientProtocolList ;
        private DateTime m_modified = DateTime.MinValue;
        
        #endregion
    }
}
