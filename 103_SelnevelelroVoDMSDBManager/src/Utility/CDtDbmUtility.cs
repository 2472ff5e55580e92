/*
 * Static helpers shared by the database manager. They cover a process-wide extended-info IPC
 * getter created on first use, and checks on extensions, items and states that decide when
 * database data or thumbnails are needed. They also convert strings to and from colors, dates and
 * typed property values, wrap COM initialization, and trim a trailing path separator. The only
 * shared state is the IPC getter, its lock and a logger used by the path trimming. Under COM
 * rules, the CoInitialize and CoUninitialize wrappers act on the calling thread, and each
 * successful initialization needs a matching uninitialize on that same thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;


namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    public static class CDtDbmUtility
    {
        /// <summary>
        /// Guards the creation of the IPC getter so that racing threads build only one instance.
        /// </summary>
        private static System.Object s_extendedInfoIpcGetter_lock = new System.Object();
        private static CDtExtendedInfoIpcGetter s_extendedInfoIpcGetter = null;

        /// <summary>
        /// LIKE wildcard for any run of characters.
        /// </summary>
        public const string DEF_ALLCHAR = "%";
        #region メソッド

        /// <summary>
        /// Uses double-checked creation: the outer test skips the lock once the getter exists, and
        /// the inner test stops a second thread that waited on the lock from creating another
        /// instance. RecoveryExecute is passed to the getter's constructor.
        /// </summary>
        public static CDtExtendedInfoIpcGetter GetExtendedInfo()
        {
            if (s_extendedInfoIpcGetter == null)
            {
                lock (s_extendedInfoIpcGetter_lock)
                {
                    if (s_extendedInfoIpcGetter == null)
                    {
                        s_extendedInfoIpcGetter = new CDtExtendedInfoIpcGetter(CDtDBManagerUtility.RecoveryExecute);
                    }
                }
            }
            return s_extendedInfoIpcGetter;
        }

        /// <summary>
        /// ファイルの拡張子から、ファイルの拡張子からドットを抜いた文字列を返す
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static String ExtensionWithoutDot(string extension)
        {
            // Null, empty or whitespace input is returned unchanged.
            if (string.IsNullOrWhiteSpace(extension))
            {
                return extension;
            }
            if (!extension.StartsWith(".", StringComparison.CurrentCultureIgnoreCase))
            {
                return extension;
            }
            // Removes exactly one leading dot: ".pdf" becomes "pdf", "pdf" stays "pdf", and "..x"
            // becomes ".x".
            return extension.Substring(1);
        }
        /// <summary>
        /// FileSystemInfoの拡張子から、ファイルの拡張子からドットを抜いた文字列を返す
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static String ExtensionWithoutDot(FileSystemInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            // FileSystemInfo.Extension includes the dot, so "a.txt" gives ".txt" and then "txt". A
            // file without an extension gives an empty string.
            return ExtensionWithoutDot(file.Extension);
        }

        /// <summary>
        /// DBから情報を取得する必要があるファイル拡張子かどうか
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static bool NeedGetDBData(string extension)
        {
            // Expects the extension without its dot: "PDF" is true but ".pdf" is false. A null
            // extension compares lower than "pdf" and returns false.
            return string.Compare(extension, "pdf", StringComparison.OrdinalIgnoreCase) == 0;
        }


        /// <summary>
        /// DBから情報を取得する必要があるファイルかどうか
        /// </summary>
        /// <param name="i_item">列挙対象アイテム</param>
        /// <returns>DBから情報を取得する必要がある場合 true, それ以外の場合 false</returns>
        public static bool NeedGetDBData(CDtItem i_item)
        {
            if (i_item != null)
            {
                // Only file items are checked, so folders and other item types return false.
                CDtFileItem fileItem = i_item as CDtFileItem;
                if (fileItem != null
                    && NeedGetDBData(fileItem.FileExtension))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// DBから情報を取得する必要があるファイルを含んでいるかどうか
        /// </summary>
        /// <param name="i_itemList">列挙対象のアイテムリスト</param>
        /// <returns>DBから情報を取得する必要がある場合 true, それ以外の場合 false</returns>
        public static bool NeedGetDBData(IList<CDtItem> i_itemList)
        {
            // Stops at the first item that needs database data. A null or empty list returns
            // false.
            if (i_itemList != null)
            {
                foreach (CDtItem item in i_itemList)
                {
                    if (NeedGetDBData(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// DocuShare属性(拡張属性)が要求がなされているかどうかを返却する。
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <returns></returns>
        public static bool HasExtensionPropety(IList<CDtItemProperty> i_requestingProperties)
        {
            bool result = false;

            // True as soon as one requested property has the extension property type. A null or
            // empty list returns false.
            if (i_requestingProperties != null)
            {
                foreach (var item in i_requestingProperties)
                {
                    if (item.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// 基本属性を設定する
        /// </summary>
        /// <remarks>
        /// i_valueがnullの場合は何もしない
        /// </remarks>
        /// <param name="io_item">対象EDD空間アイテム</param>
        /// <param name="i_value">設定値</param>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <param name="i_itemPropertyDefinition">キャビネットのアイテム属性の定義</param>
        static public void SetItemBasicProperties(CDtItem io_item, object i_value, String i_propertyName, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // Looks up the property by name in the cabinet definition, clones it without its
            // value, sets the new value and adds the clone. The definition's own property object
            // is left untouched.
            if (io_item == null)
            {
                throw new ArgumentNullException("io_item");
            }
            if (i_itemPropertyDefinition == null)
            {
                throw new ArgumentNullException("i_itemPropertyDefinition");
            }

            if (i_value != null) // 取得できた場合のみ 
            {
                //基本属性が取得されている
                CDtItemProperty tmpProperty = i_itemPropertyDefinition.GetBasicItemProperty(i_propertyName);
                tmpProperty = tmpProperty.CloneExceptValue();
                tmpProperty.Value = i_value;
                io_item.BasicProperties.Add(tmpProperty);
            }
        }

        /// <summary>
        /// 属性を設定する
        /// </summary>
        /// <remarks>
        /// i_valueがnullの場合は何もしない
        /// </remarks>
        /// <param name="io_item">対象EDD空間アイテム</param>
        /// <param name="i_value">設定値</param>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <param name="i_itemPropertyDefinition">キャビネットのアイテム属性の定義</param>
        static public void SetItemExtendProperties(CDtItem io_item, object i_value, String i_propertyName, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // Works like SetItemBasicProperties, but takes the property from the extension
            // definitions and adds it to ExtendProperties.
            if (io_item == null)
            {
                throw new ArgumentNullException("io_item");
            }
            if (i_itemPropertyDefinition == null)
            {
                throw new ArgumentNullException("i_itemPropertyDefinition");
            }

            if (i_value != null) // 取得できた場合のみ 
            {
                //拡張属性が取得されている
                CDtItemProperty tmpProperty = i_itemPropertyDefinition.GetExtensionItemProperty(i_propertyName);
                tmpProperty = tmpProperty.CloneExceptValue();
                tmpProperty.Value = i_value;
                io_item.ExtendProperties.Add(tmpProperty);
            }
        }

        /// <summary>
        /// DBのサムネイルを使用したいかどうか
        /// </summary>
        /// <param name="i_extension"></param>
        /// <param name="i_extState"></param>
        /// <returns></returns>
        public static bool UseThumbnailsFromDBM(string i_extension, DtExtendedInfoState i_extState)
        {
            //すでに通常のサムネイルが存在している場合は、DBのサムネイルは使用しない
            if (i_extState.HasFlag(DtExtendedInfoState.ThumbFromOS))
            {
                return false;
            }

            // PDFの場合
            // IWEの場合
            if ("pdf".Equals(i_extension, StringComparison.OrdinalIgnoreCase)
                || "iwe".Equals(i_extension, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// DMS空間のサムネイルを要求したかどうかを返却する
        /// </summary>
        /// <param name="i_thumbnailsRequlest"></param>
        /// <returns></returns>
        public static bool RequestAnyThumbnails(CDtThumbnailsRequest i_thumbnailsRequlest)
        {
            // A null request returns false. Asking for any one of the large, medium or small sizes
            // is enough to return true.
            return (i_thumbnailsRequlest != null
                    && (i_thumbnailsRequlest.Thumbnails_L 
                    || i_thumbnailsRequlest.Thumbnails_M 
                    || i_thumbnailsRequlest.Thumbnails_S));
        }

        /// <summary>
        /// PDF拡張情報上書き対象かどうかを返却する。
        /// </summary>
        /// <param name="i_extendedInfoState"></param>
        /// <returns></returns>
        public static bool RequireOverwriteExProperty(DtExtendedInfoState i_extendedInfoState)
        {
            // These are exact equality tests, not flag tests. ExtendedCompleted alone is false,
            // ThumbnailDelete combined with ExtendedCompleted is true, and adding any further flag
            // to that combination makes it false.
            if (i_extendedInfoState == DtExtendedInfoState.None
                || i_extendedInfoState == DtExtendedInfoState.NotProcessed
                || i_extendedInfoState == DtExtendedInfoState.ExtendedRetry
                || i_extendedInfoState == (DtExtendedInfoState.ThumbnailDelete | DtExtendedInfoState.ExtendedCompleted))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// DBMの情報取得除外対象かどうか
        /// </summary>
        /// <param name="i_extendedInfoState"></param>
        /// <returns></returns>
        public static bool IsExcludeTarget(DtExtendedInfoState i_extendedInfoState)
        {
            // Also exact equality, so a state that combines NotProcessed with another flag is not
            // excluded.
            if (i_extendedInfoState == DtExtendedInfoState.NotProcessed
                || i_extendedInfoState == DtExtendedInfoState.ExtendedRetry)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ARGB値(#FF0000など)からColorに変換する。
        /// </summary>
        /// <param name="i_hex">ARGB値</param>
        /// <returns></returns>
        public static Color? ColorFromArgb(string i_hex)
        {
            if (i_hex == null)
            {
                return null;
            }

            string argbString = i_hex;
            // Only one leading "#" is removed. Text without it is parsed as is.
            if (argbString.StartsWith("#", StringComparison.CurrentCulture))
            {
                argbString = argbString.Substring(1);
            }

            int argb = 0;
            // Parses the text as hex into a signed int. "#FF0000" gives 0x00FF0000, whose alpha
            // byte is 0, so the color is fully transparent red. "#FFFF0000" gives -65536, which is
            // opaque red. A "0x" prefix or more than eight digits fails and returns null.
            if (int.TryParse(argbString, NumberStyles.HexNumber, NumberFormatInfo.CurrentInfo, out argb))
            {
                return Color.FromArgb(argb);
            }
            return null;
        }

        /// <summary>
        /// Color(Nullable型)をARGB値(#FF0000など)に変換する。
        /// </summary>
        /// <param name="i_clr">Color</param>
        /// <returns></returns>
        public static string ColorToArgb(Color? i_clr)
        {
            if (i_clr == null)
            {
                return null;
            }

            // ToArgb puts alpha in the high byte. X8 pads to eight hex digits, so opaque red
            // becomes "#FFFF0000", which ColorFromArgb parses back to the same color.
            int cint = i_clr.Value.ToArgb();
            return string.Format(CultureInfo.CurrentCulture, "#{0:X8}", cint);
        }

        /// <summary>
        /// 日時情報を文字列に変換する。
        /// </summary>
        /// <param name="i_time">日時情報</param>
        /// <returns></returns>
        public static string DateTimeToString(DateTime i_time)
        {
            DateTime tmp = i_time;
            // Uses a fixed invariant format with milliseconds. The DateTimeKind is not converted,
            // so local and UTC values each print their own clock time.
            return tmp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 日時情報を文字列に変換する。
        /// </summary>
        /// <param name="i_time">日時情報</param>
        /// <returns></returns>
        public static string DateTimeToFileTimeString(DateTime i_time)
        {
            // A local time is converted to UTC first, and an unspecified kind is taken as UTC. The
            // count is printed as a decimal integer, which ConvertStringToItemPropertyValue reads
            // back. A time before the file-time epoch throws ArgumentOutOfRangeException.
            return i_time.ToFileTimeUtc().ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 文字列を属性値に変換する。
        /// </summary>
        /// <param name="i_value">変換する値(文字列)。</param>
        /// <param name="i_convertToType">変換先の型。<see cref="CDtCabinetItemPropertyDefinition.GetBasicPropertyType"/>で取得可能である。</param>
        /// <returns>変換された値。失敗した場合はnullが返る。</returns>
        public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
        {
            if (i_value == null)
            {
                throw new ArgumentNullException("i_value");
            }
            if (i_convertToType == null)
            {
                throw new ArgumentNullException("i_convertToType");
            }

            // Stays null for a type not listed below and for text that fails to parse as the
            // requested type.
            object result = null;
            //DocuWorks DocumentHandlerのIDmcNaturalObjectPropertyDefProperty.PropertyType参照
            if (i_convertToType.Equals(typeof(String)))
            {
                //文字列型
                result = i_value;
            }
            else if (i_convertToType.Equals(typeof(DateTime)))
            {
                //日時型
                //文字列から直接変換するか、
                //.NETのFileTimeからの変換を行う(C#のVersionによって一致しない可能性があるため後者を優先する)
                DateTime convDT = new DateTime();
                // The date-text form is tried first. Text without a zone is taken as UTC, text
                // with an offset is shifted to UTC, and the result has Kind Utc.
                if (DateTime.TryParse(i_value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out convDT))
                {
                    result = convDT;
                }
                else
                {
                    // Expects the decimal number produced by DateTimeToFileTimeString. Text that
                    // is neither a date nor an integer leaves the result null.
                    long fileTime;
                    if (long.TryParse(i_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out fileTime))
                    {
                        // FromFileTimeUtc returns a value with Kind Utc. A negative or
                        // out-of-range number throws ArgumentOutOfRangeException, which this
                        // method does not catch.
                        convDT = DateTime.FromFileTimeUtc(fileTime);
                        result = convDT;
                    }
                }
            }
            else if (i_convertToType.Equals(typeof(long)))
            {
                //long数値型
                long convertLong = 0;
                // Uses the current culture with integer style, so "1,000" fails and leaves the
                // result null.
                if (long.TryParse(i_value, out convertLong))
                {
                    result = convertLong;
                }
            }
            else if (i_convertToType.Equals(typeof(int)))
            {
                //整数型
                int convertInt = 0;
                if (int.TryParse(i_value, out convertInt))
                {
                    result = convertInt;
                }
            }
            else if (i_convertToType.Equals(typeof(Double)))
            {
                //実数型
                Double convertDouble = 0;
                // Parses with the invariant culture and Float style, so "1.5" succeeds, while
                // "1,5" and thousands separators fail.
                if (Double.TryParse(i_value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out convertDouble))
                {
                    result = convertDouble;
                }
            }
            else if (i_convertToType.Equals(typeof(float)))
            {
                //実数型
                float convertDouble = 0;
                if (float.TryParse(i_value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out convertDouble))
                {
                    result = convertDouble;
                }
            }
            else if (i_convertToType.Equals(typeof(bool)))
            {
                //bool変数型
                //DMServiceなどで使用するため実装を行っているが、DB側では使用する予定がないメソッド
                bool convertBool;
                // Accepts "True" and "false" in any case, but not "1" or "0". The early return
                // gives the same result as falling through.
                if (bool.TryParse(i_value, out convertBool))
                {
                    result = convertBool;
                }
                return result;
            }

            return result;
        }

        #endregion
        #region 内部クラス宣言
        /// <summary>
        /// Flags passed to CoInitializeEx. None is 0, which COM treats as the multithreaded
        /// apartment.
        /// </summary>
        [Flags]
        private enum COINIT : int
        {
            None = 0x00,
            APARTMENTTHREADED = 0x02,
            DISABLEOLE1DDE = 0x04,
            SPEEDOVERMEMORY = 0x08,
        }
        #endregion

        #region Win32API定義

        /// <summary>
        /// Win32API定義
        /// </summary>
        private static class NativeMethods
        {
            #region COM
            /// <summary>
            /// 指定した COM ライブラリを初期化し、シングル スレッド アパートメントのスレッド並行モデルを設定します。			
            /// </summary>
            /// <remarks>
            /// <para>実装により、スレッド並行モデル（Windows 95）、内部的に分散 OLE オートメーションを同期する必要がある場合がある、複数の単一スレッド アパートメント (STA) を含むマルチスレッド アパートメント (MTA) とシングル スレッド アパートメント (STA) によって提供されます。			</para>
            /// <para>新しいアプリケーションは、CoInitializeEx 関数の COINIT 列挙型値に含まれる COINIT_MULTITHREAD フラグ もしくは、 COINIT_APARTMENTTHREADED フラグでシングルスレッドアパートメントを使用します。			</para>
            /// <para>マルチスレッド アパートメントが使用されるためには、少なくとも 1 つのスレッドが、必要な時はいつでもスマート プロキシを破棄できるよう、存続期間はマルチスレッド アパートメントのそれに渡るスレッド間での参照を保持する MULTITHREADED モデルで CoInitializeEx を呼び出す必要があります。	</para>
            ///	<para>アプリケーションが OLE に依存していない ADO を使用する必要な場合に、別の方法は C の COM からループを使用して OLE インポート ライブラリでリンクしない方がよいです。		</para>
            /// </remarks>
            /// <param name="pvReserved">予約済み。[in] NULL 値にする必要があります。{0x00000000};</param>
            /// <returns></returns>
            [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
            internal static extern int CoInitialize(
                [In, Optional] IntPtr pvReserved);

            /// <summary>
            /// COM のスレッド並行モデルとランタイムの、他のオプション動作を初期化します。			
            /// </summary>
            /// <remarks>
            /// <para>アプリケーションは、呼び出すすべてのスレッド上で最低 1 回 CoInitializeEx を呼び出す必要があります。			</para>
            ///	<para>実装により、スレッド並行モデル（Windows 95）、内部的に分散 OLE オートメーションを同期する必要がある場合がある、複数の単一スレッド アパートメント (STA) を含むマルチスレッド アパートメント (MTA) とシングル スレッド アパートメント (STA) によって提供されます。</para>
            /// <para>新しいアプリケーションは、CoInitializeEx 関数の COINIT 列挙型値に含まれる COINIT_MULTITHREAD フラグ もしくは、 COINIT_APARTMENTTHREADED フラグでシングルスレッドアパートメントを使用します。	</para>
            /// <para>マルチスレッド アパートメントが使用されるためには、少なくとも 1 つのスレッドが、必要な時はいつでもスマート プロキシを破棄できるよう、存続期間はマルチスレッド アパートメントのそれに渡るスレッド間での参照を保持する MULTITHREADED モデルで CoInitializeEx を呼び出す必要があります。	</para>
            /// <para>アプリケーションが OLE に依存していない ADO を使用する必要な場合に、別の方法は C の COM からループを使用して OLE インポート ライブラリでリンクしない方がよいです。		</para>
            /// </remarks>
            /// <param name="pvReserved">予約済み。[in] NULL 値にする必要があります。{0x00000000};</param>
            /// <param name="coinit">使用しているアパート形式を決定する COINIT 列挙型値。	</param>
            /// <returns></returns>
            [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
            internal static extern int CoInitializeEx(
                [In, Optional] IntPtr pvReserved,
                COINIT coinit);
            /// <summary>
            /// Balances each successful CoInitialize or CoInitializeEx call on the same thread.
            /// </summary>
            [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
            internal static extern void CoUninitialize();
            #endregion
        }
        #endregion

        /// <summary>
        /// Used only by RemoveLastSeparator, which logs at level 15.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        /// <summary>
        /// libに対応するスレッドで一度だけ初期化を行う
        /// </summary>
        /// <returns>成功 S_OK (0x00000000) 失敗 E_FAIL (0x80004005)</returns>
        public static int CoInitialize()
        {
            // First tries a single-threaded apartment. A negative HRESULT, such as
            // RPC_E_CHANGED_MODE on a thread already in the multithreaded apartment, leads to a
            // retry with CoInitializeEx and flags 0. In that case the retry returns S_FALSE.
            // S_FALSE (1) from a thread that is already initialized is not negative, so it is
            // returned without a retry.
            int result = NativeMethods.CoInitialize(IntPtr.Zero);

            if (result < 0)
            {
                result = NativeMethods.CoInitializeEx(IntPtr.Zero, COINIT.None);
            }
            return result;
        }

        /// <summary>
        /// スレッドでのOLEクラスのインスタンスをすべて閉じ、リソースを解放し、スレッドを使用していないことを知らせる
        /// </summary>
        public static void CoUninitialize()
        {
            // Under COM rules, this must run once for each successful initialization on this
            // thread, including those that returned S_FALSE.
            NativeMethods.CoUninitialize();
        }

        /// <summary>
        /// i_targetPath文字列の右端に"/"もしくは"\"があれば取り除く。"/"と"\"が連続した場合は１つのみ取り除く
        /// </summary>
        /// <param name="i_targetPath">取り除く対象のパス文字列</param>
        /// <returns></returns>
        public static string RemoveLastSeparator(string i_targetPath)
        {
            if (i_targetPath == null)
            {
                return null;
            }

            string result = i_targetPath;

            s_logger.LogComment(15u, "RemoveLastSeparator Before: path={0}", result);

            // "/" is checked before "\", and only one character is removed. So "a\/" becomes "a\",
            // and "a//" becomes "a/". An empty string is returned unchanged.
            if (endsWithSeparator(i_targetPath, "/"))
            {
                result = removeLastSeparator(result, "/");
            }
            else if (endsWithSeparator(i_targetPath, "\\"))
            {
                result = removeLastSeparator(result, "\\");
            }

            s_logger.LogComment(15u, "RemoveLastSeparator After: path={0}", result);

            return result;
        }
        /// <summary>
        /// i_targetPathの右端が区切り文字と一致する場合は、その区切り文字を取り除く
        /// </summary>
        /// <param name="i_targetPath">取り除く対象のパス文字列</param>
        /// <param name="i_separatorChar">取り除く区切り文字</param>
        /// <returns></returns>
        private static string removeLastSeparator(string i_targetPath, string i_separatorChar)
        {
            if (i_targetPath == null)
            {
                return null;
            }

            // Checks the ending again so that it can be called on its own, then drops exactly the
            // last character.
            if (endsWithSeparator(i_targetPath, i_separatorChar))
            {
                return i_targetPath.Substring(0, i_targetPath.Length - 1);
            }

            return i_targetPath;
        }

        private static bool endsWithSeparator(string i_targetPath, string i_separatorChar)
        {
            // Null or empty paths give false. The ignore-case option has no effect on separator
            // characters.
            return (!String.IsNullOrEmpty(i_targetPath) && i_targetPath.EndsWith(i_separatorChar, StringComparison.OrdinalIgnoreCase));
        }
    }
}
