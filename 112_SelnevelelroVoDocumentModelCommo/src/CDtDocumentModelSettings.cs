/*
 * Holds the option flags and the ordered paper-size search list that steer document-model output.
 * A new instance clips to the printable area, leaves center imposition and custom paper off, and
 * starts with an empty search list. ToString renders the values for logs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// ドキュメントモデル設定クラス
    /// </summary>
    public class CDtDocumentModelSettings
    {
        #region Property

        /// <summary>
        /// 印刷可能エリアへのクリッピング可否
        /// </summary>
        public bool IsClippingPrintableArea
        {
            get;
            set;
        }

        /// <summary>
        /// 中綴じを有効にするか可否
        /// </summary>
        public bool IsCenterImpose
        {
            get;
            set;
        }

        /// <summary>
        /// 寸法が大きい場合にカスタム用紙を使用するか可否
        /// </summary>
        public bool IsUseCustomPaper
        {
            get;
            set;
        }

        /// <summary>
        /// 用紙検索リスト
        /// </summary>
        /// <remarks>
        /// 用紙を検索する優先順位リスト(左からの順位)
        /// </remarks>
        /// <value>用紙検索リスト</value>
        public IList<int> PaperSizeListToSearch
        {
            // Only SetPaperSizeListToSearch replaces this list, so outside code can read it but
            // cannot swap the instance. The elements are ints in priority order, and index 0 is
            // searched first.
            get;
            private set;
        }

        #endregion // Property

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// デフォルトの設定では配置図面の外側はクリッピングされる
        /// </remarks>
        public CDtDocumentModelSettings()
            : base()
        {
            // Clipping is the only option switched on by default; the other two flags start off.
            this.IsClippingPrintableArea = true;
            this.IsCenterImpose = false;
            this.IsUseCustomPaper = false;
            // The list starts empty, never null, so readers can enumerate it without a null check
            // even when no search order was set.
            this.PaperSizeListToSearch = new List<int>();
        }

        #endregion // Constructor

        #region Method

        /// <summary>
        /// 用紙検索リストを設定する
        /// </summary>
        /// <param name="i_paperSizeListToSearch">検索する用紙リスト</param>
        public void SetPaperSizeListToSearch(IList<int> i_paperSizeListToSearch)
        {
            // The caller's entries are copied into a new list, so later changes to the argument do
            // not reach these settings. Passing null makes the List constructor throw
            // ArgumentNullException and leaves the previous list in place.
            this.PaperSizeListToSearch = new List<int>(i_paperSizeListToSearch);
        }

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

                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", IsClippingPrintableArea: {0}", this.IsClippingPrintableArea);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", IsCenterImpose: {0}", this.IsCenterImpose);
                sb.AppendFormat(CultureInfo.CurrentCulture, ", IsUseCustomPaper: {0}", this.IsUseCustomPaper);
                // The list is formatted through its own ToString, which for List<int> yields the
                // type name rather than the entries.
                sb.AppendFormat(CultureInfo.CurrentCulture, ", PaperSizeListToSearch: {0}", this.PaperSizeListToSearch);

                ret = sb.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                // A formatting failure is rethrown unchanged, so the caller gets the exception and
                // not an empty string.
                throw;
            }

            return ret;
        }

        #endregion // Method
    }
}
