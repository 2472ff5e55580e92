using System.Globalization;
using System.Linq;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtSerializeContentTextInfoクラス
    /// </summary>
    /// <remarks>シリアライズ時に利用するCDtContentInfoのテキスト情報</remarks>
    public class CDtSerializeContentTextInfo
    {
        #region Contractors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSerializeContentTextInfo" /> class.
        /// </summary>
        /// <param name="i_dalviniaEditText">The i_dalvinia edit text.</param>
        public CDtSerializeContentTextInfo(CIwDALVINIAEditText i_dalviniaEditText)
        {
            // Start and end stay at -1 until a caller sets them. The edit text is stored as given,
            // null included, and only this constructor sets it; the private parameterless one
            // blocks creating an instance without it.
            this.EditText = i_dalviniaEditText;
            this.StartChar = -1;
            this.EndChar = -1;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtSerializeContentTextInfo" /> class from being created.
        /// </summary>
        private CDtSerializeContentTextInfo()
        {
        }

        #endregion Contractors

        /// <summary>
        /// Gets the DALVINIA edit text.
        /// </summary>
        /// <value>The DALVINIA edit text.</value>
        public CIwDALVINIAEditText EditText { get; private set; }

        /// <summary>
        /// Gets or sets the start char.
        /// </summary>
        /// <value>The start char.</value>
        public int StartChar { get; set; }

        /// <summary>
        /// Gets or sets the end char.
        /// </summary>
        /// <value>The end char.</value>
        public int EndChar { get; set; }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
        {
            // A null edit text prints as an empty field.
            return string.Format(CultureInfo.CurrentCulture, "EditText: {0}, StartChar: {1}, EndChar: {2}", this.EditText, this.StartChar, this.EndChar);
        }
    }
}
