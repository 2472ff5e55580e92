using System;

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKにて利用する構造体を定義する抽象クラス。
    /// </summary>
    [Serializable]
    public abstract class CIwAbstractCCDData
    {
        #region フィールド

        /// <summary>
        /// アンマネージで利用するデータのサイズを格納するデータ領域です。
        /// </summary>
        private uint _unmanagedDataSize;

        #endregion フィールド

        #region プロパティ

        /// <summary>
        /// アンマネージで利用するデータのサイズを設定または取得します。
        /// </summary>
        /// <remarks>
        /// このプロパティは対応するアンマネージの構造体のプロパティである’UnmanagedDataSize’を意図して定義しています。
        /// </remarks>
        public virtual uint UnmanagedDataSize
        {
            get
            {
                uint ret = _unmanagedDataSize;
                return ret;
            }

            // The setter only stores the value. A derived class may override just the getter to
            // compute the size, and then this stored value is not what readers get.
            set
            {
                _unmanagedDataSize = value;
            }
        }
        
        #endregion プロパティ

        #region メソッド
        /// <summary>
        /// クラスのインスタンスを初期化します。
        /// </summary>
        protected CIwAbstractCCDData()
        {
        }

        /// <summary>
        /// インスタンスの情報を文字列に変換して返します。
        /// </summary>
        /// <returns>インスタンスの情報。</returns>
        public override string ToString()
        {
            // Reads the virtual property, so for a derived class with a computed getter, the
            // computed size is what appears here.
            string ret = string.Format(System.Globalization.CultureInfo.CurrentCulture, "UnmanagedDataSize: {0}", UnmanagedDataSize);
            return ret;
        }
        #endregion メソッド

}
}
