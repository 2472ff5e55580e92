/*
 * Holds a set of print settings as a map from DtAttribute to a value, kept sorted by attribute.
 * Values pass through CDtPrintSettingsUtility.CopyValue whenever they enter the map (constructors,
 * SetValue) and when GetValue hands them out. The copy constructor and Clone build a new instance
 * from another instance's map. SetValue, RemoveAttribute and ClearAttributes refuse to run while
 * IsReadOnly is true, but IsReadOnly has a public setter and each constructor sets it to false.
 * Some methods log entry and exit through CDtDefines.LOGGER, prefixed with LOG_CLASS_NAME.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// 印刷設定を管理するクラス
    /// </summary>
    [Serializable]
    public class CDtPrintSettings : IDtPrintSettings
    {

        #region public プロパティ

        /// <summary>
        /// 読み取り専用フラグ
        /// </summary>
        public bool IsReadOnly { get; set; }

        #endregion


        #region static 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintSettings";

        #endregion


        #region メンバ変数

        /// <summary>
        /// 印刷設定値の列挙
        /// </summary>
        private SortedList<DtAttribute, object> _settings = null;

        #endregion


        #region コンストラクタ

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public CDtPrintSettings()
        {
            // An out-of-memory failure here is logged and then rethrown, so the caller still
            // receives the original exception.
            try
            {
                // With the default comparer, the SortedList orders DtAttribute keys by their
                // underlying numeric value and holds each key at most once.
                _settings = new SortedList<DtAttribute, object>();
                // New instances start writable, and the other two constructors do the same.
                IsReadOnly = false;
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settings">印刷設定</param>
        public CDtPrintSettings(SortedList<int, Object> i_settings)
        {
            try
            {
                // A null argument is logged before the exception is thrown, unlike in the copy
                // constructor.
                if (i_settings == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_settings", "nullを指定できない。");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                IsReadOnly = false;
                _settings = new SortedList<DtAttribute, object>();

                // The source is itself a SortedList, so its keys are already unique and Add cannot
                // meet a duplicate here.
                foreach (KeyValuePair<int, Object> element in i_settings)
                {
                    // The int key is cast to DtAttribute without checking that it names a defined
                    // member; only SetValue performs that check.
                    this._settings.Add((DtAttribute)element.Key, CDtPrintSettingsUtility.CopyValue(element.Value));
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="i_printSettings">印刷設定</param>
        public CDtPrintSettings(CDtPrintSettings i_printSettings)
        {
            try
            {
                // A null source throws without logging.
                if (i_printSettings == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_printSettings", "nullを指定できない。");
                    throw ex;
                }

                // The copy is writable even when the source is read-only, and Clone inherits this.
                IsReadOnly = false;
                _settings = new SortedList<DtAttribute, object>();

                // Reads the other instance's private map directly and walks it in key order.
                var enumerator = i_printSettings._settings.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    _settings.Add(enumerator.Current.Key, CDtPrintSettingsUtility.CopyValue(enumerator.Current.Value));
                }
            }
            finally
            {
            }
        }


        #endregion


        #region public メソッド

        /// <summary>
        ///     印刷設定のクラスに保持する値を利用して、定型化した文字列として返す。
        /// </summary>
        /// <remarks>
        ///     印刷設定のクラスで保持しているデータを文字列として定型化して出力するメソッド。
        ///     本メソッドは、アプリケーション開発時のデバッグ用の情報を出力するためのメソッド
        /// </remarks>
        /// <returns>印刷設定のクラスで保持しているデータを表す文字列</returns>
        public override string ToString()
        {
            //変数宣言
            var logstr = String.Empty;

            try
            {
                var sb = new StringBuilder();
                // Example: with IsReadOnly false and one entry whose attribute prints as A and
                // whose value prints as 1, the builder holds "IsReadOnly: False, PrintSetting: A:
                // 1,\n " before trimming.
                sb.AppendFormat(CultureInfo.CurrentCulture, "IsReadOnly: {0}", IsReadOnly);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", PrintSetting: ");
                foreach (var de in _settings)
                {
                    string l_attr = de.Key.ToString();
                    string l_data = de.Value.ToString();
                    // In this literal, "\\n" is a backslash followed by n, not a newline, so each
                    // entry ends with four characters: comma, backslash, n, space.
                    sb.AppendFormat(CultureInfo.CurrentCulture, "{0}: {1},\\n ", l_attr, l_data);
                }
                // Removing the last four characters drops the final entry's separator, leaving
                // "...A: 1" in the example. With no entries nothing is removed, and the text ends
                // at "PrintSetting: ".
                if (_settings.Count > 0)
                {
                    sb.Remove(sb.Length - 4, 4);
                }

                logstr = sb.ToString();
            }
            catch (Exception)
            {
                //エラー時
                logstr = string.Empty;
                // Any failure, including a value whose ToString throws, propagates to the caller.
                throw;
            }

            //戻り値
            return logstr;
        }


        /// <summary>
        /// 印刷設定を判定する
        /// </summary>
        /// <param name="i_id">印刷設定属性</param>
        /// <returns>true：印刷設定あり false：印刷設定なし</returns>
        public bool IsExistAttribute(DtAttribute i_id)
        {
            var ret = false;

            try
            {
                // Scans every pair in turn; because keys are compared by enum value, the answer
                // matches a direct key lookup.
                ret = _settings.Any(element => element.Key == i_id);
            }
            finally
            {
            }

            return ret;
        }


        /// <summary>
        /// 印刷設定を取得する
        /// </summary>
        /// <param name="i_id">印刷設定属性</param>
        /// <returns>印刷設定</returns>
        public object GetValue(DtAttribute i_id)
        {
            // An absent attribute yields null, so a caller cannot tell it apart from a stored
            // value that comes back as null.
            object ret = null;

            try
            {
                //印刷設定を取得する
                if (_settings.TryGetValue(i_id, out ret))
                {
                    //正常時の場合、元の印刷設定を変更しないように、ディープコピーする
                    ret = CDtPrintSettingsUtility.CopyValue(ret);
                }
                else
                {
                    //異常時の場合、nullを返す
                    ret = null;
                }
            }
            finally
            {
            }

            return ret;
        }


        /// <summary>
        /// 印刷設定を設定する
        /// </summary>
        /// <param name="i_id">印刷設定属性</param>
        /// <param name="i_value">印刷設定</param>
        public void SetValue(DtAttribute i_id, Object i_value)
        {
            try
            {
                //引数チェック
                if (!Enum.IsDefined(typeof(DtAttribute), i_id))
                {
                    // The enum check runs before the read-only check, so an undefined id throws
                    // ArgumentOutOfRangeException even on a read-only instance.
                    ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("i_id", "印刷設定が存在しない。");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { ex.Message });
                    throw ex;
                }

                // After this check, any existing entry is removed and the new one is added. Add
                // throws on an existing key, so removing first makes the pair an
                // insert-or-replace, and removing a missing key does nothing.
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("読み取り専用モードの印刷設定です。変更を加えないで下さい。");
                }


                //印刷設定が存在する場合
                this._settings.Remove(i_id);

                //印刷設定属性、印刷設定値で設定情報をリストへ追加
                this._settings.Add(i_id, CDtPrintSettingsUtility.CopyValue(i_value));
            }
            finally
            {
            }
        }


        /// <summary>
        /// 印刷設定リストを取得する
        /// </summary>
        /// <returns>印刷設定リスト</returns>
        public IList<DtAttribute> GetAttributeList()
        {
            // Starts as an empty list, so callers get an empty list rather than null when there is
            // no map.
            IList<DtAttribute> psList = new List<DtAttribute>();
            try
            {
                if (_settings != null)
                {
                    // ToList builds a separate list in ascending attribute order; changing that
                    // list does not change the settings.
                    psList = _settings.Keys.ToList();
                }
            }
            finally
            {
            }

            //作成した印刷設定属性リストを返す
            return psList;
        }


        /// <summary>
        /// 印刷設定属性数取得
        /// </summary>
        /// <returns>印刷設定属性数</returns>
        public int GetAttributeCount()
        {
            int count = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAttributeCount");

                count = _settings.Count;

            }
            finally
            {
                // Runs even when an exception occurs, logging the count as it stood at that point,
                // which is 0 if it had not yet been read.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAttributeCount", "Return = {0}", count);
            }

            return count;
        }


        /// <summary>
        /// 印刷設定を削除する
        /// </summary>
        /// <param name="i_id">印刷設定属性</param>
        public void RemoveAttribute(DtAttribute i_id)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RemoveAttribute", "Argument1 = {0}", i_id);

                // Removing an attribute that is not present does nothing; only the read-only state
                // makes this throw, and the end log in finally is still written.
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("読み取り専用モードの印刷設定です。変更を加えないで下さい。");
                }

                _settings.Remove(i_id);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveAttribute");
            }
        }


        /// <summary>
        /// 全印刷設定を削除する
        /// </summary>
        public void ClearAttributes()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearAttributes");

                // Read-only instances throw here instead of clearing, the same rule as in
                // RemoveAttribute.
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("読み取り専用モードの印刷設定です。変更を加えないで下さい。");
                }

                _settings.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearAttributes");
            }
        }


        /// <summary>
        /// クローンを作成
        /// </summary>
        /// <returns>作成した印刷設定クラスのインスタンス</returns>
        public IDtPrintSettings Clone()
        {
            IDtPrintSettings obj = null;

            try
            {
                // The clone is built through the copy constructor, so its values pass through
                // CopyValue and it is writable whatever this instance's IsReadOnly is.
                obj = new CDtPrintSettings(this);
            }
            finally
            {
            }

            return obj;
        }

        #endregion
    }
}
