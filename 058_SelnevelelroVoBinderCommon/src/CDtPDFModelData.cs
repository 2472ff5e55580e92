using System;
using Selnevel.iW.Common.Exception;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using System.Reflection;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    ///  PDF model data
    /// </summary>
    public class CDtPDFModelData
    {
        /// <summary>
        /// PDF model
        /// </summary>
        [CLSCompliant(false)] // CDtPDFModel is not compliant.
        public CDtPDFModel PdfModel { get; set; }

        /// <summary>
        /// Initialization
        /// </summary>
        public CDtPDFModelData()
        {
            // The model stays null until a caller assigns one.
            this.PdfModel = null;
        }

        /// <summary>
        /// ToString impelemnt
        /// </summary>
        /// <returns>Impl string</returns>
        public override string ToString()
        {
            // A null model formats as an empty string, giving "PdfModel: ".
            return string.Format(CultureInfo.CurrentCulture, "PdfModel: {0}", PdfModel);
        }
    }
}
