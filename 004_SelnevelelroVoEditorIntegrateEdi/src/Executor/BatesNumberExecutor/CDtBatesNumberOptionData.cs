using System;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    /// <summary>
    /// Settings for one number format: digit count, first number, and text placed before and after
    /// it.
    /// </summary>
    internal class CDtBatesNumberOptionData
    {
        #region Property

        /// <summary> Bates Number 桁数 </summary>
        public Int32 NumberFigure { get; set; }

        /// <summary> Bates Number 開始番号 </summary>
        public Int64 StartNumber { get; set; }

        /// <summary> Bates Number 接頭文字列 </summary>
        public String Prefix { get; set; }

        /// <summary> Bates Number 接尾文字列 </summary>
        public String Suffix { get; set; }

        #endregion Property

        #region Constructor

        /// <summary> コンストラクタ </summary>
        public CDtBatesNumberOptionData()
        {
        }

        #endregion Constructor

        #region フレームワーク依存メソッド(ToString) - 変更不可

        /// <summary> インスタンスの文字列表現を返却する。 </summary>
        /// <returns> インスタンスの文字列表現 </returns>
        public override String ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, new Object[] { "Base", base.ToString(), "NumberFigure", this.NumberFigure, "StartNumber", this.StartNumber, "Prefix", this.Prefix, "Suffix", this.Suffix });
        }

        #endregion フレームワーク依存メソッド(ToString)
    }
}
