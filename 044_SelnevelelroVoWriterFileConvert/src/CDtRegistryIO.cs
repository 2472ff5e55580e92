/*
 * Classifies a file as a Word, Excel or PowerPoint document by following the Windows registry from
 * its extension to the local COM server executable that opens it. GetOfficeDocumentType reads the
 * extension's class name from HKEY_CLASSES_ROOT, and getRegDataLocalServerPath turns a class name
 * into a server executable path through its CLSID and LocalServer32 keys, falling back to the
 * Wow6432Node branch. isDataFileMSOffice resolves the same kind of path for a fixed application
 * class name and compares the two, trying Word, Excel and PowerPoint in turn. When none matches,
 * the extension is handed to CDtStoreAppFileAssociation as a second source. All registry reads go
 * through getRegistryData, which opens and closes one key per call.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using Microsoft.Win32;
using Selnevel.elroVo.Common.Utility;


namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>레지스트리 Class 입니다.</summary>
    internal static class CDtRegistryIO
    {
        #region Defines

        /// <summary>
        /// 키 이름
        /// </summary>
        private const string DEF_REGKEY_CLSID = @"CLSID";

        /// <summary>
        /// 키 이름
        /// </summary>
        private const string DEF_REGKEY_LOCALSERVER32 = @"LocalServer32";

        /// <summary>
        /// 키 이름
        /// </summary>
        private const string DEF_REGKEY_WOW6432NODE = @"Wow6432Node";

        /// <summary>
        /// 기본 값
        /// </summary>
        private const string DEF_ENTRY_STANDARD = @"";

        #endregion
        #region Methods

        /// <summary>
        /// OFFICE의 파일 형식을 확인합니다.
        /// </summary>
        /// <param name="i_filePath">파일 경로를 설정합니다.</param>
        /// <returns>Word, Excel, Power point, Other, NotSupported 중 하나로 판단하여 리턴합니다.</returns>
        internal static DtDocumentType GetOfficeDocumentType(string i_filePath)
        {
            string _className = null;
            string _applicationPath = null;
            // Starts as NotSupported, which is what the caller gets for a null or empty path or
            // for a path without an extension.
            DtDocumentType _returnValue = DtDocumentType.NotSupported;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Argument1 = {0}", i_filePath);

                if (string.IsNullOrEmpty(i_filePath) == false)
                {
                    try
                    {
                        // Path.GetExtension keeps the leading dot, e.g. "C:\docs\a.docx" gives
                        // ".docx", which is the form the key under HKEY_CLASSES_ROOT is looked up
                        // by; a name without an extension gives an empty string and the method
                        // returns NotSupported.
                        string _extension = Path.GetExtension(i_filePath);
                        if (string.IsNullOrEmpty(_extension) == false)
                        {
                            // From here on any file with an extension counts as Other unless a
                            // later check recognises it, so an unassociated extension returns
                            // Other rather than NotSupported.
                            _returnValue = DtDocumentType.Other;

                            // class name query
                            _className = getRegistryData(DtRootRegistryKeys.HKeyClassesRoot, _extension, DEF_ENTRY_STANDARD);
                            // A missing key, a non-string value or a swallowed registry error all
                            // give null here, which skips the COM lookups and goes straight to the
                            // store app check.
                            if (string.IsNullOrEmpty(_className) == false)
                            {
                                // application path query
                                _applicationPath = getRegDataLocalServerPath(_className);
                                // The file's server path is compared with each application's own
                                // registered server path in the order Word, Excel, PowerPoint, and
                                // the first match decides the type.
                                if (string.IsNullOrEmpty(_applicationPath) == false)
                                {
                                    // isDataFileMSOffice repeats the whole CLSID walk for the
                                    // fixed class name on each call, so up to three further
                                    // registry walks are made per file.
                                    bool _isDataFileMSOffice = isDataFileMSOffice("Word.Application", _applicationPath);
                                    if (_isDataFileMSOffice == true)
                                    {
                                        _returnValue = DtDocumentType.Word;
                                    }
                                    else
                                    {
                                        _isDataFileMSOffice = isDataFileMSOffice("Excel.Application", _applicationPath);
                                        if (_isDataFileMSOffice == true)
                                        {
                                            _returnValue = DtDocumentType.Excel;
                                        }
                                        else
                                        {
                                            _isDataFileMSOffice = isDataFileMSOffice("Powerpoint.Application", _applicationPath);
                                            if (_isDataFileMSOffice == true)
                                            {
                                                _returnValue = DtDocumentType.PowerPoint;
                                            }
                                        }
                                    }
                                }
                            }

                            // Other is still set both when the registry chain stopped partway and
                            // when it completed without matching any of the three applications;
                            // the store app association receives the same extension in both cases.
                            if (_returnValue == DtDocumentType.Other) // StoreApp Condition Check
                            {
                                DtStoreAppDocumentType _storeAppRetValue = CDtStoreAppFileAssociation.GetDocumentType(_extension);
                                // Any store app result not listed below leaves _returnValue at
                                // Other.
                                switch(_storeAppRetValue)
                                {
                                    case DtStoreAppDocumentType.Word:
                                        _returnValue = DtDocumentType.Word;
                                        break;

                                    case DtStoreAppDocumentType.Excel:
                                        _returnValue = DtDocumentType.Excel;
                                        break;

                                    case DtStoreAppDocumentType.PowerPoint:
                                        _returnValue = DtDocumentType.PowerPoint;
                                        break;

                                    case DtStoreAppDocumentType.UnKnown:
                                        _returnValue = DtDocumentType.Other;
                                        break;
                                }
                            }

                        }
                    }
                    catch (Exception _exception)
                    {
                        // The inner handler logs and rethrows, and the outer handler below
                        // swallows the exception, so the caller receives whatever value had been
                        // set before the throw, such as Other.
                        CDtDefines.LOGGER.LogErrorException(_exception);
                        throw;
                    }
                }
            }
            catch (Exception _exception)
            {
                // Nothing is rethrown from here, so lookup failures do not reach the caller; the
                // returned value reflects how far the checks got.
                CDtDefines.LOGGER.LogErrorException(_exception);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Return = {0}", _returnValue);
            }
            return _returnValue;
        } 

        /// <summary>
        /// 레지스트리에서 데이터를 읽어들임
        /// </summary>
        /// <param name="i_keyHandle"> 키 핸들을 설정합니다.</param>
        /// <param name="i_subKey">가지키를 설정합니다.</param>
        /// <param name="i_entry">엔트리를 설정합니다.</param>
        /// <returns></returns>
        private static string getRegistryData(DtRootRegistryKeys i_keyHandle, string i_subKey, string i_entry)
        {
            string _returnValue = null;
            RegistryKey _subKey = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_keyHandle, i_subKey, i_entry);

                // A null or empty subkey returns null without opening any registry key.
                if (string.IsNullOrEmpty(i_subKey) == false)
                {
                    // A root value outside the four handled cases leaves _subKey null, so the
                    // method returns null.
                    switch (i_keyHandle)
                    {
                        case DtRootRegistryKeys.HKeyClassesRoot:
                            {
                                // OpenSubKey with one argument opens the key read-only and returns
                                // null when it does not exist.
                                _subKey = Registry.ClassesRoot.OpenSubKey(i_subKey);
                            }
                            break;

                        case DtRootRegistryKeys.HKeyCurrentUser:
                            {
                                _subKey = Registry.CurrentUser.OpenSubKey(i_subKey);
                            }
                            break;

                        case DtRootRegistryKeys.HKeyLocalMachine:
                            {
                                _subKey = Registry.LocalMachine.OpenSubKey(i_subKey);
                            }
                            break;

                        case DtRootRegistryKeys.HKeyUsers:
                            {
                                _subKey = Registry.Users.OpenSubKey(i_subKey);
                            }
                            break;
                    }

                    if (_subKey != null)
                    {
                        // The as cast turns a non-string value, such as a DWORD or binary entry,
                        // into null, and a missing entry also yields null, so callers only ever
                        // see a string or null.
                        _returnValue = _subKey.GetValue(i_entry) as string;
                    }
                }
               
            }
            catch (Exception _exception)
            {
                CDtDefines.LOGGER.LogErrorException(_exception);

                // Access, I/O, disposal and argument errors from the registry become a null result
                // after logging; any other exception type is rethrown to the caller.
                if ((_exception is SecurityException)
                    || (_exception is ObjectDisposedException)
                    || (_exception is IOException)
                    || (_exception is UnauthorizedAccessException)
                    || (_exception is ArgumentNullException)
                    || (_exception is ArgumentException))
                {
                    // NOP
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Closing in finally releases the key on both the normal path and the error path.
                if (_subKey != null)
                {
                    _subKey.Close();
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Return = {0}", _returnValue);
            }
            return _returnValue;
        } 


        /// <summary>
        /// 로컬 서버의 경로를 반환합니다.
        /// </summary>
        /// <param name="i_className">클래스 명 입니다.</param>
        /// <returns></returns>
        private static string getRegDataLocalServerPath(string i_className)
        {
            string _returnValue = null;
            string _regValue = null;
            string _classId = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Argument1 = {0}", i_className);

                // A null or empty class name returns null without any registry access.
                if (string.IsNullOrEmpty(i_className) == false)
                {
                    // For a class name such as "App.Doc" this reads the
                    // HKEY_CLASSES_ROOT\App.Doc\CLSID key to get the class identifier string.
                    string _classIdPath = i_className + '\\' + DEF_REGKEY_CLSID;
                    _classId = getRegistryData(DtRootRegistryKeys.HKeyClassesRoot, _classIdPath, DEF_ENTRY_STANDARD);
                    if (string.IsNullOrEmpty(_classId) == false)
                    {
                        // With that identifier, the server command line is read from
                        // CLSID\<id>\LocalServer32 under HKEY_CLASSES_ROOT.
                        string _defaultValuePath = DEF_REGKEY_CLSID + '\\' + _classId + '\\' + DEF_REGKEY_LOCALSERVER32;
                        _regValue = getRegistryData(DtRootRegistryKeys.HKeyClassesRoot,  _defaultValuePath, DEF_ENTRY_STANDARD);
                        if (string.IsNullOrEmpty(_regValue) == true)
                        {
                            // When the first location has no value, the same key is tried under
                            // the Wow6432Node branch, where 32-bit registrations are kept on
                            // 64-bit Windows.
                            string _wow6432NodePath = DEF_REGKEY_WOW6432NODE + '\\' + DEF_REGKEY_CLSID + '\\' + _classId + '\\' + DEF_REGKEY_LOCALSERVER32;
                            _regValue = getRegistryData(DtRootRegistryKeys.HKeyClassesRoot, _wow6432NodePath, DEF_ENTRY_STANDARD);
                        }
                        if (string.IsNullOrEmpty(_regValue) == false)
                        {
                            // Command-line switches are cut off at the first " /", e.g.
                            // "C:\App\app.exe /automation" becomes "C:\App\app.exe"; a value
                            // without that sequence is returned whole.
                            int _tailFlagPos = _regValue.IndexOf(" /", StringComparison.OrdinalIgnoreCase);
                            if (0 <= _tailFlagPos)
                            {
                                _returnValue = _regValue.Substring(0, _tailFlagPos);
                            }
                            else
                            {
                                _returnValue = _regValue;
                            }
                        }
                    }
                }
                
            }
            finally
            {
                // There is no catch in this method, so an exception rethrown by getRegistryData
                // passes through to the caller after this end log.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        /// <summary>
        /// 주어진 데이터 파일과 연결된 OLE객체가 MS Office인지 확인
        /// </summary>
        /// <param name="i_oleClassName">OLE객체를 불러올 때 COM Intor에 등록해야하는 프로그램명</param>
        /// <param name="i_applicationPath">MS Office 어플리케이션 경로</param>
        /// <returns>OLE객체가 MS Office라면 true</returns>
        private static bool isDataFileMSOffice(string i_oleClassName, string i_applicationPath)
        {
            bool _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                        , "Argument1 = {0} : Argument2 = {1}", i_oleClassName, i_applicationPath);

                // Both arguments must be non-empty; otherwise the result stays false.
                if (string.IsNullOrEmpty(i_oleClassName) == false && string.IsNullOrEmpty(i_applicationPath) == false)
                {
                    // Both paths go through Path.GetFullPath so relative forms and dot segments
                    // are normalised the same way before comparing.
                    string _wordApplicationPath = Path.GetFullPath(i_applicationPath);
                    // The reference path comes from the same CLSID and LocalServer32 walk, started
                    // from the fixed application class name instead of the file's class name.
                    string _registryAppPath = getRegDataLocalServerPath(i_oleClassName);
                    if (string.IsNullOrEmpty(_registryAppPath) == false)
                    {
                        string _registryFilePath = Path.GetFullPath(_registryAppPath);
                        if (string.IsNullOrEmpty(_registryFilePath) == false)
                        {
                            // string.Equals here is ordinal and case-sensitive, so the two
                            // registry values must agree in letter case after normalisation;
                            // "C:\A\X.EXE" and "c:\a\x.exe" do not match.
                            _returnValue = _registryFilePath.Equals(_wordApplicationPath);
                        }
                    }
                }
            }
            catch(Exception _exception)
            {
                // Any failure, including GetFullPath rejecting the path text or a registry
                // exception rethrown from the lookup, is logged and reported as false so the
                // caller moves on to the next application.
                CDtDefines.LOGGER.LogErrorException(_exception);
                _returnValue = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name
                                                        , "Return = {0}", _returnValue);
            }
            return _returnValue;
        }
        #endregion
    }
}
