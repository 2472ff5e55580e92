using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 正規化固定小数型の表現構造体
    /// 【この構造体は、CPDFLのCNPL_FIXED構造体と1:1に対応しています。】
    /// 【((int)DALVINIA_FIXED型) / (2 ^ 16) ＝ 現在の値 として処理されます。】
    /// </summary>
    /// <br>Note       : IW_DALVINIA_FIXED(正規化固定小数型) 構造体定義</br>
    public struct IW_DALVINIA_FIXED
    {
        #region 変数宣言
        #region 定数
        /// <summary> 固定小数点表現ZERO値</summary>
        public const int ZERO = 0;

        /// <summary> 固定小数点表現MAX値</summary>
        public const int MAX = 0x7FFFFFFF;

        /// <summary> 固定小数点表現ONE値</summary>
        public const int ONE = 65536;
        #endregion

        /// <summary>固定小数点表現値</summary>
        private int m_fixedValue;

        #endregion

        #region 関数
        #region <共通>

        /// <summary>
        /// IW_DALVINIA_FIXED構造体コンストラクタ
        /// </summary>
        /// <param name="i_value">値</param>
        public IW_DALVINIA_FIXED(int i_value)
        {
            // Stores raw units of 1/65536, not a whole number: 65536 (ONE) is 1.0, 98304 is 1.5
            // and 1 is 1/65536.
            m_fixedValue = i_value;
        }

        /// <summary>
        /// IW_DALVINIA_FIXED(左辺)クラス定義値 → int(右辺)暗黙的型変換定義<br/>
        /// 左辺にCNPL_FIXED型が来た時には、暗黙的型変換を行います。
        /// </summary>
        /// <br>Note       : IW_DALVINIA_FIXED(左辺)クラス定義値 → int(右辺)暗黙的型変換定義</br>
        /// <param name="i_instanceValue">左辺のinstanceValue値</param>
        /// <returns>IW_DALVINIA_FIXED型をint型に変換した値</returns>
        public static implicit operator int(IW_DALVINIA_FIXED i_instanceValue)
        {
            // Yields the raw units, not the whole part: a value of 1.5 converts to 98304, not 1.
            return i_instanceValue.m_fixedValue;
        }

        /// <summary>
        /// int(左辺)代入値 → IW_DALVINIA_FIXED(右辺)暗黙的型変換定義<br/>
        /// 左辺にプリミティブ型が来た時には、暗黙的型変換を行います。
        /// </summary>
        /// <br>Note       : int(左辺)代入値 → IW_DALVINIA_FIXED(右辺)暗黙的型変換定義</br>
        /// <param name="i_value">int型をIW_DALVINIA_FIXED型に変換する値</param>
        /// <returns>IW_DALVINIA_FIXED型値</returns>
        public static implicit operator IW_DALVINIA_FIXED(int i_value)
        {

            // The int is taken as raw units, so assigning 2 gives 2/65536; to get 2.0, pass 2 *
            // ONE = 131072.
            IW_DALVINIA_FIXED instanceValue = new IW_DALVINIA_FIXED(i_value);

            return instanceValue;
        }

        /// <summary>
        /// "=="のオーバーロード
        /// </summary>
        /// <br>Note       : ==を比較オーバーライド定義</br>
        /// <param name="i_leftHand">左辺値</param>
        /// <param name="i_rightHand">右辺値</param>
        /// <returns>判定結果</returns>
        public static bool operator ==(IW_DALVINIA_FIXED i_leftHand, IW_DALVINIA_FIXED i_rightHand)
        {
            // Equality compares the stored raw units, so values are equal only when their units
            // match exactly.
            return i_leftHand.Equals(i_rightHand);
        }

        /// <summary>
        /// "!="のオーバーロード
        /// </summary>
        /// <br>Note       : !=を非等価判定演算子オーバーライド定義</br>
        /// <param name="i_leftHand">左辺値</param>
        /// <param name="i_rightHand">右辺値</param>
        /// <returns>判定結果</returns>
        public static bool operator !=(IW_DALVINIA_FIXED i_leftHand, IW_DALVINIA_FIXED i_rightHand)
        {
            return (!(i_leftHand.Equals(i_rightHand)));
        }

        /// <summary>
        /// 文字列表現の返却
        /// </summary>
        /// <br>Note         : 文字列を返却します。</br>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Prints the raw units, so 1.0 appears as 65536.
            return this.m_fixedValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// ハッシュ値の返却
        /// </summary>
        /// <br>Note       : ハッシュ値を返却します。</br>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            // Hashes the same raw value that == compares, so equal values always hash alike.
            return this.m_fixedValue.GetHashCode();
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 固定少数点表現値
        /// </summary>
        /// <br>Note       : 固定少数点表現値の取得</br>
        public int FixedValue
        {
            get { return this.m_fixedValue; }
        }

        #endregion
        #endregion
    }
}
