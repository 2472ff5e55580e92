/*
 * Carries the parameters of one page-image request: a page index, a zoom factor, flags for
 * annotation and variable output, and a cancellation token. Every setter is private, so the values
 * are fixed once the object is built, and no argument is validated, which leaves range checks to
 * the code that consumes the object. The four-argument constructor supplies
 * CancellationToken.None, and the private parameterless one chains with page -1 and zoom -1.0.
 * ToString lists the values for logging.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;

// ReSharper disable once CheckNamespace

namespace Selnevel.elroVo.DocumentModel.Common
{
	// ReSharper disable once InconsistentNaming

	/// <summary>
    /// 画像取得用引数
    /// </summary>
    public class CDtGetPageImageArgs
    {
        #region Property

        /// <summary>
        /// 対象ページのインデックス
        /// </summary>
        /// <remarks>
        /// 10ページのドキュメンの場合は0-9の範囲
        /// </remarks>
        /// <value>ページインデックス</value>
        public int PageIndex
        {
            get;
            // Set only by the constructor. The -1 used by the private constructor lies below every
            // valid index.
            private set;
        }

        /// <summary>
        /// 拡大率
        /// </summary>
        /// <value>拡大率</value>
        public double Zoom
        {
            get;
            // There is no bounds check: zero, negative or NaN values are stored as given, so
            // callers must validate before constructing.
            private set;
        }

        /// <summary>
        /// 注釈の有無
        /// </summary>
        /// <value>注釈有無(true: あり false: なし)</value>
        public bool IsOutputAnnotation
        {
            get;
            // The private constructor defaults this to true and IsOutputVariable to false; the
            // public constructors take both from the caller.
            private set;
        }

        /// <summary>
        /// 可変情報の有無[未使用]
        /// </summary>
        /// <value>可変情報有無(true: あり false: なし)</value>
        public bool IsOutputVariable
        {
            get;
            private set;
        }

        /// <summary>
        /// キャンセルトークン
        /// </summary>
        /// <value>キャンセルトークン</value>
        public CancellationToken CancellationToken
        {
            get;
            // CancellationToken is a struct, so the stored copy still observes the caller's
            // cancellation source. The default, CancellationToken.None, can never be canceled.
            private set;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtGetPageImageArgs()
            : this(-1, -1.0, true, false)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pageIndex">対象ページインデックス</param>
        /// <param name="i_zoom">拡大率</param>
        /// <param name="i_isOutputAnnotation">注釈の有無</param>
        /// <param name="i_isOutputVariable">可変情報の有無</param>
        public CDtGetPageImageArgs(int i_pageIndex, double i_zoom, bool i_isOutputAnnotation, bool i_isOutputVariable)
            : this(i_pageIndex, i_zoom, i_isOutputAnnotation, i_isOutputVariable, CancellationToken.None)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pageIndex">対象ページインデックス</param>
        /// <param name="i_zoom">拡大率</param>
        /// <param name="i_isOutputAnnotation">注釈の有無</param>
        /// <param name="i_isOutputVariable">可変情報の有無</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        public CDtGetPageImageArgs(int i_pageIndex, double i_zoom, bool i_isOutputAnnotation, bool i_isOutputVariable, CancellationToken i_cancellationToken)
        {
            // Every constructor chain ends here. The private constructor passes -1, -1.0, true and
            // false, and the four-argument constructor adds CancellationToken.None before this
            // body runs.
            this.PageIndex = i_pageIndex;
            this.Zoom = i_zoom;
            this.IsOutputAnnotation = i_isOutputAnnotation;
            this.IsOutputVariable = i_isOutputVariable;
            this.CancellationToken = i_cancellationToken;
        }

        #endregion

        #region Public method
        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder sb = new StringBuilder();

                // object.ToString supplies the full type name, and the properties follow in
                // declaration order.
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", PageIndex: {0}", this.PageIndex);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", Zoom: {0}", this.Zoom);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", IsOutputAnnotation: {0}", this.IsOutputAnnotation);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", IsOutputVariable: {0}", this.IsOutputVariable);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", CancellationToken: {0}", this.CancellationToken);

                ret = sb.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                // Formatting errors propagate to the caller unchanged.
                throw;
            }

            return ret;
        }
        #endregion
    }
}
