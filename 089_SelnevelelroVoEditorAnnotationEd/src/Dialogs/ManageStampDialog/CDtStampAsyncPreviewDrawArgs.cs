using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Class used to hold details used for Drawing Text Stamp preview.
    /// </summary>
    internal class CDtStampAsyncPreviewDrawArgs
    {
        /// <summary>
        /// Both SetArgs overloads must be called before the args are queued, because the worker
        /// reads the colors they freeze.
        /// </summary>
        internal CDtStampAsyncPreviewDrawArgs()
        { }
        /// <summary>
        /// Gets or sets the Text stamp draw arguments
        /// </summary>
        internal CDtTextStampAnnotationDrawArgs TextStampDrawArgs { get; set; }
        /// <summary>
        /// Initializes the members.
        /// </summary>
        /// <param name="i_textStampDrawArgs">Text stamp draw arguments.</param>
        internal void SetArgs(CDtTextStampAnnotationDrawArgs i_textStampDrawArgs)
        {
            // i_textStampDrawArgs must not be null. Freezing lets these Freezable colors be read
            // on the preview thread. Frozen objects throw on any later change, so callers must not
            // keep editing the objects they pass.
            this.TextStampDrawArgs = i_textStampDrawArgs;
            this.TextStampDrawArgs.BaseColor.Freeze();
            foreach(var currentBlockSetting in this.TextStampDrawArgs.BlockSettings)
            {
                currentBlockSetting.PropertySettings.FontColor.Freeze();
            }
        }
    }
    /// <summary>
    /// Arguments used for Drawing Vertical Text Stamp preview
    /// </summary>
    internal class CDtVerticalStampAsyncPreviewDrawArgs : CDtStampAsyncPreviewDrawArgs
    {
        internal CDtVerticalStampAsyncPreviewDrawArgs()
        { }
        /// <summary>
        /// Gets the object holding the draw arguments for vertical text stamp.
        /// </summary>
        internal CDtVerticalTextStampAnnotationDrawArgs VerticalDrawArgs { get; private set; }
        /// <summary>
        /// Initializes the members
        /// </summary>
        /// <param name="i_verticalDrawArgs">The draw arguments for the vertical text stamp</param>
        /// <param name="i_textStampDrawArgs">The draw arguments for the text stamp</param>
        internal void SetArgs(CDtVerticalTextStampAnnotationDrawArgs i_verticalDrawArgs, CDtTextStampAnnotationDrawArgs i_textStampDrawArgs)
        {
            // Colors from both argument sets are frozen. The worker reads TextStampDrawArgs for
            // the stamp info and VerticalDrawArgs for the image, and neither argument may be null.
            this.VerticalDrawArgs = i_verticalDrawArgs;
            this.TextStampDrawArgs = i_textStampDrawArgs;
            this.VerticalDrawArgs.TextStampDrawingInfo.ShapeSettings.FillColor.Freeze();
            this.VerticalDrawArgs.TextStampDrawingInfo.ShapeSettings.LineColor.Freeze();
            foreach (var currentStampBlock in this.VerticalDrawArgs.TextStampDrawingInfo.BlockInfoList)
            {
                currentStampBlock.TextProperty.FontColor.Freeze();
            }

            this.TextStampDrawArgs.BaseColor.Freeze();
            foreach (var currentBlockSetting in this.TextStampDrawArgs.BlockSettings)
            {
                currentBlockSetting.PropertySettings.FontColor.Freeze();
            }

        }
    }
}
