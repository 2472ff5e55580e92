using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Therefore;

namespace Selnevel.elroVo.Common.Therefore {
    /// <summary>
    /// Define of API in Therefore's utility function common method.
    /// </summary>
    public static class CDtThereforeUtility {

        #region Private Constants

        /// <summary>
        /// Message string of parameter ( NULL ).
        /// </summary>
        private const string MS_PARAMETER_NULL = "Prameter is null.";

        /// <summary>
        /// Message string of parameter ( Not absolute path ).
        /// </summary>
        private const string MS_PARAMETER_PATH_ABSOLUTE_ERROR = "Path is not Absolute path.";

        /// <summary>
        /// Message string of parameter ( This folder is not allowed delete. )
        /// </summary>
        private const string MS_PARAMETER_PATH_DELETEAPATH_ERROR = "ParentDirectory is not included in deleteDirectory or included invalid character.";

        /// <summary>
        /// Message string of parameter ( Path is too long. )
        /// </summary>
        private const string MS_PARAMETER_PATH_MAXLENGTH_ERROR = "Path is too long.";

        /// <summary>
        /// Retry counts when creating process.
        /// </summary>
        private const int MAX_CREATE_RETRY_COUNT = 10000;

        /// <summary>
        /// Retry counts when delete process.
        /// </summary>
        private const int MAX_DELETE_RETRY_COUNT = 10;

        /// <summary>
        /// Retry counts when move process.
        /// </summary>
        private const int MAX_MOVE_RETRY_COUNT = 10;

        /// <summary>
        /// Retry wait time.
        /// </summary>
        private const int RETRY_WAIT_TIME = 100;

        /// <summary>
        /// XML extension.
        /// </summary>
        private const string XML_EXTENSION = ".xml";

        /// <summary>
        /// Therefore work directory name.
        /// </summary>
        private const string THEREFORE_DIRECTORY = "Therefore";

        /// <summary>
        /// Unique folder name character number of digits.
        /// </summary>
        private const int UNIQUE_FOLDER_NAME_LENGTH = 4;

        /// <summary>
        /// XML file name character number of digits.
        /// </summary>
        private const int XML_FILE_NAME_LENGTH = 8;

        /// <summary>
        /// Maximum value of character number of path .
        /// </summary>
        private const int MAX_FILEPATH_LENGTH = 220;

        /// <summary>
        /// Minimum file name that don't need restriction check.
        /// </summary>
        private const string MINIMUM_FILE_NAME = "a";

        /// <summary>
        /// PDF extension.
        /// </summary>
        private const string PDF_EXTENTION = ".pdf";

        /// <summary>
        /// iWb extension.
        /// </summary>
        private const string IWB_EXTENTION = ".iwb";

        /// <summary>
        /// Resource name of the name restriction data.
        /// </summary>
        private const string RESTRICT_FILE_DIR = "Selnevel.elroVo.Common.Therefore.NameRestrict.xml";

        /// <summary>
        /// Log level of comment.
        /// </summary>
        private const uint LOG_LEVEL_COMMENT = 0xFFFF;

        /// <summary>
        /// Log message when IO exception occurred.
        /// </summary>
        private const string LOG_IO_EXCEPTION_OCCUR = "IOException occurred.";

        #endregion

        #region Private Fields

        /// <summary>
        /// Name restriction data class.
        /// </summary>
        private static CDtRestrictData s_restrictData;

        #endregion

        #region Public Methods

        /// <summary>
        /// Therefore work directory path get method.
        /// </summary>
        /// <returns>Get Therefore work directory path result.</returns>
        public static string GetThereforeDirectoryPath() {
            // This method only builds a candidate path. Nothing is created and existence is not
            // checked, unlike in CreateThereforeDirectory.
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );

                // Get directory path where "Therefore" folder is in. (ex C:\Users\user\AppData\Local)
                string localAppDataPath = CIwAppEnvironment.GetLocalAppDataPath( THEREFORE_DIRECTORY );

                // Get created character string.
                string uniquefolderName = createUniqueName( UNIQUE_FOLDER_NAME_LENGTH );

                // Acquire path of Therefore working directory (ex. C:\Users\user\AppData\Local\Therefore\{Unique character string})
                return Path.Combine( localAppDataPath, uniquefolderName );
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Therefore work directory creation method.
        /// A unique directory name is tried up to the retry count; the first name that does not exist yet is created.
        /// </summary>
        /// <returns>Created directory.</returns>
        public static string CreateThereforeDirectory() {
            string localAppThereforeDirectoryPath = null;

            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );

                // Get directory path where "Therefore" folder is in. (ex C:\Users\user\AppData\Local)
                string localAppDataPath = CIwAppEnvironment.GetLocalAppDataPath( THEREFORE_DIRECTORY );

                // Up to 10,000 random four-character names are tried out of 65,536 possible, and
                // the first name that does not exist is created.
                for( int i = 0; i < MAX_CREATE_RETRY_COUNT; i++ ) {
                    // Get created character string.
                    string uniquefolderName = createUniqueName( UNIQUE_FOLDER_NAME_LENGTH );
                    // Create directory name.
                    localAppThereforeDirectoryPath = Path.Combine( localAppDataPath, uniquefolderName );

                    // If a directory with the same name doesn't exist, directory name confirmation completes.
                    if( !Directory.Exists( localAppThereforeDirectoryPath ) ) {
                        // Create directory.
                        Directory.CreateDirectory( localAppThereforeDirectoryPath );
                        break;
                    }
                }

                // Return directory path.
                return localAppThereforeDirectoryPath;
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Therefore work directory remove method.
        /// (Deletion is retried on IOException.)
        /// </summary>
        /// <param name="i_deleteDirectoryPath">Path of the directory which will be deleted.</param>
        public static void DeleteThereforeDirectory( string i_deleteDirectoryPath ) {
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_deleteDirectoryPath );

                // Validate directory path to delete.
                if ( string.IsNullOrEmpty( i_deleteDirectoryPath ) ) {
                    // An empty string is rejected the same way as null, both with
                    // ArgumentNullException.
                    throw new ArgumentNullException( "i_deleteDirectoryPath", MS_PARAMETER_NULL );
                }

                // Get <Therefore> folder's Path.
                string localAppThereforeDirectoryPath = CIwAppEnvironment.GetLocalAppDataPath( THEREFORE_DIRECTORY );

                // If i_deleteDirectory is not included in the designated folder, exception occurs.
                string fullDeletePath = Path.GetFullPath( i_deleteDirectoryPath ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
                string fullThereforePath = Path.GetFullPath( localAppThereforeDirectoryPath ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
                if( !string.Equals( fullDeletePath, fullThereforePath, StringComparison.OrdinalIgnoreCase )
                  && !fullDeletePath.StartsWith( fullThereforePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase ) ) {
                    throw new ArgumentException( MS_PARAMETER_PATH_DELETEAPATH_ERROR );
                }

                // An IOException is retried up to 10 attempts, 100 ms apart, about one second in
                // all. Any other exception is logged and rethrown at once.
                for ( int retryCount = 0; retryCount < MAX_DELETE_RETRY_COUNT; retryCount++ ) {
                    try {
                        // When directory which is target of delete is existing, delete it.
                        if ( Directory.Exists( i_deleteDirectoryPath ) ) {
                            // The whole tree is deleted recursively, and a directory that is
                            // already gone counts as success.
                            Directory.Delete( i_deleteDirectoryPath, true );
                        }
                        return;
                    }
                    catch ( IOException ) {
                        // Output IO exception log.
                        CDtDefines.Logger.LogComment( LOG_LEVEL_COMMENT, LOG_IO_EXCEPTION_OCCUR );
                        // Wait about time defined.
                        Thread.Sleep( RETRY_WAIT_TIME );

                        if ( MAX_DELETE_RETRY_COUNT - 1 == retryCount ) {
                            throw;
                        }
                    }
                    catch ( Exception exception ) {
                        // Output exception log.
                        CDtDefines.Logger.LogErrorException( exception );
                        throw;
                    }
                }
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Therefore work's file move method.
        /// (Moving is retried on IOException.)
        /// </summary>
        /// <param name="i_srcFilePath">Src directory path.</param>
        /// <param name="i_destFilePath">Dest directory path.</param>
        public static void MoveThereforeFile( string i_srcFilePath, string i_destFilePath ) {
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_srcFilePath, i_destFilePath );

                // Validate file paths to move.
                if ( string.IsNullOrEmpty( i_srcFilePath ) ) {
                    throw new ArgumentNullException( "i_srcFilePath", MS_PARAMETER_NULL );
                }
                if ( string.IsNullOrEmpty( i_destFilePath ) ) {
                    throw new ArgumentNullException( "i_destFilePath", MS_PARAMETER_NULL );
                }

                // Get <Therefore> folder's Path.
                string localAppThereforeDirectoryPath = CIwAppEnvironment.GetLocalAppDataPath( THEREFORE_DIRECTORY );

                // If a path is not included in the designated folder, exception occurs.
                if( !i_srcFilePath.StartsWith( localAppThereforeDirectoryPath, StringComparison.OrdinalIgnoreCase )
                  || !i_destFilePath.StartsWith( localAppThereforeDirectoryPath, StringComparison.OrdinalIgnoreCase )) {
                    throw new ArgumentException( MS_PARAMETER_PATH_DELETEAPATH_ERROR );
                }

                // File.Move also raises IOException when the destination already exists. That case
                // is retried the same way until the tenth attempt rethrows.
                for( int retryCount = 0; retryCount < MAX_MOVE_RETRY_COUNT; retryCount++ ) {
                    try {
                        // Move file.
                        File.Move( i_srcFilePath, i_destFilePath );
                        break;
                    }
                    catch( IOException ) {
                        // Output IO exception log.
                        CDtDefines.Logger.LogComment( LOG_LEVEL_COMMENT, LOG_IO_EXCEPTION_OCCUR );
                        // Wait about time defined.
                        Thread.Sleep( RETRY_WAIT_TIME );

                        if( MAX_MOVE_RETRY_COUNT - 1 == retryCount ) {
                            throw;
                        }
                    }
                    catch( Exception exception ) {
                        // Output exception log.
                        CDtDefines.Logger.LogErrorException( exception );
                        throw;
                    }
                }
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Directory creation method.
        /// A unique directory name is tried up to the retry count; the first name that does not exist yet is created.
        /// </summary>
        /// <param name="i_targetDirectoryPath">Work directory path.</param>
        /// <returns>Created directory.</returns>
        public static string CreateDirectory( string i_targetDirectoryPath ) {
            string createDirectoryResult = null;

            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_targetDirectoryPath );

                // Validate directory path to create.
                if ( string.IsNullOrEmpty( i_targetDirectoryPath ) ) {
                    throw new ArgumentNullException( "i_targetDirectoryPath", MS_PARAMETER_NULL );
                }
                // Relative paths are rejected, so the folder is never created under the current
                // working directory.
                if ( !Path.IsPathRooted( i_targetDirectoryPath ) ) {
                    throw new ArgumentException( MS_PARAMETER_PATH_ABSOLUTE_ERROR );
                }

                // Up to 10,000 random four-character names are tried out of 65,536 possible, and a
                // name is created only if it does not exist yet.
                for ( int retryCount = 0; retryCount < MAX_CREATE_RETRY_COUNT; retryCount++ ) {
                    // Acquire file name.
                    string uniquefolderName = createUniqueName( UNIQUE_FOLDER_NAME_LENGTH );
                    // Create new path.
                    createDirectoryResult = Path.Combine( i_targetDirectoryPath, uniquefolderName );

                    // If a directory with the same name doesn't exist, directory name confirmation completes.
                    if ( !Directory.Exists( createDirectoryResult ) ) {
                        // Create directory.
                        Directory.CreateDirectory( createDirectoryResult );
                        break;
                    }
                }

                // Return directory path.
                return createDirectoryResult;
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Directory remove method.
        /// (Deletion is retried on IOException.)
        /// </summary>
        /// <param name="i_deleteDirectoryPath">Path of the directory which will be deleted.</param>
        /// <param name="i_parentDirectoryPath">Path of the directory to be deleted.</param>
        /// <returns>Return whether process completed.</returns>
        public static bool DeleteDirectory( string i_deleteDirectoryPath, string i_parentDirectoryPath ) {
            bool operationResult = false;

            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_deleteDirectoryPath, i_parentDirectoryPath );

                // Validate directory path to delete.
                if ( string.IsNullOrEmpty( i_deleteDirectoryPath ) ) {
                    throw new ArgumentNullException( "i_deleteDirectoryPath", MS_PARAMETER_NULL );
                }
                if ( !Path.IsPathRooted( i_deleteDirectoryPath ) ) {
                    throw new ArgumentException( MS_PARAMETER_PATH_ABSOLUTE_ERROR );
                }
                // A null parent skips the containment check, so any rooted path is accepted for
                // deletion.
                if ( i_parentDirectoryPath != null ) {
                    if ( !Path.IsPathRooted( i_parentDirectoryPath ) ) {
                        throw new ArgumentException( MS_PARAMETER_PATH_ABSOLUTE_ERROR );
                    }
                    if ( !i_deleteDirectoryPath.StartsWith( i_parentDirectoryPath, StringComparison.OrdinalIgnoreCase ) ) {
                        throw new ArgumentException( MS_PARAMETER_PATH_DELETEAPATH_ERROR );
                    }
                }


                // The same retry rule as DeleteThereforeDirectory applies: true after a successful
                // delete, otherwise the exception propagates.
                for ( int retryCount = 0; retryCount < MAX_DELETE_RETRY_COUNT; retryCount++ ) {
                    try {
                        // When directory which is target of delete is existing, delete it.
                        if ( Directory.Exists( i_deleteDirectoryPath ) ) {
                            Directory.Delete( i_deleteDirectoryPath, true );
                        }
                        return true;
                    }
                    catch ( IOException ) {
                        // Output IO exception log.
                        CDtDefines.Logger.LogComment( LOG_LEVEL_COMMENT, LOG_IO_EXCEPTION_OCCUR );
                        // Wait about time defined.
                        Thread.Sleep( RETRY_WAIT_TIME );

                        if ( MAX_DELETE_RETRY_COUNT - 1 == retryCount ) {
                            throw;
                        }
                    }
                    catch ( Exception exception ) {
                        // Output exception log.
                        CDtDefines.Logger.LogErrorException( exception );
                        throw;
                    }
                }

                return operationResult;
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Unique XML file name creation method.
        /// </summary>
        /// <returns>Xml file name created randomly.</returns>
        public static string CreateUniqueXMLFileName() {
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );

                // The first eight characters of the GUID string are all hex digits, so the name
                // has the form "xxxxxxxx.xml".
                return createUniqueName( XML_FILE_NAME_LENGTH ) + XML_EXTENSION;
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Exception trial method at the time of initialization process.
        /// Use : It confirms whether Therefore functions.
        /// </summary>
        /// <returns>Returns whether Therefore can be used.</returns>
        public static bool CheckThereforeVersion() {
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );

                // Check whether the Therefore category type can be acquired.
                CDtCategory.GetCDtCategoryInstanceType();

                return true;
            }
            catch ( CDtThereforeException exception ) {
                // When exception is not "Therefore not exist", output error.
                if( exception.ErrorCode != CDtThereforeException.ErrorKind.THEREFORE_NOT_INSTALLED) {
                    // Therefore not being installed is an expected outcome, so only other failures
                    // are logged as errors. Every failure returns false.
                    CDtDefines.Logger.LogErrorException( exception );
                }

                return false;
            }
            catch( Exception exception) {
                // Output exception log.
                CDtDefines.Logger.LogErrorException( exception );

                return false;
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, null, null );
            }
        }

        /// <summary>
        /// Download file rename method (Objects target is 1 item only).
        /// </summary>
        /// <param name="i_downloadResult">Download result.</param>
        /// <param name="i_destinationDirectory">Move destination directory.</param>
        /// <returns>File path after moving process.</returns>
        public static ICollection<string> RenameDownloadedThereforeFiles( Dictionary<string, string> i_downloadResult, string i_destinationDirectory ) {
            // The single result is wrapped under key 0 so that both overloads share the same loop.
            return RenameDownloadedThereforeFiles( new Dictionary<int, Dictionary<string, string>> { { 0, i_downloadResult } }, i_destinationDirectory );
        }

        /// <summary>
        /// Download file rename method (multiple items).
        /// </summary>
        /// <param name="i_downloadResultList">Download result (multiple items).</param>
        /// <param name="i_destinationDirectory">Move destination directory.</param>
        /// <returns>File path after moving process.</returns>
        public static ICollection<string> RenameDownloadedThereforeFiles( IDictionary<int, Dictionary<string, string>> i_downloadResultList, string i_destinationDirectory ) {
            List<string> moveFileList = new List<string>();
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( typeof( CDtThereforeUtility ).Name + CIwLogger.WORD_DOT + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name ),
                                                    "Argument1 = {0} : Argument2 = {1}", i_downloadResultList, i_destinationDirectory );

                // Validate download result.
                if ( i_downloadResultList == null ) {
                    // Null is rejected, while an empty dictionary returns an empty list. A null or
                    // relative destination is rejected by CreateDirectory only once a file is
                    // processed.
                    throw new ArgumentNullException( "i_downloadResultList" );
                }

                // Move file.
                bool isAddressMaxLengthOver = false;
                // The Key of each inner entry is the downloaded source file path, and the Value is
                // the file name it receives.
                foreach( KeyValuePair<int, Dictionary<string, string>> downloadResult in i_downloadResultList ) {
                    foreach( KeyValuePair<string, string> singledownloadResult in downloadResult.Value ) {
                        // Directory creation.
                        string directoryPath = CreateDirectory( i_destinationDirectory );

                        var fileName = singledownloadResult.Value;
                        var targetPath = Path.Combine( directoryPath, fileName );
                        // The check runs on the full target path, so the depth of the generated
                        // folder counts toward the limit.
                        if( !fileNameCheck( targetPath, out isAddressMaxLengthOver ) ) {
                            // It throws an exception if the file name path has an error.
                            throw new CDtThereforeInvalidPathException( "invalid path." );
                        }

                        // Only a path that is too long is shortened. Every other restriction
                        // failure has already thrown above.
                        if( isAddressMaxLengthOver ) {
                            targetPath = reduceFileNamePath( directoryPath, fileName );
                        }
                        // Move process.
                        MoveThereforeFile( singledownloadResult.Key, targetPath );

                        // Setting of process result.
                        moveFileList.Add( targetPath );
                    }
                }

                return moveFileList;
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( typeof( CDtThereforeUtility ).Name + CIwLogger.WORD_DOT + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name ), "Return = {0}", moveFileList );
            }
        }

        /// <summary>
        /// Decide Therefore downloaded files launch type (Objects target is 1 item only).
        /// </summary>
        /// <param name="i_downloadResult">Download result.</param>
        /// <returns>DtT4LaunchType.</returns>
        public static DtT4LaunchType GetThereforeDownloadedFilesLaunchType( Dictionary<string, string> i_downloadResult ) {
            // The single result is wrapped under key 0 so that the multi-item rules apply.
            return GetThereforeDownloadedFilesLaunchType( new Dictionary<int, Dictionary<string, string>> { { 0, i_downloadResult } } );
        }

        /// <summary>
        /// Decide Therefore downloaded files launch type (multiple items).
        /// </summary>
        /// <param name="i_downloadResultList">Download result (multiple items).</param>
        /// <returns>DtT4LaunchType.</returns>
        public static DtT4LaunchType GetThereforeDownloadedFilesLaunchType( IDictionary<int, Dictionary<string, string>> i_downloadResultList ) {
            // Import is the result in every case except exactly one file with a .pdf or .iwb
            // extension.
            var downloadedFilesLaunchType = DtT4LaunchType.Import;
            try {
                // Method function start log.
                CDtDefines.Logger.LogFunctionStart( typeof( CDtThereforeUtility ).Name + CIwLogger.WORD_DOT + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name ), "Argument1 = {0}", i_downloadResultList );

                // Validate download result.
                if ( i_downloadResultList == null ) {
                    throw new ArgumentNullException( "i_downloadResultList" );
                }

                // Zero result groups, or two or more, always import.
                if( i_downloadResultList.Count != 1 ) {
                    return downloadedFilesLaunchType;
                }

                var downloadResult = i_downloadResultList.First();
                var singledownloadResult = downloadResult.Value;
                // The single group must itself hold exactly one file, so an empty group also
                // imports.
                if( singledownloadResult.Count() != 1 ) {
                    return downloadedFilesLaunchType;
                }

                // The comparison ignores case, so "Report.PDF" opens directly. A name without an
                // extension yields an empty string and imports.
                var extension = Path.GetExtension( singledownloadResult.First().Value );
                if( string.Compare( extension, PDF_EXTENTION, StringComparison.OrdinalIgnoreCase ) == 0 ||
                    string.Compare( extension, IWB_EXTENTION, StringComparison.OrdinalIgnoreCase ) == 0 ) {
                    // If a single PDF or iWb file has been downloaded, It will open with an external application (application that is set as a default of the OS).
                    downloadedFilesLaunchType = DtT4LaunchType.Open;
                }
            }
            finally {
                // Method end log.
                CDtDefines.Logger.LogFunctionEnd( typeof( CDtThereforeUtility ).Name + CIwLogger.WORD_DOT + CIwLogger.GetMethodName( MethodBase.GetCurrentMethod().Name ), "Return = {0}", downloadedFilesLaunchType );
            }
            return downloadedFilesLaunchType;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Directory or file name character generation method.
        /// </summary>
        /// <param name="i_len">Length.</param>
        /// <returns>String which is in the guid decided.</returns>
        private static string createUniqueName( int i_len ) {
            // Guid.ToString() gives hex digits with the first hyphen at index 8, so any length up
            // to 8 yields only hex digits. Length 4 gives one of 65,536 names. A length above 36
            // throws ArgumentOutOfRangeException.
            return Guid.NewGuid().ToString().Substring( 0, i_len );
        }

        /// <summary>
        /// Check the target path with the name restriction data loaded from the embedded resource.
        /// The restriction data is loaded once and kept.
        /// </summary>
        /// <param name="i_targetPath">The target path.</param>
        /// <param name="i_isAddressMaxLengthOver">IsAddressMaxLengthOver Flag.</param>
        /// <returns>Is the name correct.</returns>
        private static bool fileNameCheck( string i_targetPath, out bool i_isAddressMaxLengthOver ) {
            bool isNameCorrect = true;
            // The out flag stays false unless the length exception occurs, and it is reset on
            // every call.
            i_isAddressMaxLengthOver = false;
            try {
                // The data is loaded on first use. If loading fails, the field stays null and the
                // next call tries again.
                if( s_restrictData == null ) {
                    using( TextReader sr = new StreamReader( Assembly.GetAssembly( typeof( CDtThereforeUtility ) ).GetManifestResourceStream( RESTRICT_FILE_DIR ) ) ) {
                        XDocument jsonDocument = XDocument.Load( sr, LoadOptions.PreserveWhitespace );
                        // XDocument.ToString omits the XML declaration, so it is prepended here. A
                        // resource without a declaration throws at this line, and every name is
                        // then rejected.
                        s_restrictData = new CDtRestrictData( jsonDocument.Declaration.ToString() + jsonDocument.ToString() );
                    }
                }
                // CDtAddressMaxLengthOverException still counts as a valid name and only raises
                // the length flag. Any other exception, including a failed resource load, makes
                // the name invalid.
                s_restrictData.FileNameCheck( i_targetPath );
            }
            catch( CDtAddressMaxLengthOverException ) {
                // The path is too long.
                // (The file name is reduced afterwards.)
                i_isAddressMaxLengthOver = true;
            }
            catch( Exception ) {
                isNameCorrect = false;
            }

            return isNameCorrect;
        }

        /// <summary>
        /// Reduce and returns the length of the file name path.
        /// The file name is shortened to [maximum path length - file extension - directory path] characters.
        /// </summary>
        /// <param name="i_directoryPath">Folder name to be saved.</param>
        /// <param name="i_fileName">File name containing the extension.</param>
        /// <returns>Path of the file.</returns>
        private static string reduceFileNamePath( string i_directoryPath, string i_fileName ) {
            string reduceFileName = null;
            int addChar = 0;

            if ( string.IsNullOrEmpty( i_directoryPath ) ) {
                throw new ArgumentNullException( "i_directoryPath", MS_PARAMETER_NULL );
            }
            if ( string.IsNullOrEmpty( i_fileName ) ) {
                throw new ArgumentNullException( "i_fileName", MS_PARAMETER_NULL );
            }
            var extension = Path.GetExtension( i_fileName );
            // If even a minimum file name is too long, throws a path length exception.
            if(Path.Combine( i_directoryPath, MINIMUM_FILE_NAME + extension ).Length >  MAX_FILEPATH_LENGTH) {
                throw new PathTooLongException( MS_PARAMETER_PATH_MAXLENGTH_ERROR );
            }

            // Directory path determine the end character (File name not being added end of the path)
            if( !i_directoryPath.EndsWith( Path.DirectorySeparatorChar.ToString(), StringComparison.CurrentCultureIgnoreCase ) ) {
                addChar += Path.DirectorySeparatorChar.ToString().Length;
            }

            // Example: a 200-character directory with no trailing separator and ".pdf" leave 220 -
            // 200 - 4 - 1 = 15 characters. A 30-character name is cut to its first 15 and ".pdf"
            // is appended, so the path is exactly 220 long.
            var length = MAX_FILEPATH_LENGTH - i_directoryPath.Length - extension.Length - addChar;
            if( i_fileName.Length > length ) {
                // Reduced in Names of Files
                reduceFileName = i_fileName.Substring( 0, length );
            }
            else {
                // Names of Files is changed WITH OUT an extension
                reduceFileName = Path.GetFileNameWithoutExtension( i_fileName );
            }

            // Directory path determine the end character (Add '\' to the end of the path)
            if( i_directoryPath.EndsWith( Path.VolumeSeparatorChar.ToString(), StringComparison.CurrentCultureIgnoreCase ) ) {
                i_directoryPath += Path.DirectorySeparatorChar.ToString();
            }

            return Path.Combine( i_directoryPath, reduceFileName + extension );
        }

        #endregion

    }
}
