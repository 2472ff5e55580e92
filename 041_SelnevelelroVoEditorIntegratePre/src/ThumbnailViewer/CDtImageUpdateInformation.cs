/*
 * Bundles what a layout update needs: the list of per-image information, the visual effect to
 * apply, and a cutoff image number. The constructor sets an empty list, the Normal effect and a
 * cutoff of 0, so callers can add entries to InformationList right away without checking for null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    using DtImageUpdateEffect = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.DtImageUpdateEffect;
    /// <summary>Image update information management class</summary>
    public class CDtImageUpdateInformation {
        #region Property

        /// <summary>Information list regarding image placement</summary>
        internal List<CDtImageInformation> InformationList { get; set; }

        /// <summary>Image effect when updating the arrangement</summary>
        internal DtImageUpdateEffect Effect { get; set; }

        /// <summary>When updating the layout image cutoff number</summary>
        internal Int32 CutoffImageNo { get; set; }
        #endregion

        #region constructor

        /// <summary>constructor</summary>
        public CDtImageUpdateInformation() {
            this.InformationList = new List<CDtImageInformation>();
            this.Effect = DtImageUpdateEffect.Normal;
            this.CutoffImageNo = 0;
        }
        #endregion

        /// <summary>toString</summary>
        /// <returns>String</returns>
        public override string ToString() {
            // InformationList is passed to Format as the list object itself, so the output shows
            // the list's own ToString rather than its entries.
            return string.Format( CultureInfo.CurrentCulture, "Base: {0} InformationList: {1} Effect: {2} CutoffImageNo: {3}", base.ToString(), InformationList, this.Effect, this.CutoffImageNo );
        }
    }
}
