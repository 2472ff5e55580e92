/*
 * Holds named files (stored-file paths mapped to bytes plus thumbnail info) in memory and reads or
 * writes them as one binder file. Open or OpenSecure reads the whole file, checks the signature,
 * version and encryption level, decrypts with a PBKDF2-derived key if needed, and parses the
 * entries into m_storedFiles. Create starts an empty list instead; the get, set and delete methods
 * work only on that list, and checkOpened rejects them while it is null. Save and SaveSecure
 * serialize the list, encrypt it on request, and write it either through the stream kept open by a
 * ReadWrite open or to a new file. Failures become CIwException with module "BTK" and a numeric
 * return code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.BinderTK
{
    /// <summary>
    /// Binderファイル（.iwb、設定のエクスポートファイル）に、名前を付けたファイルを格納・取得するコンテナです。
    /// </summary>
    /// <remarks>
    /// 格納ファイルはオープン中はメモリ上に保持し、Save/SaveSecureで1つのファイルに書き出します。
    /// ReadWriteで開いたファイルはCloseまで他から書き込めない共有で開いたままにするため、
    /// 他からのReadWriteでのオープンは戻り値コード18で失敗し、ReadOnlyでは開けます。
    /// エラーはモジュールID "BTK" と戻り値コードを持つCIwExceptionで通知します。
    /// </remarks>
    public class CDtBinder : IDisposable
    {
        #region 定数
        /// <summary>
        /// 例外のモジュールID
        /// </summary>
        private const string MODULE_ID = "BTK";

        // 戻り値コード
        private const int BINDER_FILE_SAVING_ERROR = 1;
        private const int BINDER_CANNOT_ACCESS_FILE = 2;
        private const int BINDER_NOT_FOUND_FILENAME = 3;
        private const int BINDER_PATH_IS_DIRECTORY = 4;
        private const int BINDER_ERROR_DISK_FULL = 5;
        private const int BINDER_INVALID_PARAMETER = 7;
        private const int BINDER_ERROR_NONBINDER = 8;
        private const int BINDER_FILE_NOT_EXIST = 10;
        private const int BINDER_NOT_OPENED = 13;
        private const int BINDER_ENCRYPTION_ARCHITECT_NG = 16;
        private const int BINDER_ERROR_OPEN = 18;
        private const int BINDER_ENCRYPTION_BINDER_PASSWORD_NG = 86;

        /// <summary>
        /// 原稿PDFの保管ファイルパス
        /// </summary>
        private const string MANUSCRIPT_STORED_FILE_PATH = "root/PDF/Manuscript.pdf";

        /// <summary>
        /// ファイル先頭の識別子（暗号化時は復号結果の先頭にも置き、パスワードの照合に使う）
        /// </summary>
        private static readonly byte[] FILE_SIGNATURE = Encoding.ASCII.GetBytes("DTBINDER");

        /// <summary>
        /// ファイル形式のバージョン
        /// </summary>
        private const byte FILE_FORMAT_VERSION = 1;

        /// <summary>
        /// 鍵導出のソルト長
        /// </summary>
        private const int SALT_LENGTH = 16;

        /// <summary>
        /// 鍵導出の繰り返し回数
        /// </summary>
        private const int KEY_DERIVATION_ITERATIONS = 10000;

        // ディスク容量不足のWin32エラーコード
        private const int ERROR_HANDLE_DISK_FULL = 39;
        /// <summary>
        /// saveFile matches these against the low 16 bits of an IOException's HResult to report
        /// disk full (5) instead of a general save failure (1).
        /// </summary>
        private const int ERROR_DISK_FULL = 112;
        #endregion

        #region フィールド
        /// <summary>
        /// 格納ファイルの一覧（格納順）。nullはオープン・作成されていない状態。
        /// </summary>
        private List<CDtStoredFileInfo> m_storedFiles = null;

        /// <summary>
        /// ReadWriteで開いたファイルのストリーム
        /// </summary>
        private FileStream m_openedFileStream = null;

        /// <summary>
        /// ReadWriteで開いたファイルのフルパス
        /// </summary>
        private string m_openedFilePath = null;

        /// <summary>
        /// Disposeメソッドが呼ばれたかどうか
        /// </summary>
        private bool m_disposed = false;
        #endregion

        #region オープン・作成・クローズ
        /// <summary>
        /// 空のBinderを新規作成します。
        /// </summary>
        public void Create()
        {
            checkDisposed();
            // Close runs first, so any ReadWrite stream held from an earlier Open is released and
            // its entries are discarded.
            Close();
            m_storedFiles = new List<CDtStoredFileInfo>();
        }

        /// <summary>
        /// Binderファイルを開きます。
        /// </summary>
        /// <param name="i_filePath">Binderファイルパス</param>
        /// <param name="i_openMode">オープンモード（ReadOnly、ReadWrite）</param>
        public void Open(string i_filePath, DtOpenMode i_openMode)
        {
            // With a null password an encrypted binder fails with code 16, so callers must use
            // OpenSecure for such files.
            OpenSecure(i_filePath, i_openMode, null);
        }

        /// <summary>
        /// パスワードを指定してBinderファイルを開きます。
        /// </summary>
        /// <param name="i_filePath">Binderファイルパス</param>
        /// <param name="i_openMode">オープンモード（ReadOnly、ReadWrite）</param>
        /// <param name="i_password">パスワード（暗号化されていないファイルでは使わない）</param>
        public void OpenSecure(string i_filePath, DtOpenMode i_openMode, string i_password)
        {
            checkDisposed();
            // Only ReadOnly and ReadWrite are accepted; any other enum value gives code 7 before
            // the current binder is closed.
            if (string.IsNullOrEmpty(i_filePath) || (i_openMode != DtOpenMode.ReadOnly && i_openMode != DtOpenMode.ReadWrite))
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", null);
            }
            // The old state is dropped before the new file is tried, so after a failed open the
            // binder counts as not opened and other calls fail with 13.
            Close();

            FileStream l_stream = null;
            try
            {
                byte[] l_content;
                try
                {
                    // ReadWriteでは他からの書き込みを許さない共有で開き、Closeまで保持する
                    l_stream = (i_openMode == DtOpenMode.ReadWrite)
                        ? new FileStream(i_filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read)
                        : new FileStream(i_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    using (MemoryStream l_buffer = new MemoryStream())
                    {
                        // The whole file is loaded into memory. The held stream is left at its
                        // end, which is why saveFile resets Position before writing.
                        l_stream.CopyTo(l_buffer);
                        l_content = l_buffer.ToArray();
                    }
                }
                catch (System.Exception l_ex) when (l_ex is FileNotFoundException || l_ex is DirectoryNotFoundException)
                {
                    throw createException(BINDER_FILE_NOT_EXIST, "Binderが見つかりません", l_ex);
                }
                catch (UnauthorizedAccessException l_ex)
                {
                    throw createException(BINDER_CANNOT_ACCESS_FILE, "Binderを開く権限がありません", l_ex);
                }
                catch (IOException l_ex)
                {
                    // 他で開かれている場合など
                    throw createException(BINDER_ERROR_OPEN, "Binderのオープンに失敗しました", l_ex);
                }
                catch (System.Exception l_ex) when (l_ex is ArgumentException || l_ex is NotSupportedException)
                {
                    throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", l_ex);
                }

                // If parsing throws, m_storedFiles stays null and the finally block closes the
                // stream, so a corrupt or wrongly protected file is never kept locked.
                m_storedFiles = readContent(l_content, i_password);
                if (i_openMode == DtOpenMode.ReadWrite)
                {
                    m_openedFileStream = l_stream;
                    // The full path is stored so saveFile can recognize a save to the same file
                    // even when it is written differently, such as relative or in another case.
                    m_openedFilePath = Path.GetFullPath(i_filePath);
                    // Setting l_stream to null hands ownership to m_openedFileStream, so the
                    // finally block does not dispose the stream that Close disposes later.
                    l_stream = null;
                }
            }
            finally
            {
                if (l_stream != null)
                {
                    l_stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Binderを閉じ、格納ファイルを破棄します。開いていない場合は何もしません。
        /// </summary>
        public void Close()
        {
            // The stream and its path are cleared together, which keeps saveFile's same-file test
            // consistent.
            if (m_openedFileStream != null)
            {
                m_openedFileStream.Dispose();
                m_openedFileStream = null;
                m_openedFilePath = null;
            }
            m_storedFiles = null;
        }

        /// <summary>
        /// リソースを破棄します。
        /// </summary>
        public void Dispose()
        {
            // A second Dispose does nothing. Afterwards, every method that calls checkDisposed
            // throws ObjectDisposedException.
            if (!m_disposed)
            {
                Close();
                m_disposed = true;
            }
            GC.SuppressFinalize(this);
        }
        #endregion

        #region 保存
        /// <summary>
        /// Binderをファイルに保存します。
        /// </summary>
        /// <param name="i_filePath">保存先ファイルパス</param>
        public void Save(string i_filePath)
        {
            // The null password is never used, because saveFile encrypts only when the level is
            // not EncryptionLevelNone.
            saveFile(i_filePath, DtEncryptionLevel.EncryptionLevelNone, null);
        }

        /// <summary>
        /// Binderをパスワードで暗号化してファイルに保存します。
        /// </summary>
        /// <param name="i_filePath">保存先ファイルパス</param>
        /// <param name="i_encryptionLevel">暗号化のレベル</param>
        /// <param name="i_password">パスワード</param>
        public void SaveSecure(string i_filePath, DtEncryptionLevel i_encryptionLevel, string i_password)
        {
            // An empty password is rejected here. If the level passed is EncryptionLevelNone, the
            // file is still written unencrypted.
            if (string.IsNullOrEmpty(i_password))
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", null);
            }
            saveFile(i_filePath, i_encryptionLevel, i_password);
        }
        #endregion

        #region 格納ファイルの操作
        /// <summary>
        /// 格納ファイルの保存情報の写しを取得します。
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        /// <returns>保存情報（格納されていなければnull）</returns>
        public CDtStoredFileInfo GetStoredFileInfo(string i_storedFilePath)
        {
            checkOpened();
            CDtStoredFileInfo l_info = findStoredFile(i_storedFilePath);
            // A copy is returned, so changes made by the caller do not reach the stored entry
            // until SetStoredFileInfo is called.
            return (l_info != null) ? l_info.Copy() : null;
        }

        /// <summary>
        /// 格納ファイルの保存情報（サムネイル情報）を設定します。
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        /// <param name="i_info">保存情報</param>
        public void SetStoredFileInfo(string i_storedFilePath, CDtStoredFileInfo i_info)
        {
            checkOpened();
            if (i_info == null)
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", null);
            }
            CDtStoredFileInfo l_info = getExistingStoredFile(i_storedFilePath);
            // Only the thumbnail fields are taken from i_info; the stored path and data stay as
            // they were.
            l_info.ThumbnailImage = i_info.ThumbnailImage;
            l_info.ThumbnailSize = i_info.ThumbnailSize;
        }

        /// <summary>
        /// 格納ファイルの保存情報の一覧（格納順）を取得します。
        /// </summary>
        /// <returns>保存情報の一覧</returns>
        public CDtStoredFileArray GetStoredFileArray()
        {
            checkOpened();
            // Each element is copied, so the array reflects the entries at the time of the call
            // and does not follow later changes.
            return new CDtStoredFileArray(m_storedFiles.ConvertAll(l_info => l_info.Copy()));
        }

        /// <summary>
        /// 格納ファイルを指定のパスに書き出します。
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        /// <param name="i_filePath">書き出し先ファイルパス</param>
        public void GetFile(string i_storedFilePath, string i_filePath)
        {
            checkOpened();
            // The stored file is looked up before i_filePath is checked, so a missing entry gives
            // code 3 even when the target path is also empty.
            CDtStoredFileInfo l_info = getExistingStoredFile(i_storedFilePath);
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", null);
            }
            // An existing file at i_filePath is overwritten.
            File.WriteAllBytes(i_filePath, l_info.Data);
        }

        /// <summary>
        /// ファイルを指定の保管ファイルパスで格納します。同じ保管ファイルパスのファイルは置き換えます。
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        /// <param name="i_sourceFilePath">格納するファイルのパス</param>
        public void SetFile(string i_storedFilePath, string i_sourceFilePath)
        {
            checkOpened();
            if (string.IsNullOrEmpty(i_storedFilePath) || string.IsNullOrEmpty(i_sourceFilePath))
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", null);
            }
            // The source is read before anything is removed, so if reading fails the previous
            // entry with that path is kept.
            byte[] l_data = File.ReadAllBytes(i_sourceFilePath);

            // Replacing removes the old entry and appends the new one, so a replaced file moves to
            // the end of the order. Path matching is ordinal and case-sensitive, so "root/a" and
            // "Root/a" are separate entries.
            m_storedFiles.RemoveAll(l_info => string.Equals(l_info.StoredFilePath, i_storedFilePath, StringComparison.Ordinal));
            // The new entry starts with the default thumbnail values of CDtStoredFileInfo;
            // thumbnail info set earlier for the same path is not carried over.
            m_storedFiles.Add(new CDtStoredFileInfo(i_storedFilePath) { Data = l_data });
        }

        /// <summary>
        /// 原稿PDFを格納します。格納済みの原稿PDFは置き換えます。
        /// </summary>
        /// <param name="i_filePath">原稿PDFのファイルパス</param>
        public void SetManuscriptPDF(string i_filePath)
        {
            SetFile(MANUSCRIPT_STORED_FILE_PATH, i_filePath);
        }

        /// <summary>
        /// 格納ファイルを削除します。
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        public void DeleteStoredFile(string i_storedFilePath)
        {
            checkOpened();
            // getExistingStoredFile throws code 3 for an unknown path, so Remove always receives
            // an entry that is in the list.
            m_storedFiles.Remove(getExistingStoredFile(i_storedFilePath));
        }
        #endregion

        #region private
        /// <summary>
        /// Dispose済みならObjectDisposedExceptionをスローする
        /// </summary>
        private void checkDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// オープン・作成されていなければ例外（13）をスローする
        /// </summary>
        private void checkOpened()
        {
            checkDisposed();
            // Both Create and a successful Open leave a list here; Close, a failed Open, and the
            // initial state leave null.
            if (m_storedFiles == null)
            {
                throw createException(BINDER_NOT_OPENED, "Binderファイルがオープンまたは作成されていません", null);
            }
        }

        /// <summary>
        /// 格納ファイルを探す
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        /// <returns>保存情報（無ければnull）</returns>
        private CDtStoredFileInfo findStoredFile(string i_storedFilePath)
        {
            // Find returns the first ordinal match. SetFile keeps paths unique, so there is at
            // most one.
            return m_storedFiles.Find(l_info => string.Equals(l_info.StoredFilePath, i_storedFilePath, StringComparison.Ordinal));
        }

        /// <summary>
        /// 格納ファイルを探し、無ければ例外（3）をスローする
        /// </summary>
        /// <param name="i_storedFilePath">保管ファイルパス</param>
        /// <returns>保存情報</returns>
        private CDtStoredFileInfo getExistingStoredFile(string i_storedFilePath)
        {
            CDtStoredFileInfo l_info = findStoredFile(i_storedFilePath);
            if (l_info == null)
            {
                throw createException(BINDER_NOT_FOUND_FILENAME, "格納ファイルが見つかりません: " + i_storedFilePath, null);
            }
            return l_info;
        }

        /// <summary>
        /// Binderの内容をファイルに書き出す
        /// </summary>
        /// <param name="i_filePath">保存先ファイルパス</param>
        /// <param name="i_encryptionLevel">暗号化のレベル（EncryptionLevelNoneは暗号化しない）</param>
        /// <param name="i_password">パスワード</param>
        private void saveFile(string i_filePath, DtEncryptionLevel i_encryptionLevel, string i_password)
        {
            checkOpened();
            // The enum check rejects a level cast from an undefined number, which could not be
            // written and read back.
            if (string.IsNullOrEmpty(i_filePath) || !Enum.IsDefined(typeof(DtEncryptionLevel), i_encryptionLevel))
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", null);
            }
            // A save to an existing folder is reported as code 4 instead of an access or IO error.
            if (Directory.Exists(i_filePath))
            {
                throw createException(BINDER_PATH_IS_DIRECTORY, "保存先がフォルダです", null);
            }

            // The content is built before any file is opened, so a serialization or encryption
            // failure leaves the target file untouched.
            byte[] l_content = createContent(i_encryptionLevel, i_password);
            try
            {
                // A save to the file held by a ReadWrite open must go through that stream, because
                // opening it again would conflict with the held handle, which shares for reading
                // only. Paths are compared case-insensitively, as file-system paths usually are.
                if (m_openedFileStream != null && string.Equals(Path.GetFullPath(i_filePath), m_openedFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    // 開いているファイルへの保存は保持しているストリームに書く
                    m_openedFileStream.Position = 0;
                    m_openedFileStream.Write(l_content, 0, l_content.Length);
                    // SetLength truncates the file when the new content is shorter than the old,
                    // so no stale tail bytes remain.
                    m_openedFileStream.SetLength(l_content.Length);
                    // Flush(true) also flushes to disk, because the stream stays open and its
                    // buffered data would otherwise not be written yet.
                    m_openedFileStream.Flush(true);
                }
                else
                {
                    // FileMode.Create replaces any existing file, and FileShare.None keeps others
                    // out while it is written.
                    using (FileStream l_stream = new FileStream(i_filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        l_stream.Write(l_content, 0, l_content.Length);
                    }
                }
            }
            catch (UnauthorizedAccessException l_ex)
            {
                throw createException(BINDER_CANNOT_ACCESS_FILE, "Binderを保存する権限がありません", l_ex);
            }
            catch (IOException l_ex)
            {
                // An IOException's HResult carries the Win32 code in its low 16 bits: 0x80070070
                // becomes 0x70 = 112, ERROR_DISK_FULL, which gives code 5.
                int l_win32Error = l_ex.HResult & 0xFFFF;
                if (l_win32Error == ERROR_DISK_FULL || l_win32Error == ERROR_HANDLE_DISK_FULL)
                {
                    throw createException(BINDER_ERROR_DISK_FULL, "HDの空き容量が足りません", l_ex);
                }
                throw createException(BINDER_FILE_SAVING_ERROR, "Binderの保存に失敗しました", l_ex);
            }
            catch (System.Exception l_ex) when (l_ex is ArgumentException || l_ex is NotSupportedException)
            {
                throw createException(BINDER_INVALID_PARAMETER, "引数が不正です", l_ex);
            }
        }

        /// <summary>
        /// ファイルの内容を作成する。
        /// 形式：識別子、バージョン、暗号化レベル、格納ファイル一覧
        /// （暗号化時は一覧の代わりにソルトと、識別子＋格納ファイル一覧の暗号文）。
        /// </summary>
        /// <param name="i_encryptionLevel">暗号化のレベル</param>
        /// <param name="i_password">パスワード</param>
        /// <returns>ファイルの内容</returns>
        private byte[] createContent(DtEncryptionLevel i_encryptionLevel, string i_password)
        {
            using (MemoryStream l_stream = new MemoryStream())
            using (BinaryWriter l_writer = new BinaryWriter(l_stream, Encoding.UTF8))
            {
                // The header is the 8-byte signature, one version byte and one encryption-level
                // byte, 10 bytes in all; readContent's l_headerLength matches this.
                l_writer.Write(FILE_SIGNATURE);
                l_writer.Write(FILE_FORMAT_VERSION);
                l_writer.Write((byte)i_encryptionLevel);

                // The entries are serialized in both cases; only how they follow the header
                // differs.
                byte[] l_entries = serializeStoredFiles();
                if (i_encryptionLevel == DtEncryptionLevel.EncryptionLevelNone)
                {
                    l_writer.Write(l_entries);
                }
                else
                {
                    // A new random salt on every save gives a different key and ciphertext each
                    // time, even with the same password. The salt is stored in clear text after
                    // the header so readContent can derive the same key.
                    byte[] l_salt = new byte[SALT_LENGTH];
                    using (RandomNumberGenerator l_random = RandomNumberGenerator.Create())
                    {
                        l_random.GetBytes(l_salt);
                    }
                    // The signature is put in front of the entries inside the encrypted part, so
                    // readContent can recognize a wrong password when the decrypted bytes do not
                    // start with it.
                    byte[] l_plain = new byte[FILE_SIGNATURE.Length + l_entries.Length];
                    Buffer.BlockCopy(FILE_SIGNATURE, 0, l_plain, 0, FILE_SIGNATURE.Length);
                    Buffer.BlockCopy(l_entries, 0, l_plain, FILE_SIGNATURE.Length, l_entries.Length);

                    l_writer.Write(l_salt);
                    l_writer.Write(transform(l_plain, i_encryptionLevel, i_password, l_salt, true));
                }
                // The writer is flushed before ToArray so no buffered bytes are missing from the
                // result.
                l_writer.Flush();
                return l_stream.ToArray();
            }
        }

        /// <summary>
        /// 格納ファイル一覧を書き出す（件数、各ファイルの保管ファイルパス・サムネイル情報・長さ・内容）
        /// </summary>
        /// <returns>格納ファイル一覧のバイト列</returns>
        private byte[] serializeStoredFiles()
        {
            using (MemoryStream l_stream = new MemoryStream())
            using (BinaryWriter l_writer = new BinaryWriter(l_stream, Encoding.UTF8))
            {
                // Layout: an Int32 count, then for each entry the path as a length-prefixed UTF-8
                // string, a Boolean, an Int32 thumbnail size, an Int32 data length and the raw
                // data. readContent reads the fields in exactly this order.
                l_writer.Write(m_storedFiles.Count);
                foreach (CDtStoredFileInfo l_info in m_storedFiles)
                {
                    l_writer.Write(l_info.StoredFilePath);
                    l_writer.Write(l_info.ThumbnailImage);
                    l_writer.Write(l_info.ThumbnailSize);
                    // Write(byte[]) writes no length of its own, so the length is written first
                    // for the reader.
                    l_writer.Write(l_info.Data.Length);
                    l_writer.Write(l_info.Data);
                }
                l_writer.Flush();
                return l_stream.ToArray();
            }
        }

        /// <summary>
        /// ファイルの内容から格納ファイル一覧を読み込む
        /// </summary>
        /// <param name="i_content">ファイルの内容</param>
        /// <param name="i_password">パスワード</param>
        /// <returns>格納ファイル一覧</returns>
        private static List<CDtStoredFileInfo> readContent(byte[] i_content, string i_password)
        {
            // Signature plus the version and level bytes: 8 + 2 = 10.
            int l_headerLength = FILE_SIGNATURE.Length + 2;
            // For example, a 9-byte file, a different first 8 bytes, version 2, or an undefined
            // level byte all give code 8 before any entry is parsed.
            if (i_content.Length < l_headerLength || !startsWithSignature(i_content) || i_content[FILE_SIGNATURE.Length] != FILE_FORMAT_VERSION
                || !Enum.IsDefined(typeof(DtEncryptionLevel), (int)i_content[FILE_SIGNATURE.Length + 1]))
            {
                throw createException(BINDER_ERROR_NONBINDER, "Binderが壊れています", null);
            }
            DtEncryptionLevel l_encryptionLevel = (DtEncryptionLevel)i_content[FILE_SIGNATURE.Length + 1];

            byte[] l_entries;
            if (l_encryptionLevel == DtEncryptionLevel.EncryptionLevelNone)
            {
                // Unencrypted: everything after the 10-byte header is the entry data.
                l_entries = new byte[i_content.Length - l_headerLength];
                Buffer.BlockCopy(i_content, l_headerLength, l_entries, 0, l_entries.Length);
            }
            else
            {
                // An encrypted file opened without a password gives code 16 instead of a password
                // error.
                if (string.IsNullOrEmpty(i_password))
                {
                    throw createException(BINDER_ENCRYPTION_ARCHITECT_NG, "Binderが暗号化されています", null);
                }
                // An encrypted file needs at least 10 + 16 = 26 bytes for header and salt;
                // anything shorter is reported as corrupt.
                if (i_content.Length < l_headerLength + SALT_LENGTH)
                {
                    throw createException(BINDER_ERROR_NONBINDER, "Binderが壊れています", null);
                }
                byte[] l_salt = new byte[SALT_LENGTH];
                Buffer.BlockCopy(i_content, l_headerLength, l_salt, 0, SALT_LENGTH);
                byte[] l_cipher = new byte[i_content.Length - l_headerLength - SALT_LENGTH];
                Buffer.BlockCopy(i_content, l_headerLength + SALT_LENGTH, l_cipher, 0, l_cipher.Length);

                byte[] l_plain = null;
                try
                {
                    // With AES or TripleDES a wrong key usually fails at the padding check and
                    // throws. RC4 never throws, so for it only the signature check below detects a
                    // wrong password.
                    l_plain = transform(l_cipher, l_encryptionLevel, i_password, l_salt, false);
                }
                catch (CryptographicException)
                {
                    l_plain = null;
                }
                // 復号結果の先頭が識別子でなければパスワード誤り
                if (l_plain == null || !startsWithSignature(l_plain))
                {
                    throw createException(BINDER_ENCRYPTION_BINDER_PASSWORD_NG, "パスワードが間違っています", null);
                }
                // After the signature is checked, the bytes that follow it are parsed exactly like
                // the unencrypted entry data.
                l_entries = new byte[l_plain.Length - FILE_SIGNATURE.Length];
                Buffer.BlockCopy(l_plain, FILE_SIGNATURE.Length, l_entries, 0, l_entries.Length);
            }

            List<CDtStoredFileInfo> l_storedFiles = new List<CDtStoredFileInfo>();
            try
            {
                using (BinaryReader l_reader = new BinaryReader(new MemoryStream(l_entries), Encoding.UTF8))
                {
                    // A count of zero or less runs the loop zero times and gives an empty binder.
                    int l_count = l_reader.ReadInt32();
                    for (int l_index = 0; l_index < l_count; l_index++)
                    {
                        CDtStoredFileInfo l_info = new CDtStoredFileInfo(l_reader.ReadString());
                        l_info.ThumbnailImage = l_reader.ReadBoolean();
                        l_info.ThumbnailSize = l_reader.ReadInt32();
                        int l_length = l_reader.ReadInt32();
                        // ReadBytes returns fewer bytes at the end of the stream instead of
                        // throwing, so the length check turns truncated data into
                        // EndOfStreamException. A negative length throws an
                        // ArgumentOutOfRangeException from ReadBytes.
                        l_info.Data = l_reader.ReadBytes(l_length);
                        if (l_info.Data.Length != l_length)
                        {
                            throw new EndOfStreamException();
                        }
                        l_storedFiles.Add(l_info);
                    }
                }
            }
            catch (System.Exception l_ex) when (l_ex is IOException || l_ex is ArgumentException || l_ex is FormatException)
            {
                // 途中で終わっている、長さが負、保管ファイルパスの長さが不正
                throw createException(BINDER_ERROR_NONBINDER, "Binderが壊れています", l_ex);
            }
            return l_storedFiles;
        }

        /// <summary>
        /// 先頭が識別子かどうか
        /// </summary>
        /// <param name="i_data">バイト列</param>
        /// <returns>先頭が識別子ならtrue</returns>
        private static bool startsWithSignature(byte[] i_data)
        {
            // Shorter input cannot start with the signature; this check also keeps the loop below
            // inside the array.
            if (i_data.Length < FILE_SIGNATURE.Length)
            {
                return false;
            }
            for (int l_index = 0; l_index < FILE_SIGNATURE.Length; l_index++)
            {
                if (i_data[l_index] != FILE_SIGNATURE[l_index])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// パスワードから導出した鍵で暗号化・復号する
        /// </summary>
        /// <param name="i_data">対象のバイト列</param>
        /// <param name="i_encryptionLevel">暗号化のレベル</param>
        /// <param name="i_password">パスワード</param>
        /// <param name="i_salt">ソルト</param>
        /// <param name="i_isEncrypt">暗号化ならtrue、復号ならfalse</param>
        /// <returns>変換結果</returns>
        private static byte[] transform(byte[] i_data, DtEncryptionLevel i_encryptionLevel, string i_password, byte[] i_salt, bool i_isEncrypt)
        {
            // Rfc2898DeriveBytes is PBKDF2. Each GetBytes call continues the same derived stream,
            // so the IV bytes follow the key bytes: AES-256 takes 32 key bytes and then 16 IV
            // bytes, TripleDES 24 and then 8.
            using (Rfc2898DeriveBytes l_keyBytes = new Rfc2898DeriveBytes(i_password, i_salt, KEY_DERIVATION_ITERATIONS))
            {
                if (i_encryptionLevel == DtEncryptionLevel.RC40BitEncryption)
                {
                    // RC4は同じ鍵ストリームで暗号化・復号する
                    return transformRC4(i_data, l_keyBytes.GetBytes(5));
                }

                bool l_is3DES = (i_encryptionLevel == DtEncryptionLevel.EncryptionLevel3DES);
                // Both algorithms use the .NET default CBC mode with PKCS7 padding, so the
                // ciphertext is a whole number of blocks and a wrong key usually fails with
                // CryptographicException.
                using (SymmetricAlgorithm l_algorithm = l_is3DES ? (SymmetricAlgorithm)TripleDES.Create() : Aes.Create())
                {
                    // TripleDES uses 192 bits, EncryptionLevelAES128 128 bits, and any other level
                    // reaching here 256 bits.
                    l_algorithm.KeySize = l_is3DES ? 192 : ((i_encryptionLevel == DtEncryptionLevel.EncryptionLevelAES128) ? 128 : 256);
                    l_algorithm.Key = l_keyBytes.GetBytes(l_algorithm.KeySize / 8);
                    l_algorithm.IV = l_keyBytes.GetBytes(l_algorithm.BlockSize / 8);
                    using (ICryptoTransform l_transform = i_isEncrypt ? l_algorithm.CreateEncryptor() : l_algorithm.CreateDecryptor())
                    {
                        return l_transform.TransformFinalBlock(i_data, 0, i_data.Length);
                    }
                }
            }
        }

        /// <summary>
        /// RC4で暗号化・復号する
        /// </summary>
        /// <param name="i_data">対象のバイト列</param>
        /// <param name="i_key">鍵</param>
        /// <returns>変換結果</returns>
        private static byte[] transformRC4(byte[] i_data, byte[] i_key)
        {
            // Key setup: the state starts as the identity permutation 0..255 and is then shuffled
            // by the key bytes, which repeat every i_key.Length positions.
            byte[] l_state = new byte[256];
            for (int l_index = 0; l_index < l_state.Length; l_index++)
            {
                l_state[l_index] = (byte)l_index;
            }
            for (int l_index = 0, l_swapIndex = 0; l_index < l_state.Length; l_index++)
            {
                l_swapIndex = (l_swapIndex + l_state[l_index] + i_key[l_index % i_key.Length]) & 0xFF;
                swap(l_state, l_index, l_swapIndex);
            }

            byte[] l_result = new byte[i_data.Length];
            // Each step moves x and y, swaps the two state bytes, and XORs the data byte with the
            // state byte at their sum mod 256. The output has the same length as the input.
            for (int l_index = 0, l_x = 0, l_y = 0; l_index < i_data.Length; l_index++)
            {
                l_x = (l_x + 1) & 0xFF;
                l_y = (l_y + l_state[l_x]) & 0xFF;
                swap(l_state, l_x, l_y);
                l_result[l_index] = (byte)(i_data[l_index] ^ l_state[(l_state[l_x] + l_state[l_y]) & 0xFF]);
            }
            return l_result;
        }

        /// <summary>
        /// 配列の2要素を入れ替える
        /// </summary>
        /// <param name="io_array">配列</param>
        /// <param name="i_index1">位置1</param>
        /// <param name="i_index2">位置2</param>
        private static void swap(byte[] io_array, int i_index1, int i_index2)
        {
            byte l_value = io_array[i_index1];
            io_array[i_index1] = io_array[i_index2];
            io_array[i_index2] = l_value;
        }

        /// <summary>
        /// BinderTKの例外を作成する
        /// </summary>
        /// <param name="i_returnCode">戻り値コード</param>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">原因の例外（無ければnull）</param>
        /// <returns>例外</returns>
        private static CIwException createException(int i_returnCode, string i_message, System.Exception i_innerException)
        {
            // MODULE_ID and the return code go into every exception, so callers tell failures
            // apart by code and not by message text.
            return new CIwException(i_message, i_innerException, MODULE_ID, i_returnCode);
        }
        #endregion
    }
}
