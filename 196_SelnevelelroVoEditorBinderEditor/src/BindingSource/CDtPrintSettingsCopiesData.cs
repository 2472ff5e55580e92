/*
 * Bindable data for the print copies setting. MaxValue, MinValue, Value and CopiesRangeString each
 * raise PropertyChanged under the matching public constant only when they change, alongside the
 * key, visibility and enabled state inherited from CDtItemsControlData. Nothing here keeps Value
 * between MinValue and MaxValue or builds CopiesRangeString from them; callers set each one on its
 * own.
 */
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource
{
    /// <summary>
    /// 印刷部数設定用アイテムコントロールデータ
    /// </summary>
    public class CDtPrintSettingsCopiesData : CDtItemsControlData
    {
        #region プロパティ名
        /// <summary>
        /// MaxValueのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_MAX = "MaxValue";

        /// <summary>
        /// MinValueのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_MIN = "MinValue";

        /// <summary>
        /// Valueのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_VALUE = "Value";

        /// <summary>
        /// CopiesRangeStringのプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_COPIES_RANGE_STRING = "CopiesRangeString";

        #endregion

        #region MaxValue
        /// <summary>
        /// All three counts start at 1, so a new instance allows exactly one copy until the bounds
        /// are set.
        /// </summary>
        private int _maxValue = 1;

        /// <summary>
        /// 部数の最大値
        /// </summary>
        public int MaxValue
        {
            get
            {
                return this._maxValue;
            }
            set
            {
                // The static object.Equals compares the boxed ints by value, so only a real change
                // is announced.
                if (!Equals(this._maxValue, value))
                {
                    this._maxValue = value;
                    OnPropertyChanged(CDtPrintSettingsCopiesData.PROPERTY_NAME_MAX);
                }
            }
        }
        #endregion

        #region MinValue
        /// <summary>
        /// The inherited Equals ignores these counts, so two instances with different MinValue,
        /// MaxValue or Value but the same visibility and enabled state compare equal.
        /// </summary>
        private int _minValue = 1;

        /// <summary>
        /// 部数の最小値
        /// </summary>
        public int MinValue
        {
            get
            {
                return this._minValue;
            }
            set
            {
                if (!Equals(this._minValue, value))
                {
                    this._minValue = value;
                    OnPropertyChanged(CDtPrintSettingsCopiesData.PROPERTY_NAME_MIN);
                }
            }
        }
        #endregion

        #region Value
        /// <summary>
        /// Value can be set below MinValue or above MaxValue; no check or clamp is made here.
        /// </summary>
        private int _value = 1;

        /// <summary>
        /// 部数の設定値
        /// </summary>
        public int Value
        {
            get
            {
                return this._value;
            }
            set
            {
                if (!Equals(this._value, value))
                {
                    this._value = value;
                    OnPropertyChanged(CDtPrintSettingsCopiesData.PROPERTY_NAME_VALUE);
                }
            }
        }
        #endregion

        #region CopiesRangeString
        /// <summary>
        /// The range string starts empty rather than null, so setting it to null counts as a change
        /// and raises a notice.
        /// </summary>
        private string _copiesRangeString = string.Empty;

        /// <summary>
        /// 部数範囲文字列
        /// </summary>
        public string CopiesRangeString
        {
            get
            {
                return this._copiesRangeString;
            }
            set
            {
                // Strings are compared by content, so assigning an equal but separate string
                // raises nothing.
                if (!Equals(this._copiesRangeString, value))
                {
                    this._copiesRangeString = value;
                    OnPropertyChanged(CDtPrintSettingsCopiesData.PROPERTY_NAME_COPIES_RANGE_STRING);
                }
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// 本クラスが扱う種類を設定します。
        /// </summary>
        /// <param name="i_itemKey">アイテムキー情報</param>
        public CDtPrintSettingsCopiesData(DtBindingSourceKey i_itemKey)
            : base(i_itemKey)
        {
            // none handling
        }

        /// <summary>
        /// ToStringメソッド.
        /// </summary>
        /// <returns>文字列情報</returns>
        public override string ToString()
        {
            // The constants are joined into the format at run time. For example, max 5, min 1 and
            // value 2 give "base:" plus the base text, then ",MaxValue:5,MinValue:1, Value:2,
            // CopiesRangeString:" plus the string and a trailing space. The base text itself
            // begins with its own "base:".
            return string.Format(
                CultureInfo.CurrentCulture,
                "base:{0}," +
                PROPERTY_NAME_MAX + ":{1}," +
                PROPERTY_NAME_MIN + ":{2}, " +
                PROPERTY_NAME_VALUE + ":{3}, " +
                PROPERTY_NAME_COPIES_RANGE_STRING + ":{4} ",
                base.ToString(),
                this.MaxValue,
                this.MinValue,
                this.Value,
                this.CopiesRangeString
                );
        }
    }
}
