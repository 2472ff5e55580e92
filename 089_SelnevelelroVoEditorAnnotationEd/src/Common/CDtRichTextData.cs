/*
 * Plain container for rich text drawing data together with measured textbox sizes: actual width
 * and height, plus extent and viewport heights. It has no logic beyond a ToString that lists all
 * five values for logging.
 */
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    public class CDtRichTextData
    {
        #region Properties
        public CDtRichTextDrawData RichTextDrawData
        {
            get;
            set;
        }

        public double TextboxActualWidth
        {
            get;
            set;
        }

        public double TextboxActualHeight
        {
            get;
            set;
        }

        public double TextboxExtentHeight
        {
            get;
            set;
        }

        public double TextboxViewportHeight
        {
            get;
            set;
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Leaves RichTextDrawData null and every size at 0 until a caller sets them.
        /// </summary>
        public CDtRichTextData()
        {
        }
        #endregion Constructor

        #region Public method
        public override string ToString()
        {
            StringBuilder logString = new StringBuilder();
            logString.Append("RichTextDrawData : ").Append(this.RichTextDrawData);
            // StringBuilder formats the double values with the current culture, so the decimal
            // separator in the log can differ between machines.
            logString.Append(", TextboxActualWidth : ").Append(this.TextboxActualWidth);
            logString.Append(", TextboxActualHeight : ").Append(this.TextboxActualHeight);
            logString.Append(", TextboxExtentHeight : ").Append(this.TextboxExtentHeight);
            logString.Append(", TextboxViewportHeight : ").Append(this.TextboxViewportHeight);

            return logString.ToString();
        }
        #endregion Public method
    }
}
