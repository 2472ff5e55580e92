/*
 * Bundles a conversion's inputs and its result in one mutable object; only the opening dialog is
 * set by the constructor, and the other properties keep their defaults until assigned.
 */
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using System.Drawing;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    class CDtConvertIwdArgs
    {
        public DtBackgroundWorkerResult Result { get; set; }
        public CDtOpenningDialog OpeningDialog { get; set; }
        public bool IsImportOriginalDocument { get; set; }
        /// <summary>
        /// Size is a struct, so until assigned this is 0 by 0 rather than null.
        /// </summary>
        public Size MaxImageSize { get; set; }
        public string AuthorName { get; set; }

        internal CDtConvertIwdArgs(CDtOpenningDialog openingDialog)
        {
            OpeningDialog = openingDialog;
        }

    }
}
