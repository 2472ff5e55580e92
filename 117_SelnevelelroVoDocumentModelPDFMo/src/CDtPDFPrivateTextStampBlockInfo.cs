/*
 * Describes one block of a text stamp: per-line text lengths, a partial font setting, and a
 * nullable alignment, block type and line spacing, where null means no value was given. The list
 * and the font setting are created lazily on first read, so their getters never return null.
 * ToString joins all five values into one line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtPDFPrivateTextStampBlockInfo
    {
        #region メンバーフィールド

        private List<int> _lineTextLengthList;
        private CDtPDFPrivateDataFontSettings _fontSettings;

        #endregion メンバーフィールド

        #region プロパティ
        public IList<int> LineTextLengthList
        {
            get
            {
                // The list is created on first access. It is exposed as IList with no setter, so
                // callers fill this same instance.
                if (this._lineTextLengthList == null)
                {
                    this._lineTextLengthList = new List<int>();
                }

                return this._lineTextLengthList;
            }
        }

        public CDtPDFPrivateDataFontSettings FontSettings
        {
            get
            {
                // Assigning null through the setter is allowed. The next read then replaces it
                // with an empty CDtPDFPrivateDataFontSettings in which every attribute is null.
                if(this._fontSettings == null)
                {
                    this._fontSettings = new CDtPDFPrivateDataFontSettings();
                }

                return this._fontSettings;
            }
            set
            {
                _fontSettings = value;
            }
        }

        public DtTextStampAlignment? Alignment { get; set; }

        public DtBlockType? BlockType { get; set; }

        public Int32? LineSpacing { get; set; }

        #endregion プロパティ
        #region 公開メソッド

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtPDFPrivateTextStampBlockInfo()
        {
            // All three start as null, meaning not given.
            this.Alignment = null;
            this.BlockType = null;
            this.LineSpacing = null;
        }

        /// <summary>
        /// 文字列化テキストを取得します
        /// </summary>
        /// <returns>文字列化テキスト</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // List<int> does not override ToString, so this prints the type name rather than the
            // lengths. Reading these properties here also triggers their lazy creation.
            sb.Append(String.Format(CultureInfo.CurrentCulture, "LineTextLengthList: {0}", this.LineTextLengthList));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "FontSettings: {0}", this.FontSettings));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "Alignment: {0}", this.Alignment));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "BlockType: {0}", this.BlockType));
            sb.Append(String.Format(CultureInfo.CurrentCulture, "LineSpacing: {0}", this.LineSpacing));
            return sb.ToString();
        }

        #endregion 公開メソッド

    }
}
