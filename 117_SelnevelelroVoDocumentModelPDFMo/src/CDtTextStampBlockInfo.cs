/*
 * Holds one block of a text stamp: its text box entries and the font size used for output, both
 * set only from inside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// スタンプ情報ブロッククラス。
    /// </summary>
    public class CDtTextStampBlockInfo
    {
        /// <summary>
        /// テキストボックス情報リストを取得・設定します。
        /// </summary>
        public IList<CDtTextStampTextBoxInfo> TextBoxInfo { get; internal set; }

        /// <summary>
        /// 出力フォントサイズを取得・設定します。
        /// </summary>
        public double OutputFontSize { get; internal set; }

        /// <summary>
        /// スタンプ情報ブロックの初期化をします。
        /// </summary>
        public CDtTextStampBlockInfo()
        {
            // The list is created here so callers can add entries without a null check; the font
            // size starts at 0.
            this.TextBoxInfo = new List<CDtTextStampTextBoxInfo>();
            this.OutputFontSize = 0;
        }

        /// <summary>
        /// スタンプ情報テキストボックスを表す String に変換します。
        /// </summary>
        /// <returns>スタンプ情報テキストボックスを表す String。</returns>
        public override string ToString()
        {
            // Base prints the type's full name, and the list prints as the list object itself, not
            // its entries.
            StringBuilder outputText = new StringBuilder();
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                    base.ToString()
                    );
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", TextBoxInfo: {0}",
                this.TextBoxInfo
                );
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                ", OutputFontSize: {0}",
                    this.OutputFontSize
                    );

            return outputText.ToString();
        }
    }
}
