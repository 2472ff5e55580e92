/*
 * Carries the correction process and a private copy of the target page indexes to
 * CDtImageCorrectProcessingViewModel.RunAsync. RunAsync uses the page count for progress and
 * passes the list on to the correction parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.ImageModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    internal class CDtImageCorrectRunAsyncArgs
    {
        /// <summary>
        /// 補正処理
        /// </summary>
        public DtCorrectProcess CorrectProcess { get; private set; }

        /// <summary>
        /// 補正対象ページインデックス
        /// </summary>
        public IList<int> TargetPageIndexes { get; private set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImageCorrectRunAsyncArgs()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_correctProcess">補正処理</param>
        /// <param name="i_targetPageIndexes">補正対象ページインデックス</param>
        public CDtImageCorrectRunAsyncArgs(DtCorrectProcess i_correctProcess, IList<int> i_targetPageIndexes)
        {
            // A null or empty list throws ArgumentException, so an instance built through this
            // constructor always has at least one page. The parameterless constructor leaves
            // TargetPageIndexes null.
            if (i_targetPageIndexes == null || i_targetPageIndexes.Count == 0)
            {
                throw new ArgumentException("補正対象ページが未指定。", "i_targetPageIndexes");
            }

            this.CorrectProcess = i_correctProcess;
            // Because the list is copied, later edits to the caller's list do not change the pages
            // this run corrects. For example, adding page 7 to [2, 5] afterwards has no effect
            // here.
            this.TargetPageIndexes = new List<int>(i_targetPageIndexes);
        }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>オブジェクトの状態を示す文字列</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "CorrectProcess", CorrectProcess,
                "TargetPageIndexes", TargetPageIndexes);
        }
    }
}
