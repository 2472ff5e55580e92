/*
 * Carries a list of signature data to event handlers concerned with signature verification. The
 * constructor stores the caller's list reference and writes start and end log entries around that
 * assignment. The VerifyDataList property exposes the stored list only through a read-only view,
 * and ToString combines the base description with that view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// クラス名：CDtSignatureVerifyEventArgs
    /// </summary>
    /// <check>
    /// クラスコメント記述有無				：有
    /// </check>
    internal class CDtSignatureVerifyEventArgs : EventArgs
    {
        /// <summary>
        /// Member1グループ
        /// </summary>
        #region Member1
        private IList<CDtSignatureData> _verifyDataList;
        #endregion

        /// <summary>
        /// Member2グループ
        /// </summary>
        #region Member2

        /// <summary>
        /// 署名リスト
        /// </summary>
        internal ReadOnlyCollection<CDtSignatureData> VerifyDataList
        {
            get
            {
                // Each access builds a new read-only wrapper over the stored list without copying
                // it, so later changes to the caller's list show through; a null stored list makes
                // this throw ArgumentNullException.
                return new ReadOnlyCollection<CDtSignatureData>(_verifyDataList);
            }
        }
        #endregion

        /// <summary>
        /// Functionグループ
        /// </summary>
        #region Function

        /// <summary>
        /// constructor
        /// </summary>
        private CDtSignatureVerifyEventArgs() { }

        internal CDtSignatureVerifyEventArgs(IList<CDtSignatureData> i_verifyDataList)
        {
            // The finally block writes the end log entry even when start logging throws.
            try
            {
                //ログ出力(関数開始時パラメータ)
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtSignatureVerifyEventArgs",
                    "Argument1 = {0}",
                    i_verifyDataList);

                // The list is kept by reference, not copied.
                _verifyDataList = i_verifyDataList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSignatureVerifyEventArgs");
            }
        }
        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            StringBuilder strData = new StringBuilder();
            strData.Append("Base : ").Append(base.ToString());
            // Appending the collection writes its ToString result, not each signature entry.
            strData.Append(", VerifyDataList : ").Append(VerifyDataList);
            return strData.ToString();
        }
        #endregion
    }
}
