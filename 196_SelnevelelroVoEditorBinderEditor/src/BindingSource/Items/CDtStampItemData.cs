/*
 * Holds one stamp entry for the print settings item list: a stamp data object and a stamp kind on
 * top of the base item data. Equality and hashing combine the base class result with both fields.
 * Two entries are equal only when their runtime types match, the base Equals agrees, Stamp
 * compares equal with the == operator and StampKind is the same.
 */
using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>スタンプの明細データを保持するクラスです。</summary>
    public class CDtStampItemData : CDtPrintSettingsBasicItemData
    {
        /// <summary>スタンプの種類を表す列挙型です。</summary>
        internal enum DtStampKind
        {
            /// <summary>標準スタンプ</summary>
            None,
            /// <summary>ポリシースタンプ</summary>
            Normal,
            /// <summary>ユーザスタンプ</summary>
            User,

            Iwb
        };
        /// <summary>コンストラクタ</summary>
        public CDtStampItemData()
        {
            // Stamp starts as a new, non-null CDtStampData, which GetHashCode relies on, and
            // StampKind starts at None.
            Stamp = new Selnevel.elroVo.Binder.Common.CDtStampData();
            StampKind = DtStampKind.None;		//デフォルトは標準種類
        }

        #region Override標準関数

        /// <summary>
        /// 比較関数です。
        /// </summary>
        /// <param name="obj">比較する値です。</param>
        /// <returns>引数が自分と等しい時にTrueを返します。</returns>
        public override bool Equals(object obj)
        {
            // The checks run in order and each one is skipped once result is false: runtime type,
            // base equality, Stamp, then StampKind. Requiring the exact same runtime type means an
            // instance of a subclass never equals an instance of this class, in either direction.
            bool result = true;

            // もし引数がNullもしくはタイプが違う場合はFalseを返します。
            if (obj == null || this.GetType() != obj.GetType())
            {
                result = false;
            }
            else
            {
                // キャスト
                CDtStampItemData cmp = obj as CDtStampItemData;

                // 比較する瞬間にキャストしたら失敗していた場合は
                // もうこの時点でFalseを返します。
                if (result && cmp == null)
                {
                    result = false;
                }

                // 親クラスの Equals を呼び出します。
                if (result && !base.Equals(obj))
                {
                    result = false;
                }

                // Stamp is compared with the != operator. For a class type this is reference
                // inequality unless CDtStampData overloads the operator.
                if (result && cmp.Stamp != this.Stamp)
                {
                    result = false;
                }

                if (result && cmp.StampKind != this.StampKind)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// ハッシュ値を取得する関数です。
        /// </summary>
        /// <returns>自クラスのハッシュ値。</returns>
        public override int GetHashCode()
        {
            // This is the XOR of the base, Stamp and StampKind hashes. Stamp must be non-null
            // here, as the constructor leaves it.
            return base.GetHashCode() ^ this.Stamp.GetHashCode() ^ this.StampKind.GetHashCode();
        }

        /// <summary>
        /// ToString関数です。
        /// </summary>
        /// <returns>文字列に変換して返します。</returns>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            // A new instance prints "base:<base>, Stamp:<stamp>, StampKind:None, ", each part
            // ending with a comma and space.
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "base:{0}, ", base.ToString());
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Stamp:{0}, ", this.Stamp);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "StampKind:{0}, ", this.StampKind);
            return sb.ToString();
        }
        #endregion

		#region Properties

		/// <summary>スタンプを取得・設定します。</summary>
		public Selnevel.elroVo.Binder.Common.CDtStampData Stamp { get; set; }
		/// <summary>スタンプ種類 を取得・設定します。</summary>
		internal DtStampKind StampKind { get; set; }
		#endregion
    }
}
