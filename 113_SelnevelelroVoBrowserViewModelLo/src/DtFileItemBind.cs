/*
 * Holds one file record given as strings, converts its dates and flags in the constructor, and
 * defines value equality over it. Equals(object), == and != all go through the internal
 * Equals(DtFileItemBind), which compares every field except the server time. EqualsLocation
 * matches a location string either directly or after rebuilding it as a category file-id location
 * for this item's cabinet. NetworkDirectEdit is derived from two of the flags.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// DBから取得するファイル情報
    /// </summary>
    public struct DtFileItemBind
    {
        /// <summary>
        /// Second exact format tried for the server time: two-digit month and day, 24-hour clock,
        /// and F specifiers allowing up to three fractional-second digits.
        /// </summary>
        internal const string DATE_TIME_MILLISECOND_FORMAT = "MM/dd/yyyy HH:mm:ss.FFF";

        /// <summary>キャビネットID</summary>
        public string CabinetId
        {
            set { m_cabinetId = value; }
            get { return m_cabinetId; }
        }
        private string m_cabinetId;

        /// <summary>ファイルパス</summary>
        public string Path
        {
            set { m_path = value; }
            get { return m_path; }
        }
        private string m_path;

        /// <summary>ロケーション</summary>
        public string Location
        {
            set { m_location = value; }
            get { return m_location; }
        }
        private string m_location;

        /// <summary>ダウンロード時間</summary>
        public DateTime Dltime
        {
            set { m_dltime = value; }
            get { return m_dltime; }
        }
        private DateTime m_dltime;

        /// <summary>有効期限(サーバーデータベースのダウンロード時間)</summary>
        public DateTime ServerTime
        {
            set { m_serverTime = value; }
            get { return m_serverTime; }
        }
        /// <summary>
        /// Not compared by Equals, so two records that differ only in this value are equal.
        /// </summary>
        private DateTime m_serverTime;

        /// <summary>ファイル直接参照ファイル</summary>
        public bool FileDirectReference
        {
            set { m_filedirectreference = value; }
            get { return m_filedirectreference; }
        }
        private bool m_filedirectreference;

        /// <summary>チェックイン管理ファイル</summary>
        public bool CheckinManagement
        {
            set { m_checkinmanagement = value; }
            get { return m_checkinmanagement; }
        }
        private bool m_checkinmanagement;

        /// <summary>取消チェックアウト管理ファイル</summary>
        public bool UndoCheckoutManagement
        {
            set { m_undocheckoutmanagement = value; }
            get { return m_undocheckoutmanagement; }
        }
        private bool m_undocheckoutmanagement;

        /// <summary>ネットワーク直接編集利用可否</summary>
        public bool NetworkDirectEdit
        {
            // True only when the file is neither check-in managed nor a direct-reference file; for
            // example, CheckinManagement false and FileDirectReference true gives false.
            // UndoCheckoutManagement plays no part.
            get { return (!m_checkinmanagement && !m_filedirectreference); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_cabinetId">キャビネットID</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_location">ロケーション</param>
        /// <param name="i_dlTime">ダウンロード時間</param>
        /// <param name="i_serverTime">有効期限(サーバーデータベースのダウンロード時間)</param>
        /// <param name="i_filedirectreference">ファイル直接参照ファイル</param>
        /// <param name="i_checkinmanagement">チェックイン管理ファイル</param>
        /// <param name="i_undocheckoutmanagement">取消チェックアウト管理ファイル</param>
        public DtFileItemBind(string i_cabinetId, string i_filePath, string i_location, string i_dlTime, string i_serverTime, string i_filedirectreference, string i_checkinmanagement, string i_undocheckoutmanagement)
        {
            m_cabinetId = i_cabinetId;
            m_path = i_filePath;
            m_location = i_location;
            // Parsed with the invariant culture; a null string throws ArgumentNullException and an
            // unrecognized one throws FormatException.
            m_dltime = DateTime.Parse(i_dlTime, CultureInfo.InvariantCulture);
            // Exact parsing is tried first with the invariant general pattern "G" (MM/dd/yyyy
            // HH:mm:ss) and then with the millisecond format; TryParseExact writes m_serverTime
            // directly, so a failed try leaves DateTime.MinValue there until the parse below
            // replaces it.
            if (!DateTime.TryParseExact(i_serverTime, new[] {"G", DATE_TIME_MILLISECOND_FORMAT},
                                        DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out m_serverTime))
            {
                // Fallback for any other invariant-culture form; it throws when this parse also
                // fails.
                m_serverTime = DateTime.Parse(i_serverTime, CultureInfo.InvariantCulture);
            }
            // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
            // whitespace; anything else throws FormatException, and null throws
            // ArgumentNullException.
            m_filedirectreference = Boolean.Parse(i_filedirectreference);
            m_checkinmanagement = Boolean.Parse(i_checkinmanagement);
            m_undocheckoutmanagement = Boolean.Parse(i_undocheckoutmanagement);
        }

        /// <summary>
        /// ハッシュコード
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            // Delegates to ValueType.GetHashCode instead of hashing the fields that Equals
            // compares.
            return base.GetHashCode();
        }

        /// <summary>
        /// 同一チェック
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>true：等しい</returns>
        public override bool Equals(object obj)
        {
            // Null and boxed values of any other type are unequal.
            if (!(obj is DtFileItemBind))
            {
                return false;
            }

            // The cast makes overload resolution pick Equals(DtFileItemBind) instead of calling
            // this method again.
            return this.Equals((DtFileItemBind)obj);
        }

        /// <summary>
        /// ロケーション情報での比較です。
        /// </summary>
        /// <param name="i_location"></param>
        /// <returns></returns>
        public bool EqualsLocation(string i_location)
        {
            // A null argument never matches, even when Location itself is null.
            if (i_location == null) return false;

            // Direct match: an ordinal, case-insensitive comparison with the stored location.
            if (i_location.Equals(Location, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Otherwise the argument is turned into a file item and rebuilt as a category file-id
            // location under this record's CabinetId, which is then compared with Location in the
            // same way.
            CDtFileItem item = CDtCommonDataUtility.CreateFileItem(i_location);

            if (CDtCommonDataUtility.CreateCategoryFileIdLocation(this.CabinetId, item).Equals(this.Location, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 比較メソッド
        /// </summary>
        /// <see cref="http://msdn.microsoft.com/ja-jp/library/ms229018.aspx"/>
        /// <param name="i_other">比較対象</param>
        /// <returns>true：等しい</returns>
        internal bool Equals(DtFileItemBind i_other)
        {
            // キャビネットIDが等しければ同一と判断する
            if (this.m_cabinetId != i_other.m_cabinetId)
            {
                // String fields are compared with ==, which is ordinal and case-sensitive, unlike
                // the comparisons in EqualsLocation.
                return false;
            }

            // ファイルパスが等しければ同一と判断する
            if (this.m_path != i_other.m_path)
            {
                return false;
            }

            // ロケーションが等しければ同一と判断する
            if (this.m_location != i_other.m_location)
            {
                return false;
            }

            // DL時間が等しければ同一と判断する
            if (this.m_dltime != i_other.m_dltime)
            {
                // DateTime inequality compares ticks only, so the same ticks with different Kind
                // values still count as equal.
                return false;
            }

            // ファイル直接参照フラグが等しければ同一と判断する
            if (this.m_filedirectreference != i_other.m_filedirectreference)
            {
                return false;
            }

            // チェックイン管理フラグが等しければ同一と判断する
            if (this.m_checkinmanagement != i_other.m_checkinmanagement)
            {
                return false;
            }

            // 取消チェックアウトフラグが等しければ同一と判断する
            if (this.m_undocheckoutmanagement != i_other.m_undocheckoutmanagement)
            {
                return false;
            }

            // Reached only when all seven compared fields match; ServerTime is not among them.
            return true;
        } //method end

        /// <summary>
        /// == オペレータメソッド
        /// </summary>
        /// <param name="i_fileItemBind1">比較対象</param>
        /// <param name="i_fileItemBind2">比較対象</param>
        /// <returns>true：同じ</returns>
        public static bool operator ==(DtFileItemBind i_fileItemBind1, DtFileItemBind i_fileItemBind2)
        {
            // Both operands are struct values, so there is no null case, and the result matches
            // Equals(DtFileItemBind).
            return i_fileItemBind1.Equals(i_fileItemBind2);
        }

        /// <summary>
        /// != オペレータメソッド
        /// </summary>
        /// <param name="i_fileItemBind1">比較対象</param>
        /// <param name="i_fileItemBind2">比較対象</param>
        /// <returns>true：異なる</returns>
        public static bool operator !=(DtFileItemBind i_fileItemBind1, DtFileItemBind i_fileItemBind2)
        {
            return !i_fileItemBind1.Equals(i_fileItemBind2);
        }

    }//struct end
}//namespace end
