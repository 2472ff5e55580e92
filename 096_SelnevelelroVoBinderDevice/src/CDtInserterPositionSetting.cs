/*
 * Holds an immutable pair of insert position and inserter source for an inserter setting; both
 * values are fixed by the public constructor and exposed read-only.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// インサータ差し込み設定
    /// </summary>
    public class CDtInserterPositionSetting
    {
        #region Field

        /// <summary>
        /// 差込み位置
        /// </summary>
        private UInt32 _insertPosition;

        /// <summary>
        /// 給紙元
        /// </summary>
        private UInt32 _inserterSource;
        #endregion

        #region Constructor

        //CodeAnalysis対応
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtInserterPositionSetting()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_insertPosition">差込み位置</param>
        /// <param name="i_inserterSource">給紙元</param>
        [CLSCompliant(false)]
        public CDtInserterPositionSetting(UInt32 i_insertPosition, UInt32 i_inserterSource)
        {
            // Values are stored as given, with no range check. Because the parameterless
            // constructor is private, every instance is created through this one.
            try {
                this._insertPosition = i_insertPosition;
                this._inserterSource = i_inserterSource;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }
        #endregion

        #region Public,protected

        /// <summary>
        /// 差し込み位置取得（単位: 1／10 mm）
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 InsertPosition
        {
            get { return this._insertPosition; }
        }

        /// <summary>
        /// 給紙元取得
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 InserterSource
        {
            get { return this._inserterSource; }
        }

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            // Formats with the current culture; both unsigned values print as plain integers.
            return String.Format(CultureInfo.CurrentCulture,
                "InsertPosition: {0} InserterSource: {1}", this.InsertPosition, this.InserterSource);
        }

        #endregion
    }
}
