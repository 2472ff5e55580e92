/*
 * Holds one flag saying whether a document was found to be signed; the flag starts false, and
 * ToString formats it with the current culture.
 */
using System.Globalization;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 署名付きかどうかの結果を保持する
    /// </summary>
    public class CDtSignatureResult
    {
		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		public CDtSignatureResult() {
			IsWithSignature = false;
		}

        /// <summary>true：署名付き false:署名無し</summary>
        public bool IsWithSignature { get; set; }
        
        /// <summary>
        /// データの内容を文字列形式で返す
        /// </summary>
        /// <returns>CDtSignatureResultのデータの内容の文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "IsWithSignature: {0}", this.IsWithSignature);
        }
    }
}
