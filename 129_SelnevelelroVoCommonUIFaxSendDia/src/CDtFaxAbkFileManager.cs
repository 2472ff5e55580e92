/*
 * Reads and writes fax address book files. The format is line-based "attribute: value" text:
 * header lines start with '#', blank lines end each recipient record, and values written with a
 * double colon are Base64. AbkFileRead scans the file one line at a time and gathers attributes
 * into the current record held in m_faxAddress. On each blank line, and again at end of file,
 * setFaxAddressRecord cleans the number and adds the record to m_faxAddressBook if its required
 * attributes are present. Header flags read earlier in the file decide whether encrypted "pwd"
 * values are decrypted, which may prompt for a password. AbkFileWrite emits the same layout in
 * UTF-16, encrypting passwords with encryptAES.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// アドレス帳ファイル処理クラス
    /// </summary>
    class CDtFaxAbkFileManager
    {
        #region 変数
        /// <summary>
        /// The first line of every file must begin with this key. AbkFileWrite follows it with "
        /// 1".
        /// </summary>
        private const string CAB_VERSION_KEY = "# Selnevel AddressBook version:";
        private const string CHARSET_KEY = "# CharSet:";
        /// <summary>
        /// The crypto version and crypto attribute header lines must both be present with these
        /// exact values before analyzePassword will decrypt any "pwd" value. AbkFileWrite writes
        /// both only when isNeedEncrypt finds a record that has both an F-code and a password.
        /// </summary>
        private const string CRYPTO_VERSION_KEY = "# Crypto Version:";
        private const string CRYPTO_VERSION_VALUE = "1";
        private const string CRYPTO_ATTRIBUTE_KEY = "# Crypto Attribute:";
        private const string CRYPTO_ATTRIBUTE_VALUE = "pwd";
        /// <summary>
        /// The three recognised "objectclass" values. They decide which attributes are written and
        /// how a record is validated; a record with any other type is dropped on read.
        /// </summary>
        private const string FAX_KEY = "g3fax";
        private const string IPFAX_KEY = "ipfax";
        private const string GROUP_KEY = "groupofids";

        /// <summary>
        /// Single shared instance created lazily by GetInstance.
        /// </summary>
        private static CDtFaxAbkFileManager s_faxAbkFileManager = null;
        /// <summary>
        /// Per-read state shared by AbkFileRead and its helpers: the book being filled, the record
        /// being assembled, the code page from the CharSet header, the two crypto header flags, the
        /// decryption password, and whether F-code passwords are used. The last one stays null
        /// until the first "pwd" line settles it. AbkFileRead resets all of these at the start of
        /// each read.
        /// </summary>
        private CDtFaxAddressBook m_faxAddressBook = null;
        private IDictionary<string, int> m_transTable = null;
        private CDtFaxAddress m_faxAddress = null;
        private int m_windowsCodePage = 0;
        private const int UNICODE_WINDOWSCODEPAGE = 1200;
        private string m_decryptPassword = string.Empty;
        private bool m_cryptoVersionCheck = false;
        private bool m_cryptoAttrbuteCheck = false;
        private bool? m_useFCode = null;

        //アドレス帳ファイル管理クラスオブジェクトの取得と生成
        //アドレス帳ファイルの解析用変換テーブルは一度だけ読みます。
        internal static CDtFaxAbkFileManager GetInstance()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The instance is created on first call only, so the constructor reads the
                // translation table once for the life of the process.
                if (s_faxAbkFileManager == null)
                {
                    s_faxAbkFileManager = new CDtFaxAbkFileManager();
                }

                return s_faxAbkFileManager;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private CDtFaxAbkFileManager()
        {
            // アドレス帳ファイルの解析用変換テーブルを読みます。
            CDtOutputBarXmlDocument xmlData = CDtOutputBarXmlDocument.GetInstance();
            // Maps CharSet names found in the file to Windows code page numbers, for use by
            // charSetToWCP.
            m_transTable = xmlData.GetTableData(
                DtOutputBarStringIntTableData.AbkFileTransTable);
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Set by the caller before AbkFileRead; it is passed to each new CDtFaxAddressBook that a
        /// read creates.
        /// </summary>
        internal FaxAddressBookType FaxAddressBookType { get; set; }
        #endregion

        #region アドレス帳ファイルの取得
        /// <summary>
        /// アドレス帳ファイルを読み込む
        /// </summary>
        /// <param name="i_abkFilePath">アドレス帳ファイルのパス</param>
        /// <returns>ファイルから読み取ったアドレス管理情報オブジェクト</returns>
        internal CDtFaxAddressBook AbkFileRead(string i_abkFilePath, string i_password, Window i_ownerWindow)
        {
            FileStream fileStream = null;
            StreamReader reader = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Path={0}", i_abkFilePath);
                // A fresh book is created on every call, so records from an earlier read never
                // carry over.
                m_faxAddressBook = new CDtFaxAddressBook(this.FaxAddressBookType);
                fileStream = new FileStream(i_abkFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                // StreamReader detects a byte order mark, so the UTF-16 files written by
                // AbkFileWrite read back correctly. The first line is then compared
                // case-insensitively with the version key. An empty file or a first line shorter
                // than the key throws from ReadLine or Substring, which the general catch turns
                // into UFX02007.
                reader = new StreamReader(fileStream);

                //ファイルバージョンチェック
                if (string.Compare(reader.ReadLine().Substring(0, CAB_VERSION_KEY.Length), CAB_VERSION_KEY, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    //エラー表示"このアドレス帳ファイルを読み込むことができません。"
                    string uniqueNo = "UFX02001";
                    // A first line of normal length that does not start with the version key is
                    // reported as UFX02001 and rethrown by the CDtFaxSendSetException catch below.
                    throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0039", uniqueNo), uniqueNo);
                }

                // The state is reset here, after the header check, so values from a previous file
                // cannot leak into this one. A password passed in skips the prompt in
                // analyzePassword.
                m_faxAddress = null;
                m_windowsCodePage = 0;
                m_cryptoVersionCheck = false;
                m_cryptoAttrbuteCheck = false;
                m_useFCode = null;
                m_decryptPassword = i_password;
                while (reader.Peek() > -1)
                {
                    string abkFileLineData = reader.ReadLine();
                    // A blank line closes the current record. Consecutive blank lines do nothing
                    // because m_faxAddress is already null.
                    if (abkFileLineData.Equals(string.Empty))
                    {
                        //1宛先の情報がそろったので、アドレス管理情報に登録する
                        if (m_faxAddress != null)
                        {
                            setFaxAddressRecord();
                            m_faxAddress = null;
                        }
                    }
                    else if (abkFileLineData.TrimStart(null)[0] == '#')
                    {
                        // Header lines may also appear between records. Their flags only affect
                        // "pwd" lines that come later in the file.
                        analyzeSharpStartData(abkFileLineData); 
                    }
                    else
                    {
                        if (m_faxAddress == null)
                        {
                            // The first attribute line after a blank line starts a new record. A
                            // line without ':' still starts the record but is otherwise ignored.
                            m_faxAddress = new CDtFaxAddress();
                        }

                        char[] key = { ':' };
                        // Splitting at the first colon only keeps any colons inside the value. For
                        // "cn:: QQA=" the parts are "cn" and ": QQA=", and that leading ':' marks
                        // a Base64 value for getCnValue and analyzePassword.
                        string[] abkFileAttribute = abkFileLineData.Split(key, 2);
                        if (abkFileAttribute.Length == 2)
                        {
                            bool? analyzeResult = analyzeAbkFileLineData(abkFileAttribute, i_ownerWindow);
                            // A null result means a password was needed but no owner window was
                            // available for the prompt, so the whole read is abandoned and the
                            // method returns null instead of a partial book.
                            if (analyzeResult == null) { return null; }
                            if (analyzeResult.Value) { continue; }
                        }
                    }
                }

                // A final record with no trailing blank line is still stored.
                if (m_faxAddress != null)
                {
                    //Faxアドレス情報管理に格納する
                    setFaxAddressRecord();
                }

                return m_faxAddressBook;
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                string uniqueNo = "UFX02004";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0037", uniqueNo), uniqueNo);
            }
            catch (FileNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                string uniqueNo = "UFX02005"; 
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0091",i_abkFilePath, uniqueNo), uniqueNo);
 
            }
            catch (DirectoryNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                string uniqueNo = "UFX02006";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0091", i_abkFilePath, uniqueNo), uniqueNo);
            }
            catch (CDtFaxSendSetException e)
            {
                // Errors already converted, including UFX02010 from the password prompt, pass
                // through unchanged.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                //このアドレス帳ファイルを読み取ることができません。
                CDtDefines.Logger.LogErrorException(e);
                string uniqueNo = "UFX02007";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0040", uniqueNo), uniqueNo);
            }
            finally
            {
                // Closing the reader also closes the underlying stream. The stream is closed
                // directly only when the reader was never created.
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                    fileStream = null;
                }
                else if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }

                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// アドレス帳の解析用
        /// </summary>
        /// <param name="i_abkFileLineData">解析対象のアドレス帳データ行</param>
        private void analyzeSharpStartData(string i_abkFileLineData)
        {
            // Only three headers are recognised: CharSet, Crypto Version and Crypto Attribute. Any
            // other '#' line is ignored. Each prefix is compared case-insensitively, and a line
            // too short for a prefix falls through to the next test.
            if (i_abkFileLineData.Length >= CHARSET_KEY.Length &&
                string.Compare(i_abkFileLineData.Substring(0, CHARSET_KEY.Length), CHARSET_KEY, StringComparison.OrdinalIgnoreCase) == 0)
            {
                string[] abkFileAttribute = null;
                char[] key = { ':' };
                abkFileAttribute = i_abkFileLineData.Split(key, 2);

                // The value after the first colon is trimmed and looked up, so "# CharSet:
                // UNICODE" looks up "UNICODE".
                if (abkFileAttribute.Length != 2)
                {
                    return;
                }

                //文字コード変換テーブルから対応する"WindowsCodePage"を取得する。
                m_windowsCodePage = charSetToWCP(abkFileAttribute[1].Trim());
            }

            else if (i_abkFileLineData.Length >= CRYPTO_VERSION_KEY.Length &&
              string.Compare(i_abkFileLineData.Substring(0, CRYPTO_VERSION_KEY.Length), CRYPTO_VERSION_KEY, StringComparison.OrdinalIgnoreCase) == 0)
            {
                string[] abkFileAttribute = null;
                char[] key = { ':' };
                abkFileAttribute = i_abkFileLineData.Split(key, 2);

                if (abkFileAttribute.Length != 2)
                {
                    return;
                }

                // Only the exact value "1" sets the flag; any other version leaves it false, and
                // passwords are then not decrypted.
                if (abkFileAttribute[1].Trim() == CRYPTO_VERSION_VALUE)
                {
                    m_cryptoVersionCheck = true;
                }
            }
            else if (i_abkFileLineData.Length >= CRYPTO_ATTRIBUTE_KEY.Length &&
                string.Compare(i_abkFileLineData.Substring(0, CRYPTO_ATTRIBUTE_KEY.Length), CRYPTO_ATTRIBUTE_KEY, StringComparison.OrdinalIgnoreCase) == 0)
            {
                string[] abkFileAttribute = null;
                char[] key = { ':' };
                abkFileAttribute = i_abkFileLineData.Split(key, 2);

                if (abkFileAttribute.Length != 2)
                {
                    return;
                }

                if (abkFileAttribute[1].Trim() == CRYPTO_ATTRIBUTE_VALUE)
                {
                    m_cryptoAttrbuteCheck = true;
                }
            }
        }

        /// <summary>
        /// アドレス帳の解析用
        /// </summary>
        /// <param name="i_abkFileAttribute">解析対象のアドレス帳データ行</param>
        private bool? analyzeAbkFileLineData(string[] i_abkFileAttribute, Window i_ownerWindow)
        {
            // Returns false when the attribute was handled, and true when it was skipped: an
            // unknown name, an empty "dialdata", or a "dn" that has non-ASCII text. Returns null
            // to abort the read. Attribute names are matched upper-cased in the invariant culture,
            // so "DialData" and "dialdata" are the same.
            bool? ret = false;
            string attribute = i_abkFileAttribute[0].ToUpper(CultureInfo.InvariantCulture);
            switch (attribute)
            {
                case "DN":
                    // A "dn" containing any character outside printable ASCII is discarded. The
                    // record then has no DN and IsRequireAttribute drops it when the record
                    // closes.
                    string recordDN = getDnValue(i_abkFileAttribute);
                    if (string.IsNullOrEmpty(recordDN))
                    {
                        ret = true;
                    }
                    else
                    {
                        m_faxAddress.RecordDn = recordDN;
                    }
                    break;
                case "CN":
                    // All three name attributes decode with the code page from the CharSet header.
                    // If no CharSet line came first, m_windowsCodePage is still 0, and
                    // GetEncoding(0) uses the default encoding.
                    string cn = getCnValue(i_abkFileAttribute, m_windowsCodePage);
                    m_faxAddress.FaxSendToName = cn;
                    break;
                case "CNREAD":
                    string cnRead = getCnValue(i_abkFileAttribute, m_windowsCodePage);
                    m_faxAddress.NameRead = cnRead;
                    break;
                case "CNSHORT":
                    string cnShort = getCnValue(i_abkFileAttribute, m_windowsCodePage);
                    m_faxAddress.ShortName = cnShort;
                    break;
                case "DIALDATA":
                    
                    // The raw value, still including the space after the colon, is stored as it
                    // is. setFaxAddressRecord strips the formatting when the record closes.
                    if (i_abkFileAttribute[1].Equals(string.Empty))
                    {
                        ret = true;
                    }
                    else
                    {
                        m_faxAddress.FaxNumber = i_abkFileAttribute[1];
                    }
                    
                    break;
                case "OBJECTCLASS":
                    // The first recognised objectclass wins. Later ones, and values such as "top",
                    // are ignored.
                    if (string.IsNullOrEmpty(m_faxAddress.RecordType))
                    {
                        if (i_abkFileAttribute[1].Trim() == FAX_KEY ||
                            i_abkFileAttribute[1].Trim() == GROUP_KEY ||
                            i_abkFileAttribute[1].Trim() == IPFAX_KEY)
                        {
                            m_faxAddress.RecordType = i_abkFileAttribute[1].Trim();
                        }
                    }
                    break;
                case "MEMBER":
                    if (!string.IsNullOrEmpty(i_abkFileAttribute[1].Trim()))
                    {
                        m_faxAddress.AddGroupMember(i_abkFileAttribute[1].Trim());
                    }
                    break;
                case "ACCESSCODE":
                    // Stored trimmed as read. analyzePassword may later clear the F-code if the
                    // password cannot be decrypted, so in a file the "sub" line must come before
                    // "pwd".
                    m_faxAddress.AccessCode = i_abkFileAttribute[1].Trim();
                    break;
                case "SUB":
                    m_faxAddress.FCode = i_abkFileAttribute[1].Trim();
                    break;
                case "PWD":
                    // Only a false result, meaning no window was available to prompt for a
                    // password, stops the read. A wrong or cancelled password only clears the
                    // F-code fields.
                    bool result = analyzePassword(i_abkFileAttribute, i_ownerWindow);
                    if (!result)
                    {
                        return null;
                    }
                    break;
                case "URIFLAG":
                    // Convert.ToBoolean accepts the "True"/"False" text that AbkFileWrite writes,
                    // with surrounding spaces. Any other text throws FormatException, which
                    // AbkFileRead reports as UFX02007.
                    m_faxAddress.IsUri = Convert.ToBoolean(i_abkFileAttribute[1], CultureInfo.InvariantCulture);
                    m_faxAddress.DialNumberType = m_faxAddress.IsUri ? (short)1 : (short)0;
                    break;
                case "URI":
                    // "uri" fills the number only if "dialdata" has not already set it.
                    if (string.IsNullOrEmpty(m_faxAddress.FaxNumber))
                    {
                    m_faxAddress.FaxNumber = i_abkFileAttribute[1];
                    }
                    break;
                case "URICOMMODE":
                    // Unknown mode names become short.MinValue.
                    m_faxAddress.CommunicationMode = getCommunicationMode(i_abkFileAttribute[1].Trim());
                    break;
                default:
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// ASCII code points used to range-check characters one at a time. Space (0x20) through
        /// tilde (0x7E) is the printable range; parentheses and hyphen are the characters removed
        /// from dial numbers.
        /// </summary>
        private enum AsciiCode
        {
            ASCII_SPACE = 0x20,
            ASCII_PARENTHESES_OPEN = 0x28,
            ASCII_PARENTHESES_CLOSE = 0x29,
            ASCII_HYPHEN_MINUS = 0x2D,
            ASCII_COLON = 0x3A,
            ASCII_TILDE = 0x7E,
        }

        private bool analyzePassword(string[] i_abkFileAttribute, Window i_ownerWindow)
        {
            // Only the Base64 form "pwd:: ..." is handled; a plain "pwd: ..." value is ignored and
            // the method returns true.
            if (i_abkFileAttribute[1].StartsWith(":", StringComparison.OrdinalIgnoreCase))
            {
                string fCodePassword = i_abkFileAttribute[1].Remove(0, 1).Trim();

                // The decision is made once, on the first "pwd" line of the file, and then reused
                // for every later record. A wrong password therefore prompts only once per read,
                // not once per record.
                if (!m_useFCode.HasValue)
                {
                    // Both crypto headers must appear before the first record that has a password;
                    // otherwise the value is not treated as encrypted.
                    if (m_cryptoVersionCheck && m_cryptoAttrbuteCheck)
                    {
                        // A password supplied by the caller is trusted without the round-trip
                        // check. A bad one shows up only as per-record decryption failures in the
                        // catch blocks below.
                        if (string.IsNullOrEmpty(m_decryptPassword))
                        {
                            // Without an owner window the dialog cannot be shown, so false tells
                            // AbkFileRead to return null.
                            if (i_ownerWindow == null)
                            {
                                return false;
                            }

                            // A null result means the user cancelled. The F-code then stays unused
                            // for the whole file. Three wrong entries throw UFX02010 instead.
                            m_decryptPassword = certificateForReadFCodePassword(fCodePassword, i_ownerWindow);
                            m_useFCode = (m_decryptPassword == null) ? false : true;
                        }
                        else
                        {
                            m_useFCode = true;
                        }
                    }
                    else
                    {
                        //ここまで来たら本来暗号化済じゃないとおかしいので、FCodePasswordを暗号化済で設定しなかったバグと判断する。
                        string uniqueNo = "UFX02011";
                        // Headers are missing for an encrypted value, so the user is told once and
                        // F-codes are dropped for the whole file.
                        CDtMessageData msgData = CDtMessageBoxHelper.GetMessageData("MG_OTB_0105", uniqueNo);
                        CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, msgData);
                        m_useFCode = false;
                    }
                }

                if (m_useFCode.HasValue)
                {
                    if (m_useFCode.Value)
                    {
                        try
                        {
                            // Decryption can fail for a single record even after the password was
                            // accepted, for example with a corrupt value. Only that record loses
                            // its F-code and password; the read continues.
                            m_faxAddress.FCodePassword = decryptAES(fCodePassword, m_decryptPassword);
                        }
                        catch (CryptographicException e)
                        {
                            CDtDefines.Logger.LogWarning("Decrypt failed. Message={0}", e.Message);
                            m_faxAddress.FCode = null;
                            m_faxAddress.FCodePassword = null;
                        }
                        catch (OverflowException e)
                        {
                            CDtDefines.Logger.LogWarning("Decrypt failed. Message={0}", e.Message);
                            m_faxAddress.FCode = null;
                            m_faxAddress.FCodePassword = null;
                        }
                        catch (ArgumentException e)
                        {
                            CDtDefines.Logger.LogWarning("Decrypt failed. Message={0}", e.Message);
                            m_faxAddress.FCode = null;
                            m_faxAddress.FCodePassword = null;
                        }
                        catch (FormatException e)
                        {
                            CDtDefines.Logger.LogWarning("Decrypt failed. Message={0}", e.Message);
                            m_faxAddress.FCode = null;
                            m_faxAddress.FCodePassword = null;
                        }
                    }
                    else
                    {
                        // When passwords are not used, both F-code fields are cleared, so no
                        // record is kept with an F-code but no password.
                        m_faxAddress.FCode = null;
                        m_faxAddress.FCodePassword = null;
                    }
                }
			}
            return true;
        }

        /// <summary>
        /// アドレス帳ファイルを書き込む
        /// </summary>
        /// <param name="i_writeFilePath">書き込むパス</param>
        /// <param name="i_faxAddressBook">書込データのアドレス管理情報</param>
        internal static void AbkFileWrite(string i_writeFilePath, CDtFaxAddressBook i_faxAddressBook, string i_password)
        {
            // The file is created or truncated, written in full, and deleted again on any failure,
            // so a failed write leaves no partial file behind.
            FileStream fileStream = null;
            StreamWriter writer = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                try
                {
                    CDtDefines.Logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.Low, "CreateFile:{0} at {1}", i_writeFilePath, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    fileStream = new FileStream(i_writeFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    // Code page 1200 is UTF-16 little-endian, which matches the fixed "UNICODE"
                    // CharSet header written below.
                    writer = new StreamWriter(fileStream, Encoding.GetEncoding(UNICODE_WINDOWSCODEPAGE));

                    writer.WriteLine(CAB_VERSION_KEY + " 1");
                    //一応決め打ちで書い込む
                    writer.WriteLine(CHARSET_KEY + " UNICODE");

                    IList<CDtFaxAddress> faxAddressList = i_faxAddressBook.GetFaxAddressRecord();

                    // Crypto headers are written only when at least one record will produce a
                    // "pwd" line, so AbkFileRead can check for them before decrypting.
                    if(isNeedEncrypt(faxAddressList))
                    {
                        writer.WriteLine(CRYPTO_VERSION_KEY + " " + CRYPTO_VERSION_VALUE);
                        writer.WriteLine(CRYPTO_ATTRIBUTE_KEY + " " + CRYPTO_ATTRIBUTE_VALUE);
                    }
                    

                    // The blank line after the header keeps the header lines apart from the first
                    // record.
                    writer.WriteLine();
                    foreach(var faxAddress in faxAddressList)
                    {
                        writer.WriteLine("dn: " + faxAddress.RecordDn);

                        // Names are always written as Base64 of UTF-16 bytes after "::", which
                        // getCnValue decodes through the UNICODE code page. A null FaxSendToName
                        // throws here and causes the whole file to be deleted.
                        string fName = Convert.ToBase64String(Encoding.Unicode.GetBytes(faxAddress.FaxSendToName));
                        writer.WriteLine("cn:: " + fName);

                        if (!string.IsNullOrEmpty(faxAddress.NameRead))
                        {
                            string nameRead = Convert.ToBase64String(Encoding.Unicode.GetBytes(faxAddress.NameRead));
                            writer.WriteLine("cnread:: " + nameRead);
                        }
                        // "cnshort" is written whenever it is non-null, even if empty, while
                        // "cnread" is skipped when empty. An empty short name reads back as an
                        // empty string.
                        if (faxAddress.ShortName != null)
                        {
                            string shortName = Convert.ToBase64String(Encoding.Unicode.GetBytes(faxAddress.ShortName));
                            writer.WriteLine("cnshort:: " + shortName);
                        }
                        if (faxAddress.RecordType == FAX_KEY ||
                            faxAddress.RecordType == IPFAX_KEY)
                        {
                            // A URI address goes in "uri" and a dial number in "dialdata". The
                            // flag and mode lines follow, so AbkFileRead can restore IsUri,
                            // DialNumberType and CommunicationMode.
                            if (faxAddress.IsUri)
                            {
                                writer.WriteLine("uri: " + faxAddress.FaxNumber);
                            }
                            else
                            {
                                writer.WriteLine("dialdata: " + faxAddress.FaxNumber);
                            }

                            writer.WriteLine("uriflag: " + faxAddress.IsUri.ToString());
                            string commodestring = getCommunicationModeWriteText(faxAddress.CommunicationMode);
                            writer.WriteLine("uricommode: " + commodestring);
                            writer.WriteLine("accesscode: " + faxAddress.AccessCode);
                            // "sub" is written before "pwd" because, on read, a failed decryption
                            // clears an F-code that has already been read.
                            if(!string.IsNullOrEmpty(faxAddress.FCode))
                            {
                                writer.WriteLine("sub: " + faxAddress.FCode);

                                if (!string.IsNullOrEmpty(faxAddress.FCodePassword))
                                {
                                    try
                                    {
                                        // The password is encrypted with the caller's i_password.
                                        // If encryption fails, the "pwd" line is omitted but the
                                        // file is still written, so that record reads back with an
                                        // F-code and no password.
                                        string cryptoString = encryptAES(faxAddress.FCodePassword, i_password);
                                        writer.WriteLine("pwd:: " + cryptoString);
                                    }
                                    catch (CryptographicException e)
                                    {
                                        CDtDefines.Logger.LogWarning("Encrypt failed. Message={0}", e.Message);
                                    }
                                    catch (OverflowException e)
                                    {
                                        CDtDefines.Logger.LogWarning("Encrypt failed. Message={0}", e.Message);
                                    }
                                    catch (ArgumentException e)
                                    {
                                        CDtDefines.Logger.LogWarning("Encrypt failed. Message={0}", e.Message);
                                    }
                                    catch (FormatException e)
                                    {
                                        CDtDefines.Logger.LogWarning("Encrypt failed. Message={0}", e.Message);
                                    }
                                }
                            }
                        }
                        else if (faxAddress.RecordType == GROUP_KEY)
                        {
                            // Group records list their members and have no number lines.
                            if (faxAddress.GetGroupMemberCount() != 0)
                            {
                                foreach (string index in faxAddress.GetGroupMember())
                                {
                                    writer.WriteLine("member: " + index);
                                }
                            }
                        }
                        // "objectclass" comes last and a blank line ends the record. The reader
                        // classifies a record only when it closes, so attribute order within a
                        // record does not matter for the type.
                        writer.WriteLine("objectclass: " + faxAddress.RecordType);
                        writer.WriteLine();

                     }
                }
                finally
                {
                    if(writer != null) { writer.Close(); }
                    else if(fileStream != null) { fileStream.Close(); }
                }
            }
            catch (Exception e)
            {
                //ログ出力
                CDtDefines.Logger.LogErrorException(e);

                //固有番号の取得
                string uniqueNo = "UFX";
                // Every write failure is reported with a return code derived from "02101" and the
                // original exception message.
                int returnCode = CDtFaxSendSetException.GetReturnCode("02101");

                //ファイルが存在しなければ空ファイル作成前にエラー
                if (File.Exists(i_writeFilePath))
                {
                    //ファイルのクローズ、削除
                    try
                    {
                        // If deleting the partial file fails, the error is only logged, so the
                        // original write error is still the one thrown.
                        File.Delete(i_writeFilePath);
                    }
                    catch (Exception de)
                    {
                        //ファイル削除異常はログ出力してスルー
                        CDtDefines.Logger.LogErrorException(de);
                    }
                }

                throw new CDtFaxSendSetException(e.Message, e, uniqueNo, returnCode);
            }
            finally
            {
                   CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プライベート関数
        /// <summary>
        /// 文字コードから対応するWindowsCodePageを返すメソッド
        /// </summary>
        /// <param name="charSet">文字コードタグで出力されたサポートされている文字コードの名前</param>
        /// <returns>charSetに対応するwindowsのcodepageを返す</returns>
        private int charSetToWCP(string charSet)
        {
            // Names missing from the table fall back to the default encoding's code page. For
            // example, a "UNICODE" entry must be in the table for UTF-16 names to decode
            // correctly.
            int windowsCodePage = 0;
            if (m_transTable.ContainsKey(charSet))
            {
                windowsCodePage = m_transTable[charSet];
            }
            else
            {
                windowsCodePage = System.Text.Encoding.GetEncoding(0).WindowsCodePage;
            }

            return windowsCodePage;
        }

        /// <summary>
        /// Checks only that the required values were captured. "g3fax" and "ipfax" records need a
        /// DN and a number, and "groupofids" needs a DN. A record with no recognised objectclass
        /// always fails.
        /// </summary>
        private static bool IsRequireAttribute(CDtFaxAddress faxAddress)
        {
            if (faxAddress == null)
            {
                return false;
            }

            if (faxAddress.RecordType == FAX_KEY)
            {
                if (string.IsNullOrEmpty(faxAddress.RecordDn) ||
                    string.IsNullOrEmpty(faxAddress.FaxNumber))
                {
                    return false;
                }

            }
            else if (faxAddress.RecordType == IPFAX_KEY)
            {
                if (string.IsNullOrEmpty(faxAddress.RecordDn) ||
                    string.IsNullOrEmpty(faxAddress.FaxNumber))
                {
                    return false;
                }
            }
            else if (faxAddress.RecordType == GROUP_KEY)
            {
                if (string.IsNullOrEmpty(faxAddress.RecordDn) ||
                    faxAddress.GetGroupMemberCount() < 0)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// アドレス帳ファイルの内容(属性の値)を取得する　
        ///  -アドレス帳ファイルの読み込み時に利用する
        ///  -ASCII文字の行は（文字コードの変換を行わない）
        /// </summary>
        /// <param name="abkFileAttribute">アドレス帳から"属性：値"の単位で取得された物の配列</param>
        /// <returns></returns>
        private static string getDnValue(string[] abkFileAttribute)
        {
            // Returns the trimmed value only if every character, including the leading space, is
            // printable ASCII. Otherwise it returns "", which analyzeAbkFileLineData treats as a
            // skipped attribute.
            int dnLen = abkFileAttribute[1].Length;
            bool chk = true;
            for (int i = 0; i < dnLen; i++)
            {
                AsciiCode asciiCode = (AsciiCode)abkFileAttribute[1][i];
                if ((AsciiCode.ASCII_SPACE > asciiCode) || (asciiCode > AsciiCode.ASCII_TILDE))
                {
                    chk = false;
                    break;
                }
            }

            if (chk)
            {
                return abkFileAttribute[1].Trim();
            }
            else
            {
                //アドレス帳ファイルの値にASCII文字以外がある場合は空文字を返す
                return "";
            }

        }
        /// <summary>
        /// アドレス帳ファイルの内容(属性の値)を取得する　
        ///  -アドレス帳ファイルの読み込み時に利用する
        ///  -Unicode表記のアドレス帳はWindowsCodePageに合わせて会話を変換する
        /// </summary>
        /// <param name="abkFileAttribute">アドレス帳から"属性：値"の単位で取得された物の配列</param>
        /// <param name="windowsCodePage">Windowsの文字コードページを表す数値</param>
        /// <returns></returns>
        private static string getCnValue(string[] abkFileAttribute, int windowsCodePage)
        {
            //文字列一時格納用
            string outString = "";
            //文字列から
            if (abkFileAttribute[1][0] == 0x3A)
            {
                //デコード用
                byte[] decord = Convert.FromBase64String(abkFileAttribute[1].Substring(2, abkFileAttribute[1].Length - 2));
                // Example: for "cn:: QQA=" the value is ": QQA=". Substring(2) gives "QQA=", which
                // decodes to the bytes 41 00, and with the UTF-16 code page that is "A". A value
                // without the leading ':' is used as plain trimmed text.
                outString = System.Text.Encoding.GetEncoding(windowsCodePage).GetString(decord);
            }
            else
            {
                outString = abkFileAttribute[1].Trim();
            }
            return outString;
        }

        /// <summary>
        /// アドレス帳ファイルの内容(属性の値)を取得する　
        ///  -アドレス帳ファイルの読み込み時に利用する
        ///  -ダイヤルデータのみ取得する（半角数値以外を削除する）
        /// </summary>
        /// <param name="i_faxNumber">アドレス帳から取得したダイヤルデータ</param>
        /// <returns></returns>
        private static string getDialdataValue(string i_faxNumber)
        {
            // Keeps printable ASCII except '(', ')' and '-', then trims. For example, " (03)
            // 1234-5678" becomes "03 12345678". Any non-ASCII character makes the whole result "".
            int faxNumberLen = i_faxNumber.Length;
            bool chk = true;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < faxNumberLen; i++)
            {
                AsciiCode asciiCode = (AsciiCode)i_faxNumber[i];
                if ((AsciiCode.ASCII_SPACE <= asciiCode) && (asciiCode <= AsciiCode.ASCII_TILDE))
                {
                    if (AsciiCode.ASCII_PARENTHESES_OPEN != asciiCode   &&
                        AsciiCode.ASCII_PARENTHESES_CLOSE != asciiCode  &&
                        AsciiCode.ASCII_HYPHEN_MINUS != asciiCode)
                    {
                        sb.Append(i_faxNumber[i]);
                    }
                }
                else
                {
                    chk = false;
                    break;
                }
            }

            if (chk)
            {
                return sb.ToString().Trim();
            }
            else
            {
                //アドレス帳ファイルの値にASCII文字以外がある場合は空文字を返す
                return "";
            }

        }

        /// <summary>
        /// アドレス帳ファイルの内容(属性の値)を取得する　
        ///  -アドレス帳ファイルの読み込み時に利用する
        ///  -IP-Faxアドレスは半角数値、（）-を入力個所が限られるため、ASCII以外は未設定とする
        /// </summary>
        /// <param name="i_faxNumber">アドレス帳から取得したIP-Faxアドレス</param>
        /// <returns></returns>
        private static string getIPFaxValue(string i_faxNumber)
        {
            // Unlike dial data, IP-fax addresses keep all their punctuation; the value is only
            // checked to be printable ASCII and then trimmed.
            int faxNumberLen = i_faxNumber.Length;
            bool chk = true;

            for (int i = 0; i < faxNumberLen; i++)
            {
                AsciiCode asciiCode = (AsciiCode)i_faxNumber[i];
                if ((AsciiCode.ASCII_SPACE > asciiCode) || (asciiCode > AsciiCode.ASCII_TILDE))
                {
                    chk = false;
                    break;
                }
            }

            if (chk)
            {
                return i_faxNumber.Trim();
            }
            else
            {
                //アドレス帳ファイルの値にASCII文字以外がある場合は空文字を返す
                return "";
            }
        }

        /// <summary>
        /// True as soon as one record has both a non-empty F-code and a non-empty password, the
        /// same condition under which AbkFileWrite writes a "pwd" line.
        /// </summary>
        private static bool isNeedEncrypt(IList<CDtFaxAddress> i_faxAddressList)
        {
            foreach(var faxAddress in i_faxAddressList)
            {
                if(!string.IsNullOrEmpty(faxAddress.FCode) && !string.IsNullOrEmpty(faxAddress.FCodePassword))
                {
                    return true;
                }
            }

            return false;
        }

        private static string certificateForReadFCodePassword(string i_fCodePassword, Window i_ownerWindow)
        {
            // 入力機会3回
            int retryCount = 0;
            // The user gets three attempts. Each attempt shows a new dialog, and attempts after
            // the first are flagged so the dialog can say the previous password was wrong.
            while (retryCount < 3)
            {
                // 2回目以降は、パスワードが間違っている旨のメッセージをダイアログに表示する。
                object[] param = new object[1];
                if (retryCount > 0) { param[0] = true; }
                CDtFaxInputPasswordDialog inputPasswordDialog = new CDtFaxInputPasswordDialog(i_ownerWindow, param);
                inputPasswordDialog.ShowDialog();

                // OKボタン
                if (inputPasswordDialog.DialogResult.Value && inputPasswordDialog.UsePassword)
                {
                    // 復号化チェックに合格していれば、パスワードを返却する。
                    if (checkDecryptPassword(i_fCodePassword, inputPasswordDialog.Password))
                    {
                        // The password is returned only when it reproduces the stored value
                        // exactly in checkDecryptPassword.
                        return inputPasswordDialog.Password;
                    }
                    // 合格していなければ、入力機会を減らす。
                    else
                    {
                        retryCount++;
                    }
                }
                // キャンセル、閉じる
                else
                {
                    // Cancel or close returns null at once, without using up the remaining
                    // attempts.
                    return null;
                }
            }
            // 入力機会を使い果たしたときは固有番号付きのメッセージを出す
            if (retryCount == 3)
            {
                // After the third wrong password the read is aborted with UFX02010. AbkFileRead
                // passes this exception through unchanged.
                string uniqueNo = "UFX02010";
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0102", uniqueNo), uniqueNo);
            }
            return null;
        }

        /// <summary>
        /// 入力された復号化パスワードをチェックするメソッド
        /// </summary>
        /// <param name="i_targetString">対象の文字列</param>
        /// <param name="i_inputPassword">入力されたパスワード文字列</param>
        /// <returns></returns>
        private static bool checkDecryptPassword(string i_targetString, string i_inputPassword)
        {
            // A password is accepted only if decrypting and then re-encrypting gives back the
            // identical Base64 string. Encryption here has no random part, so the same key and
            // text always give the same output. A wrong key usually fails padding during
            // decryption, which returns false through the catch blocks below.
            try
            {
                // 対象文字列を入力された復号化パスワードで復号化して、それを暗号化する。
                string targetCrypto = encryptAES(decryptAES(i_targetString, i_inputPassword), i_inputPassword);

                // もう1度暗号化した値と対象文字列とが一致するかを比較する。
                return i_targetString.Equals(targetCrypto);
            }
            catch (CryptographicException e)
            {
                CDtDefines.Logger.LogWarning("Password check failed. Message={0}", e.Message);
                return false;
            }
            catch (OverflowException e)
            {
                CDtDefines.Logger.LogWarning("Password check failed. Message={0}", e.Message);
                return false;
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogWarning("Password check failed. Message={0}", e.Message);
                return false;
            }
            catch (FormatException e)
            {
                CDtDefines.Logger.LogWarning("Password check failed. Message={0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// 文字列をAESで暗号化するメソッド
        /// </summary>
        /// <param name="i_targetString">暗号化対象の文字列</param>
        /// <param name="i_passwordString">暗号化パスワードの文字列</param>
        /// <returns>暗号化した文字列</returns>
        private static string encryptAES(string i_targetString, string i_passwordString)
        {
            // Output layout: the encrypted UTF-8 bytes, then the 20-byte SHA-1 hash of the
            // plaintext's ASCII bytes, all Base64-encoded. For example, a 4-character password
            // pads to one 16-byte block; adding 20 hash bytes gives 36 bytes, or 48 Base64
            // characters.
            Rijndael algorithm = null;

            try
            {
                algorithm = new RijndaelManaged();
                // ECB mode uses no initialisation vector, so the same password and text always
                // produce the same output. checkDecryptPassword depends on this.
                algorithm.Mode = CipherMode.ECB;

                // パスワード文字列をASCII文字列のバイト配列に変換後、MD5でハッシュ化したものを暗号化パスワードに設定する。
                using (MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider())
                {
                    // The MD5 hash of the password's ASCII bytes is 16 bytes, so it is used
                    // directly as a 128-bit key.
                    byte[] hashArray = md5Hash.ComputeHash(Encoding.ASCII.GetBytes(i_passwordString));

                    algorithm.Key = hashArray;
                }

                //暗号化対象文字列をUTF8の文字列のバイト配列に変換後暗号化キーで暗号化する。
                byte[] cipherArray = Encoding.UTF8.GetBytes(i_targetString);
                byte[] encryptArray = algorithm.CreateEncryptor().TransformFinalBlock(cipherArray, 0, cipherArray.Length);

                // 宛先情報を暗号化した文字列をASCII文字列のバイト配列に変換後SHA-1でハッシュ化 (匿名化為追加)
                byte[] sha1HashArray = null;
                using (SHA1CryptoServiceProvider sha1Hash = new SHA1CryptoServiceProvider())
                {
                    // The hash is computed from the plaintext, not the ciphertext, and is appended
                    // after the encrypted bytes.
                    sha1HashArray = sha1Hash.ComputeHash(Encoding.ASCII.GetBytes(i_targetString));
                }

                // 暗号化した文字列に上記SHA-1のハッシュを追加する(匿名化為追加)
                byte[] encryptedfArray = new byte[encryptArray.Length + sha1HashArray.Length];
                encryptArray.CopyTo(encryptedfArray, 0);
                sha1HashArray.CopyTo(encryptedfArray, encryptArray.Length);

                //暗号化された文字列をBase64で符号化して返す
                return Convert.ToBase64String(encryptedfArray);

            }
            finally
            {
                if (algorithm != null)
                {
                    algorithm.Dispose();
                }
            }
        }

        /// <summary>
        /// AESで暗号化された文字列を復号化するメソッド
        /// </summary>
        /// <param name="i_targetString">暗号化された文字列</param>
        /// <param name="i_passwordString">暗号化した時のパスワード</param>
        /// <returns>復号化した文字列</returns>
        private static string decryptAES(string i_targetString, string i_passwordString)
        {
            //受け取った文字列をBase64デコードしてバイト配列に変換する
            byte[] arrTargetString = Convert.FromBase64String(i_targetString);
            // Only the length of this hash matters here: the last 20 bytes of the decoded data are
            // dropped as the trailer that encryptAES appended. A payload shorter than 20 bytes
            // gives a negative array size, which throws OverflowException; callers catch this.
            byte[] sha1HashArray = null;

            //** 宛先情報を暗号化した文字列をASCII文字列のバイト配列に変換後SHA-1でハッシュ化 (匿名化為追加)
            using (SHA1CryptoServiceProvider sha1Hash = new SHA1CryptoServiceProvider())
            {
                sha1HashArray = sha1Hash.ComputeHash(Encoding.ASCII.GetBytes(i_targetString));
            }

            // ** デコードした文字列から末尾のSHA-1ハッシュを除いた文字列を作成する(匿名化為追加)
            byte[] arrDecrypt = new byte[arrTargetString.Length - sha1HashArray.Length];
            for (int nHashLen = 0; nHashLen < (arrTargetString.Length - sha1HashArray.Length); nHashLen++)
            {
                arrDecrypt[nHashLen] = arrTargetString[nHashLen];
            }


            //暗号化・復号化に使うRijndaelアルゴリズムを作成する
            Rijndael algorithm = null;

            byte[] decryptArray = null;
            try
            {
                algorithm = new RijndaelManaged();
                algorithm.Mode = CipherMode.ECB;

                using (MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider())
                {
                    byte[] hashArray = md5Hash.ComputeHash(Encoding.ASCII.GetBytes(i_passwordString));

                    algorithm.Key = hashArray;
                }
                // The same MD5-derived key and ECB mode as encryptAES. A wrong key normally fails
                // the padding check and throws CryptographicException.
                decryptArray = algorithm.CreateDecryptor().TransformFinalBlock(arrDecrypt, 0, arrDecrypt.Length);
            }
            finally
            {
                if (algorithm != null)
                {
                    algorithm.Dispose();
                }
            }

            // The decrypted bytes are read as UTF-8, matching how encryptAES encoded the
            // plaintext.
            return Encoding.UTF8.GetString(decryptArray);
        }

        /// <summary>
        /// アドレス帳で文字列で保存されている通信モードを、値にして取得するメソッド
        /// </summary>
        /// <param name="i_communicationMode">アドレス帳から取得した通信モードの値（文字列）</param>
        /// <returns>通信モードの値（数値）</returns>
        private static short getCommunicationMode(string i_communicationMode)
        {
            // Matches case-insensitively against the lower-case names written by
            // getCommunicationModeWriteText. Any other text gives short.MinValue.
            short communicationMode = short.MinValue;

            switch (i_communicationMode.ToUpper(CultureInfo.InvariantCulture))
            {
                case "IP_G3":
                    communicationMode = (short)IpFaxCommMode.IP_G3;
                    break;
                case "IP_LSV":
                    communicationMode = (short)IpFaxCommMode.IP_LSV;
                    break;
                case "IP_NGN":
                    communicationMode = (short)IpFaxCommMode.IP_NGN;
                    break;
                case "IP_NGNMNUM":
                    communicationMode = (short)IpFaxCommMode.IP_NGNMNUM;
                    break;
                case "IP_GW":
                    communicationMode = (short)IpFaxCommMode.IP_GW;
                    break;
                default:
                    communicationMode = short.MinValue;
                    break;
            }

            return communicationMode;
        }

        /// <summary>
        /// アドレス帳で保存しなければならない通信モードの文字列を、値にして取得するメソッド
        /// </summary>
        /// <param name="i_communicationMode">通信モードの値（数値）</param>
        /// <returns>アドレス帳に保存する通信モードの値（文字列）</returns>
        private static string getCommunicationModeWriteText(short i_communicationMode)
        {
            // Values without a name give an empty string. When read back, that becomes
            // short.MinValue.
            string communicationMode = string.Empty;

            switch (i_communicationMode)
            {
                case (short)IpFaxCommMode.IP_G3:
                    communicationMode = "ip_g3";
                    break;
                case (short)IpFaxCommMode.IP_LSV:
                    communicationMode = "ip_lsv";
                    break;
                case (short)IpFaxCommMode.IP_NGN:
                    communicationMode = "ip_ngn";
                    break;
                case (short)IpFaxCommMode.IP_NGNMNUM:
                    communicationMode = "ip_ngnmnum";
                    break;
                  case (short)IpFaxCommMode.IP_GW:
                    communicationMode = "ip_gw";
                    break;
            }

            return communicationMode;
        }

        /// <summary>
        /// m_faxAddressからCDtFaxAddressBookへセットするメソッド
        /// </summary>
        private void setFaxAddressRecord()
        {
            // Runs when a record closes, after all its lines have been read, so the objectclass
            // may appear anywhere in the record.
            string faxNumber = string.Empty;
            if (m_faxAddress.RecordType == FAX_KEY)
            {
                faxNumber = getDialdataValue(m_faxAddress.FaxNumber);
                // G3 fax records always get the G3 mode and dial type 0, whatever their
                // "uricommode" or "uriflag" lines said.
                m_faxAddress.CommunicationMode = (short)IpFaxCommMode.IP_G3;
                m_faxAddress.DialNumberType = (short)0;
            }
            else if (m_faxAddress.RecordType == IPFAX_KEY)
            {
                faxNumber = getIPFaxValue(m_faxAddress.FaxNumber);
            }

            // An empty cleaned result (non-ASCII input, an unknown type, or a group) leaves the
            // stored number as read. Records that then fail IsRequireAttribute are dropped without
            // any message.
            if (!string.IsNullOrEmpty(faxNumber))
            {
                m_faxAddress.FaxNumber = faxNumber;
            }

            //必須パラメータずつてにformatのしようがないため必須データが取り込めているかのみチェック
            if (IsRequireAttribute(m_faxAddress))
            {
                //アドレス帳管理に入れる
                m_faxAddressBook.AddFaxAddressRecord(m_faxAddress);
            }
        }
        #endregion

   
    }
}
