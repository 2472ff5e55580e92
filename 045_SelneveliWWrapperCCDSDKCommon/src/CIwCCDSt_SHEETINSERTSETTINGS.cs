#region USER NAME SPACE

using System;
using System.Globalization;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>インサータによる用紙挿入の設定(1件分)の構造体</para>
    /// <para>設定の項目は、この構造体の配列として設定する</para>
    /// </summary>
    public class CIwCCDSt_SHEETINSERTSETTINGS : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        private UInt32 _insertPosition;
        private UInt32 _inserterId;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>挿入位置(ページ番号)</para>
        /// <para>0: 未使用の要素</para>
        /// </summary>
        public UInt32 InsertPosition
        {
            get
            {
                return this._insertPosition;
            }
            set
            {
                this._insertPosition = value;
            }
        }

        /// <summary>
        /// <para>挿入する用紙の給紙元のインサータID</para>
        /// </summary>
        public UInt32 InserterId
        {
            get
            {
                return this._inserterId;
            }
            set
            {
                this._inserterId = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_SHEETINSERTSETTINGS()
        {
            // 公開プロパティの初期化
            this._insertPosition = 0;
            this._inserterId = 0;

            // 設定の項目のサイズをこの値で割ると要素数になる
            this.UnmanagedDataSize = sizeof(UInt32) * 2;
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// <para>Print members of this class to a string.</para>
        /// </summary>
        /// <returns>メンバを文字列として返します</returns>
        public override string ToString()
        {
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} InsertPosition: {1} InserterId: {2}",
                                            base.ToString(),
                                            this.InsertPosition,
                                            this.InserterId);

            return toReturn;
        }

        #endregion
    }
}
