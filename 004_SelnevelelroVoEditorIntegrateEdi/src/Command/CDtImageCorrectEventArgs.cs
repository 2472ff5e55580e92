/*
 * Carries the event data for a finished colour correction: the editing mode key, the correction
 * process and the target page indexes. The public constructor rejects a null or empty page list
 * and stores its own copy of the list. Private setters fix every value after construction.
 * ToString lists these values as name/value pairs through CIwToStringFormatter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// カラー補正処理完了時のイベント。
    /// </summary>
    internal class CDtImageCorrectEventArgs : EventArgs
    {
        /// <summary>
        /// 編集実行エディタ。
        /// </summary>
        public string ModeKey
        {
            get;
            private set;
        }

        /// <summary>
        /// 補正処理対象。
        /// </summary>
        public DtCorrectProcess CorrectProcess
        {
            get;
            private set;
        }

        /// <summary>
        /// ページIndex。
        /// </summary>
        public IList<int> TargetPageIndexes
        {
            get;
            private set;
        }

        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        private CDtImageCorrectEventArgs()
        { 
        }
    
        /// <summary>
        /// 本クラスのオブジェクトを初期化します。
        /// </summary>
        /// <param name="i_modeKey">編集実行エディタID。</param>
        /// <param name="i_correctProcess">補正処理対象。</param>
        /// <param name="i_targetPageIndexes">対象ページIndex。</param>
        public CDtImageCorrectEventArgs(string i_modeKey, DtCorrectProcess i_correctProcess, IList<int> i_targetPageIndexes)
        {
            // Precondition: at least one target page is required. A null or empty list throws
            // ArgumentException, naming the parameter.
            if ((i_targetPageIndexes == null) || (i_targetPageIndexes.Count == 0))
            {
                throw new ArgumentException("補正対象ページが未指定。", "i_targetPageIndexes");
            }

            this.ModeKey = i_modeKey;
            this.CorrectProcess = i_correctProcess;
            // The indexes are copied, so later changes to the caller's list do not affect this
            // event.
            this.TargetPageIndexes = new List<int>(i_targetPageIndexes);
        }

        /// <summary>
        /// このインスタンスのオブジェクトの文字列形式を返します。
        /// </summary>
        /// <returns>このインスタンスの文字列形式。</returns>
        public override string ToString()
        {
            // The array alternates names and values, starting with the base ToString text.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                new object[]
                {
                    "Base", base.ToString(),
                    "ModeKey", this.ModeKey,
                    "CorrectProcess", this.CorrectProcess,
                    "TargetPageIndexes", this.TargetPageIndexes,
                });
        }
    }
}
