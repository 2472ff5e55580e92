using System;
using System.Globalization;
using System.Text;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtEditObjectInfoクラス
    /// </summary>
    public class CDtEditObjectInfo
    {
        /// <summary>
        /// Gets or sets the object ID.
        /// </summary>
        /// <value>The object ID.</value>
        public int ObjectID { get; set; }

        /// <summary>
        /// Gets or sets the type of the object.
        /// </summary>
        /// <value>The type of the object.</value>
        public EditObjectType ObjectType { get; set; }

        /// <summary>
        /// Gets or sets the d box.
        /// DBOX of Object Before Editing 
        /// </summary>
        /// <value>The d box.</value>
        public Rect DBox { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the get text status.
        /// </summary>
        /// <value>The get text status.</value>
        public IwGetString GetStringStatus { get; set; }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>The size of the font.</value>
        public double FontSize { get; set; }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Values use the current culture, so DBox and FontSize print with locale-dependent
            // separators and the text differs between locales; a null Text prints as an empty
            // field.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "ObjectID: {0}", this.ObjectID);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", ObjectType: {0}", this.ObjectType);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DBox: {0}", this.DBox);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}", this.Text);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", GetStringStatus: {0}", this.GetStringStatus);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FontSize: {0}", this.FontSize);
            return sb.ToString();
        }
    }
}
