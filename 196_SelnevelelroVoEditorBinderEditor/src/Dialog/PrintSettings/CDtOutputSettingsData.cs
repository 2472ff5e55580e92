/*
 * A data source for the output settings dialog that holds two list-control data objects, output
 * bin and face up/down, each created with its own binding-source key. GetAlternativeItemTable maps
 * each alternative kind to its control data, building the table on first call and returning that
 * same dictionary afterwards; the dialog walks it to fill and select the items. The class declares
 * PropertyChanged and a helper to raise it, but no member shown here raises it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
    /// <summary>出力設定のデータソースクラス</summary>
    public class CDtOutputSettingsData : INotifyPropertyChanged
    {
        #region private var.

        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtOutputSettingsData";

        /// <summary>備考IDと対応項目の辞書</summary>
        private IDictionary<DtAlternativeKind, CDtItemsControlData> m_alternativeItemTable;

        #endregion


        #region public event

        /// <summary> プロパティ値の変更を通知 </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputSettingsData()
        {
            // Both controls are created in the constructor, so the OutputBin and FaceUpDown
            // properties are non-null until a caller replaces them through their setters.
            this.OutputBin = new BindingSource.CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.OutputSettingsDialog_OutputBin);
            this.FaceUpDown = new BindingSource.CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.OutputSettingsDialog_FaceUpDown);
        }

        #endregion


        #region public prop.

        /// <summary>出力先プロパティ</summary>
        public CDtPrintSettingsBasicItemsControlData OutputBin
        {
            get;
            set;
        }

        /// <summary>表裏プロパティ</summary>
        public CDtPrintSettingsBasicItemsControlData FaceUpDown
        {
            get;
            set;
        }

        #endregion


        #region protected method

        /// <summary>
        /// プロパティ値の変更を通知
        /// </summary>
        /// <param name="i_information">プロパティ名</param>
        protected void OnPropertyChanged(string i_information)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }

        #endregion


        #region public method

        /// <summary>
        /// テキスト変換
        /// </summary>
        /// <returns>
        /// 出力先/表裏の設定情報
        /// </returns>
        public override string ToString()
        {
            StringBuilder o_builder = new StringBuilder();
            // No separator is added between the two parts, so the result reads "OutputBin:
            // <text>FaceUpDown: <text>"; a null property would throw NullReferenceException here.
            o_builder.Append("OutputBin: ").Append(this.OutputBin.ToString());
            o_builder.Append("FaceUpDown: ").Append(this.FaceUpDown.ToString());

            return o_builder.ToString();
        }

        #endregion


        #region internal method

        /// <summary>
        /// 備考ID対応項目のリストを取得
        /// </summary>
        /// <returns>備考ID対応項目のリスト</returns>
        internal IDictionary<DtAlternativeKind, CDtItemsControlData> GetAlternativeItemTable()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetAlternativeItemTable");

                // The table is built only once: if OutputBin or FaceUpDown is replaced afterwards,
                // the cached table still points to the old instances.
                if (this.m_alternativeItemTable == null)
                {
                    this.m_alternativeItemTable = new Dictionary<DtAlternativeKind, CDtItemsControlData>();

                    // Dictionary.Add throws on a duplicate key; the two kinds differ, so the table
                    // always holds exactly these two entries.
                    this.m_alternativeItemTable.Add(DtAlternativeKind.OutputBin, this.OutputBin);
                    this.m_alternativeItemTable.Add(DtAlternativeKind.FaceUpDown, this.FaceUpDown);
                }
            }
            finally
            {
                // The end entry logs the literal text "m_alternativeItemTable" and not the table's
                // contents, and it is written even if building the table throws.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetAlternativeItemTable", "Return = {0}", "m_alternativeItemTable");
            }
            // Every call after the first returns the same dictionary instance, so changes a caller
            // makes to it are seen by later callers.
            return this.m_alternativeItemTable;
        }

        #endregion
    }
}
