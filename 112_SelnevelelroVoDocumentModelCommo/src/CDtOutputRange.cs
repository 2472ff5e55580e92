using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// 印刷クラス内部で使用される範囲クラス
    /// </summary>
    public class CDtOutputRange
    {
        #region property

        /// <summary>
        /// 指定の方法
        /// </summary>
        public DtOutputRangeMode RangeMode
        {
            get;
            set;
        }

        /// <summary>
        /// 指定によって意味が変化する値
        /// </summary>
        /// <remarks>
        /// RangeModeがPartialの場合、スペースで区切られた段位(例：4A 4B 10A)
        /// すなわち、小文字は避ける
        /// </remarks>
        public string RangeValue
        {
            // Nothing here checks RangeValue against RangeMode; the format rule in the remarks is
            // left to the code that reads it.
            get;
            set;
        }
        #endregion // property

        #region constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputRange()
        {
            this.RangeMode = DtOutputRangeMode.None;
            // RangeValue starts as an empty string, not null. The one-argument constructor chains
            // here and keeps that, while the two-argument one stores whatever it is given, null
            // included.
            this.RangeValue = string.Empty;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_rangeMode">指定の方法</param>
        public CDtOutputRange(DtOutputRangeMode i_rangeMode)
            : this()
        {
            this.RangeMode = i_rangeMode;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_rangeMode">指定の方法</param>
        /// <param name="i_rangeValue">指定によって意味が変化する値</param>
        public CDtOutputRange(DtOutputRangeMode i_rangeMode, string i_rangeValue)
            : this()
        {
            this.RangeMode = i_rangeMode;
            this.RangeValue = i_rangeValue;
        }
        #endregion // constructor

        #region method
        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "{0}: {1}", "RangeMode", this.RangeMode);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "RangeValue", this.RangeValue);

            return sb.ToString();
        }
        #endregion // method
    }
}
