/*
 * List-view item for a source document, whose DisplayDocumentName is the inherited Name shown with
 * or without its file extension. The displayed form is built lazily on the first read of
 * DisplayDocumentName, using the CDtSettingsManager.DisplayExtension setting. It is rebuilt only
 * when UpdateDisplayExtension receives a flag different from the last one applied.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    public class CDtOriginalDocumentListViewItemData : CDtItemData
    {

        /// <summary>
        ///  ファイル名に拡張子を表示するかどうか
        /// </summary>
        private bool m_displayExtension;

        /// <summary>
        /// 表示用ファイル名の文字列変数
        /// </summary>

        private string _displayDocumentName;

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOriginalDocumentListViewItemData()
            : base()
        {
        }

        #endregion

        #region public method

        /// <summary>
        /// 内容をあらわす文字列を返す。
        /// </summary>
        /// <returns>システム上で指定されたフォーマットで処理した文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} DisplayDocumentName: {1}", base.ToString(), this.DisplayDocumentName);
        }

        #endregion

        #region internal method

        /// <summary>
        /// ファイル名に拡張子を表示するかどうかを設定する。
        /// </summary>
        /// <param name="i_displayExtension">拡張子を表示するかどうか。</param>
        internal void UpdateDisplayExtension(bool i_displayExtension)
        {
            // m_displayExtension starts false, so calling this with false before
            // DisplayDocumentName has ever been read does nothing. The name is then built on the
            // next read.
            if (this.m_displayExtension != i_displayExtension)
            {
                this.updateDisplayDocumentName(i_displayExtension);
            }
        }

        #endregion

        #region private method
        /// <summary>
        /// 表示用ﾌｧｲﾙ名を設定する。
        /// </summary>
        /// <param name="i_displayExtension">拡張子を表示するかどうか。</param>
        private void updateDisplayDocumentName(bool i_displayExtension)
        {
            // Example: for Name "report.pdf", false gives "report" and true keeps "report.pdf".
            // GetFileNameWithoutExtension also drops any directory part and removes only the last
            // extension, so "a.tar.gz" becomes "a.tar".
            string displayDocumentName = this.Name;
            if (!i_displayExtension)
            {
                // ﾃﾞﾌｫﾙﾄ設定＝拡張子非表示指定時は、拡張子を取り除く。
                displayDocumentName = Path.GetFileNameWithoutExtension(displayDocumentName);
            }
            // The flag is stored before the property is assigned, so later calls to
            // UpdateDisplayExtension compare against the value actually applied.
            this.m_displayExtension = i_displayExtension;
            this.DisplayDocumentName = displayDocumentName;
        }

        #endregion

        #region prperty
        /// <summary>
        /// 表示ファイル名を取得・設定する（拡張子付ﾌｧｲﾙ名の表示）
        /// </summary>
        public String DisplayDocumentName
        {
            get
            {
                // Only null marks the name as not yet built. An empty string counts as built and
                // is returned as is.
                if (_displayDocumentName == null)
                {
                    // "Display Document Name"が空の時は、（拡張子非表示が規定値なら）拡張子を除いたﾌｧｲﾙ名を表示する。
                    bool dispExtension = CDtSettingsManager.DisplayExtension;
                    this.updateDisplayDocumentName(dispExtension);
                }
                return _displayDocumentName;
            }
            set
            {
                if (String.Equals(this._displayDocumentName, value) == false)
                {
                    this._displayDocumentName = value;
                    OnPropertyChanged("DisplayDocumentName");
                }
            }
        }
        #endregion
    }
}
