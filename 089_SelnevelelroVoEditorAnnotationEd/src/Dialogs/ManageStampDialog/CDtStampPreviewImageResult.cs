using System;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Class used to handle the Result of Text Stamp Image generation.
    /// </summary>
    internal class CDtStampPreviewImageResult
    {
        /// <summary>
        /// The preview thread manager sets Exception only when rendering fails. On success it sets
        /// TextStampInfo, and Exception stays null.
        /// </summary>
        internal CDtStampPreviewImageResult()
        { }
        /// <summary>
        /// Gets or sets the Exception information that may have occurred while 
        /// generating the text stamp image.
        /// </summary>
        internal Exception Exception { get; set; }
        /// <summary>
        /// Gets or sets the Text stamp information that indicates the information about the generated
        /// text stamp image.
        /// </summary>
        internal CDtTextStampInfo TextStampInfo { get; set; }
    }
}
