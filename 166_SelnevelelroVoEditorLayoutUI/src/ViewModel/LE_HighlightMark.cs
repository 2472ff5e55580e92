using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Class determines a specific highlight of text in document.
    /// </summary>
    public class LE_HighlightMark
    {
        #region Class Variables
        /// <summary>
        /// Defining a constant with name of in valid intvalue
        /// </summary>
        private const int INVALID_INT_VALUE = -1;

        /// <summary>
        /// Defines the class identifier.
        /// </summary>
        private const int CLASS_ID = 20;

        /// <summary>
        /// PdfQuad for the highlighted text.
        /// </summary>
        private PdfQuad quad;

        /// <summary>
        /// Boolean to indicate whether it is highlighted or not.
        /// </summary>
        private bool isHighlighted;

        /// <summary>
        /// PathGeometry of the highlighted area.
        /// </summary>
        private PathGeometry highlight;
        #endregion

        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the LE_HighlightMark class.
        /// </summary>
        /// <param name="quad"><see cref="PdfQuad"/> A quad emcompassing the rectangle.</param>
        public LE_HighlightMark(PdfQuad quad)
        {
            // One highlight of text. The quad is fixed at construction, while the geometry and
            // highlighted state can be set later.
            try
            {
                this.quad = quad;
            }
            catch (Exception exp)
            {
                LE_Defines.LogErrorException(exp);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_HighlightMark, exp, true);
            }
        }
        #endregion

        #region Class Properties
        /// <summary>
        /// Gets or sets the path geometry.
        /// </summary>
        /// <returns><see cref="PathGeometry"/> The PathGeometry.</returns>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public PathGeometry Highlight
        {
            set
            {
                try
                {
                    // Null until assigned; this class never builds the geometry itself.
                    highlight = value;
                }
                catch (Exception exp)
                {
                    LE_Defines.LogErrorException(exp);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Highlight, exp, true);
                }
            }

            get
            {
                try
                {
                    return highlight;
                }
                catch (Exception exp)
                {
                   LE_Defines.LogErrorException(exp);
                   throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Highlight, exp, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the boolean variable.
        /// </summary>
        /// <returns>boolean value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsHighlighted
        {
            set
            {
                try
                {
                    // False until set; only this setter changes it.
                    isHighlighted = value;
                }
                catch (Exception exp)
                {
                    LE_Defines.LogErrorException(exp);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsHighlighted, exp, true);
                }
            }

            get
            {
                try
                {
                    return isHighlighted;
                }
                catch (Exception exp)
                {
                   LE_Defines.LogErrorException(exp);
                   throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsHighlighted, exp, true);
                }
            }
        }

        /// <summary>
        /// Gets get the Quads.
        /// </summary>
        /// <returns><see cref="PdfQuad"/> quad.</returns>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public PdfQuad Quads
        {
            get
            {
                try
                {
                    // Returns the quad passed to the constructor; there is no setter.
                    return quad;
                }
                catch (Exception exp)
                {
                   LE_Defines.LogErrorException(exp);
                   throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Quads, exp, true);
                }
            }
        }
        #endregion

        #region Method Identifiers

        /// <summary>
        /// Identifiers of the methods used when reporting errors.
        /// </summary>
        private enum Method_ID : int
        {
            /// <summary>
            /// Identifiers passed to LE_Exception with CLASS_ID to name the failing member.
            /// </summary>
            LE_HighlightMark = 0,
            get_Highlight = 1,
            set_Highlight = 2,
            get_IsHighlighted = 3,
            set_IsHighlighted = 4,
            get_Quads = 5,
        }

        #endregion
    }
}
