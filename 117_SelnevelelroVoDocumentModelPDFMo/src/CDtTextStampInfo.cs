/*
 * Holds the layout of a whole text stamp: its size, border rectangle and border thickness, plus
 * the lists of text blocks and separators. All of these are set only from inside the assembly and
 * are printed together by ToString.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキストスタンプ情報を管理するクラスです。
    /// </summary>
    /// <remarks>
    /// テキストスタンプ情報情報を保持します。
    /// </remarks>
    public class CDtTextStampInfo
    {
        /// <summary>
        /// テキストスタンプ情報生成サイズを参照または設定を行います。
        /// </summary>
        /// <value>テキストスタンプ情報生成サイズ</value>
        public Size StampSize { get; internal set; }

        /// <summary>
        /// 枠線の情報を参照または設定を行います。
        /// </summary>
        /// <value>枠線の情報</value>
        public Rect BorderRect { get; internal set; }

        /// <summary>
        /// テキストスタンプ情報ブロック情報を参照または設定を行います。
        /// </summary>
        /// <value>テキストスタンプ情報ブロック情報 <see cref="CDtTextStampBlockInfo"/></value>
        public IList<CDtTextStampBlockInfo> BlockInfoList { get; internal set; }

        /// <summary>
        /// テキストスタンプ情報セパレータ情報を参照または設定を行います。
        /// </summary>
        /// <value>テキストスタンプ情報セパレータ情報 <see cref="CDtTextStampSeparatorInfo"/></value>
        public IList<CDtTextStampSeparatorInfo> SeparatorInfoList { get; internal set; }

        /// <summary>
        /// 枠線の太さ[Px]を参照または設定を行います。
        /// </summary>
        /// <value>枠線の太さ[Px]</value>
        public double LineThicknessPx { get; internal set; }

        /// <summary>
        /// スタンプ情報を初期化する。
        /// </summary>
        public CDtTextStampInfo()
        {
            // Size.Empty and Rect.Empty have negative-infinity width and height and report
            // IsEmpty, which sets them apart from a real zero size.
            this.StampSize = Size.Empty;
            this.BorderRect = Rect.Empty;
            // Both lists start empty but non-null, so callers can add or enumerate without a null
            // check; LineThicknessPx keeps its default of 0.
            this.BlockInfoList = new List<CDtTextStampBlockInfo>();
            this.SeparatorInfoList = new List<CDtTextStampSeparatorInfo>();
        }

        /// <summary>
        /// スタンプ情報生成サイズと、
        /// 枠線の情報と、テキスト情報ブロック情報と、
        /// セパレータ情報のフォーマットした文字列を返す
        /// </summary>
        ///<returns>
        /// スタンプ情報生成サイズ、
        /// 枠線の情報、テキスト情報ブロック情報、、
        /// セパレータ情報のフォーマットした文字列を返す
        ///</returns>
        public override string ToString()
        {
            // Base shows the type's full name, and the two lists print as list objects, so their
            // entries do not appear.
            StringBuilder outputText = new StringBuilder();
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                "Base:{0}",
                base.ToString());
            // With Size.Empty this prints "Empty", as Rect.Empty also does.
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                " StampSize:{0}",
                this.StampSize);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                " BorderRect:{0}",
                this.BorderRect);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                " BlockInfoList:{0}",
                this.BlockInfoList);
            outputText.AppendFormat(
                CultureInfo.CurrentCulture,
                " SeparatorInfoList:{0}",
                this.SeparatorInfoList);

            return outputText.ToString();
        }
    }
}
