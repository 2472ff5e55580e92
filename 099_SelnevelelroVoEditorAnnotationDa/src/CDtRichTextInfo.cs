using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Globalization;
using System.Collections;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores the information required to draw Rich Text Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the text information of a rich text annotation object.
    /// It transfers the text information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public class CDtRichTextInfo
    {
        #region Field

        /// <summary>
        /// List of paragraph information.
        /// </summary>
        private IList<CDtRichTextParagraphInfo> _paragraphList;

        /// <summary>
        /// Text drawing information list.
        /// </summary>
        private IList<CDtPDFTextInfo> _textDrawInfoList;

        /// <summary>
        /// Optional line information list.
        /// </summary>
        private IList<CDtTextOptionalLineInfo> _optionalLineInfoList;
        #endregion

        #region Property

        /// <summary>
        /// Gets the text in its entirety.
        /// </summary>
        public string Text
        {
            get
            {
                // Paragraph texts are joined with no separator. Any line break has to be part of a
                // paragraph's own Text.
                StringBuilder sb = new StringBuilder();
                // Reading ParagraphList here creates the list if it was null.
                foreach (CDtRichTextParagraphInfo paragraph in this.ParagraphList)
                {
                    sb.Append(paragraph.Text);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets paragraph information.
        /// </summary>
        /// <value>The paragraph list.</value>
        public IList<CDtRichTextParagraphInfo> ParagraphList
        {
            get 
            {
                // Created on first read, and again after SetParagraphList(null), so this property
                // never returns null.
                if (this._paragraphList == null)
                {
                    this._paragraphList = new List<CDtRichTextParagraphInfo>();
                }

                return this._paragraphList; 
            }

        }

        /// <summary>
        /// Gets text drawing information.
        /// </summary>
        /// <value>The text drawing information list.</value>
        public IList<CDtPDFTextInfo> TextDrawInfoList
        {
            get 
            {
                if (this._textDrawInfoList == null)
                {
                    this._textDrawInfoList = new List<CDtPDFTextInfo>();
                }

                return this._textDrawInfoList;
            }
        }

        /// <summary>
        /// Gets optional line information list.
        /// </summary>
        /// <value>List of optional lines.</value>
        public IList<CDtTextOptionalLineInfo> OptionalLineInfoList
        {
            get
            {
                if (this._optionalLineInfoList == null)
                {
                    this._optionalLineInfoList = new List<CDtTextOptionalLineInfo>();
                }

                return this._optionalLineInfoList;
            }
        }

        /// <summary>
        /// Gets or sets font settings.
        /// </summary>
        /// <value>The font settings.</value>
        public CDtRichTextFontSettingsInfo FontSettings { get; set; }

        /// <summary>
        /// Gets or sets text align.
        /// </summary>
        /// <value>The text align.</value>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets line height.
        /// </summary>
        /// <value>The line height.</value>
        public double LineHeight { get; set; }

        /// <summary>
        /// Gets or sets the culuture info.
        /// </summary>
        /// <value>The culuture info.</value>
        public CultureInfo CulutureInfo { get; set; }

        #endregion

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtRichTextInfo" /> class.
        /// </summary>
        public CDtRichTextInfo()
        {
            this.FontSettings = new CDtRichTextFontSettingsInfo();
            this.TextAlignment = TextAlignment.Left;
            this.LineHeight = 1.0d;
            // Captured at construction. A later change of the thread's culture does not affect
            // this instance.
            this.CulutureInfo = CultureInfo.CurrentCulture;
        }
        
        #endregion

        #region Method

        /// <summary>
        /// Sets paragraph information.
        /// </summary>
        /// <param name="i_paragraphList">Paragraph information.</param>
        public void SetParagraphList(IList<CDtRichTextParagraphInfo> i_paragraphList)
        {
            // Stores the caller's list itself, not a copy, so later changes on either side are
            // shared. Null is accepted and becomes an empty list on the next read.
            this._paragraphList = i_paragraphList;
        }

        /// <summary>
        /// Sets text drawing information.
        /// </summary>
        /// <param name="i_textDrawInfo">Text drawing information.</param>
        public void SetDrawingInfoList(IList<CDtPDFTextInfo> i_textDrawInfo)
        {
            // The same ownership rule as SetParagraphList applies: the list is shared, and null
            // becomes empty on the next read.
            this._textDrawInfoList = i_textDrawInfo;
        }
        

        /// <summary>
        /// Sets optional lines.
        /// </summary>
        /// <param name="i_textOptionalLineInfoList">Optional line information.</param>
        public void SetOptionalLineInfoList(IList<CDtTextOptionalLineInfo> i_textOptionalLineInfoList)
        {
            // Shares the caller's list in the same way. A null list becomes empty on the next
            // read.
            this._optionalLineInfoList = i_textOptionalLineInfoList;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>The ToString</returns>
        public override string ToString()
        {
            System.Text.StringBuilder res = new StringBuilder();

            res.Append("Text : ").Append(this.Text);
            // Reads the fields, not the properties, so printing does not create empty lists; an
            // unset list prints as empty. Text above is the exception: it creates the paragraph
            // list.
            res.Append(", ParagraphList : ").Append(this._paragraphList);
            res.Append(", TextDrawInfoList : ").Append(this._textDrawInfoList);
            res.Append(", OptionalLineInfoList : ").Append(this._optionalLineInfoList);
            res.Append(", FontSettings : ").Append(this.FontSettings);
            res.Append(", TextAlignment : ").Append(this.TextAlignment);
            res.Append(", LineHeight : ").Append(this.LineHeight);
            res.Append(", CulutureInfo : ").Append(this.CulutureInfo);

            return res.ToString();
        }
        #endregion
    }
}
