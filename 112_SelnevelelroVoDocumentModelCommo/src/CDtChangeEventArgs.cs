/*
 * Carries one set of document-environment changes as event data: the printer list and name,
 * printer capabilities, page changes, the import mode and a series of changed-setting flags. A new
 * instance starts in the all-unset state, and HasChangedData reports whether any field has left
 * that state. Merge folds another instance into this one, so several sets of changes can be
 * combined into one. The protected copy constructor lets subclasses clone the values, and ToString
 * produces a single-line dump for logging. The copy constructor and Merge share the list fields
 * rather than copying them, so instances combined this way can hold the same list objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DtBase = Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 変更点情報
    /// </summary>
    public class CDtChangeEventArgs : EventArgs
    {
        #region Log
        private const string LOG_CLASS_NAME = "CDtChangeEventArgs";
        #endregion Log

        #region ドキュメントモデルENV
        /// <summary>
        /// 変更ページ群の変更履歴
        /// </summary>
        public IList<DtBase.CDtPageChangeSettings> PageSettingsList { get; set; }

        /// <summary>
        /// プリンタ一覧。
        /// </summary>
        public ReadOnlyCollection<string> Printers { get; set; }

        /// <summary>
        /// プリンタ名称
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// プリンタが変更されたか
        /// </summary>
        public bool IsChangedPrinter { get; set; }

        /// <summary>
        /// プリンタの設定情報が変更されたか
        /// </summary>
        public bool IsDeviceSettingsChange { get; set; }

        /// <summary>
        /// プリンタがバリアブル強指定できるか。
        /// </summary>
        public Boolean? CanVariablePrint { get; set; }

        /// <summary>
        /// プリンタがファクスか。
        /// </summary>
        public Boolean? IsFax { get; set; }

        /// <summary>
        /// 校正印刷ができるかどうか。
        /// </summary>
        public Boolean? CanSelectPrint { get; set; }

        /// <summary>
        /// ページ取込モード
        /// </summary>
        public DtBase.DtImportMode ImportMode { get; set; }

        /// <summary>
        /// 署名が破棄されるかどうか
        /// </summary>
        public Boolean HasInvalidatedSignatures { get; set; }

        /// <summary>
        /// 印刷可能領域内に収めるが変更されたか
        /// </summary>
        public Boolean IsChangedClippingPrintableArea { get; set; }

        /// <summary>
        /// 印刷面付け中央寄せが変更されたか
        /// </summary>
        public Boolean IsChangedCenterImpose { get; set; }

        /// <summary>
        /// カスタムペーパーが変更されたか
        /// </summary>
        public Boolean IsChangedUseCustomPaper { get; set; }

        /// <summary>
        /// 抽出排紙サイズリストが変更されたか
        /// </summary>
        public Boolean IsChangedPaperSizeListToSearch { get; set; }

        /// <summary>
        /// ビューワの背景色が変更されたか
        /// </summary>
        public Boolean IsChangedPreviewWithColorMode { get; set; }

        /// <summary>
        /// 作成者が変更されたか
        /// </summary>
        public Boolean IsChangedAuthorName { get; set; }

        /// <summary>
        /// 出力指示による設定が変更されたか
        /// </summary>
        public Boolean IsChangedSettingsByOutputPrint { get; set; }

        /// <summary>
        /// 編集モードが変更されたか
        /// </summary>
        public Boolean IsImageEdit { get; set; }

        /// <summary>
        /// バーツ番号編集モードが変更されたか
        /// </summary>
        public Boolean IsBatesNumberEdit { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtChangeEventArgs()
        {
            // プロパティの初期化
            PageSettingsList = null;
            // Every field is set to its unset value here: references and the three nullable
            // capability values to null, every flag to false and ImportMode to None. That is
            // exactly the combination for which HasChangedData returns false.
            Printers = null;
            PrinterName = null;
            IsChangedPrinter = false;
            IsDeviceSettingsChange = false;
            // The capability values are three-state: null means not reported, while a reported
            // false still counts as data. HasChangedData returns true when IsFax is false rather
            // than null, and Merge overwrites with that false.
            IsFax = null;
            CanVariablePrint = null;
            CanSelectPrint = null;
            ImportMode = DtImportMode.None;
            HasInvalidatedSignatures = false;
            IsChangedClippingPrintableArea = false;
            IsChangedCenterImpose = false;
            IsChangedUseCustomPaper = false;
            IsChangedPaperSizeListToSearch = false;
            IsChangedPreviewWithColorMode = false;
            IsChangedAuthorName = false;
            IsChangedSettingsByOutputPrint = false;
            IsImageEdit = false;
            IsBatesNumberEdit = false;

        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="i_arguments">複製用インスタンス</param>
        protected CDtChangeEventArgs(CDtChangeEventArgs i_arguments)
        {
            // プロパティの複製
            if (i_arguments == null)
            {
                // The copy constructor is protected, so only subclasses can clone an instance
                // through it; a null source is rejected before any field is touched.
                throw new System.ArgumentNullException("i_arguments");
            }

            // The page list and printer collection are assigned by reference, so the copy and the
            // source hold the same objects. A later Merge that adds pages to either instance's
            // list is seen through the other as well.
            PageSettingsList = i_arguments.PageSettingsList;
            Printers = i_arguments.Printers;
            // An empty printer name is copied as null, and a non-empty one is copied into a new
            // string instance with String.Copy.
            if (!String.IsNullOrEmpty(i_arguments.PrinterName))
            {
                PrinterName = String.Copy(i_arguments.PrinterName);
            }
            else
            {
                PrinterName = null;
            }
            IsChangedPrinter = i_arguments.IsChangedPrinter;
            IsFax = i_arguments.IsFax;
            CanVariablePrint = i_arguments.CanVariablePrint;
            CanSelectPrint = i_arguments.CanSelectPrint;
            IsDeviceSettingsChange = i_arguments.IsDeviceSettingsChange;
            ImportMode = i_arguments.ImportMode;
            HasInvalidatedSignatures = i_arguments.HasInvalidatedSignatures;
            IsChangedClippingPrintableArea = i_arguments.IsChangedClippingPrintableArea;
            IsChangedCenterImpose = i_arguments.IsChangedCenterImpose;
            IsChangedUseCustomPaper = i_arguments.IsChangedUseCustomPaper;
            IsChangedPaperSizeListToSearch = i_arguments.IsChangedPaperSizeListToSearch;
            IsChangedPreviewWithColorMode = i_arguments.IsChangedPreviewWithColorMode;
            IsChangedAuthorName = i_arguments.IsChangedAuthorName;
            IsChangedSettingsByOutputPrint = i_arguments.IsChangedSettingsByOutputPrint;
            IsImageEdit = i_arguments.IsImageEdit;
            IsBatesNumberEdit = i_arguments.IsBatesNumberEdit;
        }

        /// <summary>
        /// 変更情報を持っているかを返す。
        /// </summary>
        /// <returns></returns>
        public virtual Boolean HasChangedData()
        {
            // Starts false and is set true only when at least one field differs from the
            // constructor defaults. For example, an instance whose only change is CanSelectPrint =
            // false returns true, because the nullable values are tested against null, not against
            // true.
            Boolean retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChangeEventArgs.HasChangedData");

                if (Printers != null ||
                   PrinterName != null ||
                   PageSettingsList != null ||
                   IsChangedPrinter == true ||
                   IsFax != null ||
                   CanVariablePrint != null ||
                   CanSelectPrint != null ||
                   IsDeviceSettingsChange == true ||
                   ImportMode != DtImportMode.None ||
                   HasInvalidatedSignatures == true ||
                   IsChangedClippingPrintableArea == true ||
                   IsChangedCenterImpose == true ||
                   IsChangedUseCustomPaper == true ||
                   IsChangedPaperSizeListToSearch == true ||
                   IsChangedPreviewWithColorMode == true ||
                   IsChangedAuthorName == true ||
                   IsChangedSettingsByOutputPrint == true ||
                   IsImageEdit == true ||
                   IsBatesNumberEdit == true
                    )
                {
                    retVal = true;
                }
            }
            finally
            {
                // The end log sits in finally, so the result is logged on every exit path.
                CDtDefines.LOGGER.LogFunctionEnd("CDtChangeEventArgs.HasChangedData", "Return = {0}", retVal);
            }

            return retVal;
        }

        #region virtual Method
        /// <summary>
        /// 他の変更情報クラスと統合する関数
        /// </summary>
        /// <param name="i_changeEventArgs"></param>
        public virtual void Merge(CDtChangeEventArgs i_changeEventArgs)
        {
            // Folding rules: a null argument changes nothing, and reference and nullable values
            // from the argument replace this instance's values only when they are non-null. Page
            // settings are appended, flags are only ever raised and never cleared, and ImportMode
            // is replaced only by a value other than None.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtChangeEventArgs.Merge");

                if (i_changeEventArgs != null)
                {
                    // The last non-null value wins: merging an argument with PrinterName "P1" and
                    // then one with PrinterName null leaves "P1" in place.
                    if (i_changeEventArgs.Printers != null)
                    {
                        Printers = i_changeEventArgs.Printers;
                    }

                    if (i_changeEventArgs.PrinterName != null)
                    {
                        PrinterName = i_changeEventArgs.PrinterName;
                    }

                    if (i_changeEventArgs.PageSettingsList != null)
                    {
                        // The list is created on first need, and incoming entries are appended in
                        // order as the same object references. Merging [b, c] into [a] yields [a,
                        // b, c], and merging into an instance without a list yields [b, c].
                        if (PageSettingsList == null)
                        {
                            PageSettingsList = new List<DtBase.CDtPageChangeSettings>();
                        }

                        foreach (var settings in i_changeEventArgs.PageSettingsList)
                        {
                            PageSettingsList.Add(settings);
                        }
                    }

                    // Each flag is copied only when the incoming value is true, which makes every
                    // flag the logical OR of all merged instances; a merge can never reset a flag
                    // to false.
                    if (i_changeEventArgs.IsChangedPrinter == true)
                    {
                        IsChangedPrinter = i_changeEventArgs.IsChangedPrinter;
                    }

                    if (i_changeEventArgs.IsDeviceSettingsChange == true)
                    {
                        IsDeviceSettingsChange = i_changeEventArgs.IsDeviceSettingsChange;
                    }

                    // Any non-null incoming value replaces the current one, including false, so
                    // the most recently reported capability is kept.
                    if (i_changeEventArgs.IsFax != null)
                    {
                        IsFax = i_changeEventArgs.IsFax;
                    }

                    if (i_changeEventArgs.CanVariablePrint != null)
                    {
                        CanVariablePrint = i_changeEventArgs.CanVariablePrint;
                    }

                    if (i_changeEventArgs.CanSelectPrint != null)
                    {
                        CanSelectPrint = i_changeEventArgs.CanSelectPrint;
                    }

                    // None means no import mode was reported, so it never overwrites a mode
                    // already set by an earlier merge.
                    if (i_changeEventArgs.ImportMode != DtImportMode.None)
                    {
                        ImportMode = i_changeEventArgs.ImportMode;
                    }

                    if (i_changeEventArgs.HasInvalidatedSignatures == true)
                    {
                        HasInvalidatedSignatures = i_changeEventArgs.HasInvalidatedSignatures;
                    }

                    if (i_changeEventArgs.IsChangedClippingPrintableArea == true)
                    {
                        IsChangedClippingPrintableArea = i_changeEventArgs.IsChangedClippingPrintableArea;
                    }

                    if (i_changeEventArgs.IsChangedCenterImpose == true)
                    {
                        IsChangedCenterImpose = i_changeEventArgs.IsChangedCenterImpose;
                    }

                    if (i_changeEventArgs.IsChangedUseCustomPaper == true)
                    {
                        IsChangedUseCustomPaper = i_changeEventArgs.IsChangedUseCustomPaper;
                    }

                    if (i_changeEventArgs.IsChangedPaperSizeListToSearch == true)
                    {
                        IsChangedPaperSizeListToSearch = i_changeEventArgs.IsChangedPaperSizeListToSearch;
                    }

                    if (i_changeEventArgs.IsChangedPreviewWithColorMode == true)
                    {
                        IsChangedPreviewWithColorMode = i_changeEventArgs.IsChangedPreviewWithColorMode;
                    }

                    if (i_changeEventArgs.IsChangedAuthorName == true)
                    {
                        IsChangedAuthorName = i_changeEventArgs.IsChangedAuthorName;
                    }

                    if (i_changeEventArgs.IsChangedSettingsByOutputPrint == true)
                    {
                        IsChangedSettingsByOutputPrint = i_changeEventArgs.IsChangedSettingsByOutputPrint;
                    }

                    if (i_changeEventArgs.IsImageEdit == true)
                    {
                        IsImageEdit = i_changeEventArgs.IsImageEdit;
                    }

                    if (i_changeEventArgs.IsBatesNumberEdit == true)
                    {
                        IsBatesNumberEdit = i_changeEventArgs.IsBatesNumberEdit;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtChangeEventArgs.Merge");
            }
        }
        #endregion

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The "\\n" argument passed to every AppendFormat is the two-character text backslash
            // and n, not a line break. The whole dump therefore stays on one line, with those
            // characters acting as markers.
            string retVal = String.Empty;
            try
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                builder.AppendFormat("{0}PrinterName: {1}", "\\n", PrinterName);
                builder.AppendFormat(", {0}IsChangedPrinter: {1}", "\\n", IsChangedPrinter);
                builder.AppendFormat(", {0}IsDeviceSettingsChange: {1}", "\\n", IsDeviceSettingsChange);
                builder.AppendFormat(", {0}CanVariablePrint: {1}", "\\n", CanVariablePrint);
                builder.AppendFormat(", {0}CanSelectPrint: {1}", "\\n", CanSelectPrint);
                builder.AppendFormat(", {0}ImportMode: {1}", "\\n", ImportMode);
                builder.AppendFormat(", {0}HasInvalidatedSignatures: {1}", "\\n", HasInvalidatedSignatures);
                builder.AppendFormat(", {0}IsChangedClippingPrintableArea: {1}", "\\n", IsChangedClippingPrintableArea);
                builder.AppendFormat(", {0}IsChangedCenterImpose: {1}", "\\n", IsChangedCenterImpose);
                builder.AppendFormat(", {0}IsChangedUseCustomPaper: {1}", "\\n", IsChangedUseCustomPaper);
                builder.AppendFormat(", {0}IsChangedPaperSizeListToSearch: {1}", "\\n", IsChangedPaperSizeListToSearch);
                builder.AppendFormat(", {0}IsChangedAuthorName: {1}", "\\n", IsChangedAuthorName);
                builder.AppendFormat(", {0}IsChangedSettingsByOutputPrint: {1}", "\\n", IsChangedSettingsByOutputPrint);
                // Both placeholders take the same argument, so the marker appears before the label
                // and after it; like the scalar fields before it, this section starts with ", ".
                builder.AppendFormat(", {0}Printers: {0}", "\\n");
                if (Printers != null)
                {
                    foreach (var printer in Printers)
                    {
                        // Each printer is written as " name, " followed by the two-character
                        // marker, so every entry ends in four characters: comma, space, backslash
                        // and n.
                        builder.AppendFormat(" {0}, {1}", printer.ToString(), "\\n");
                    }

                    if (Printers.Count > 0)
                    {
                        // Cuts those four trailing characters from the last entry only: printers A
                        // and B give " A, \n B, \n" before the cut and " A, \n B" after it. With
                        // an empty collection nothing is appended, so the cut is skipped.
                        builder.Remove(builder.Length - 4, 4);
                    }

                }
                // Unlike the fields before it, the page section is appended without a leading ", "
                // separator.
                builder.AppendFormat("{0}PageSettingsList: {0}", "\\n");
                if (PageSettingsList != null)
                {
                    foreach (var page in PageSettingsList)
                    {
                        builder.AppendFormat(" {0}, {1}", page.ToString(), "\\n");
                    }

                    if (PageSettingsList.Count > 0)
                    {
                        // Same four-character cut as for printers, applied after the last page
                        // entry, whose text comes from each setting's own ToString.
                        builder.Remove(builder.Length - 4, 4);
                    }
                }
                // The two edit-mode flags are written after both lists, each with its own leading
                // separator.
                builder.AppendFormat(", {0}IsImageEdit: {1}", "\\n", IsImageEdit);
                builder.AppendFormat(", {0}IsBatesNumberEdit: {1}", "\\n", IsBatesNumberEdit);

                retVal = builder.ToString();
            }
            catch
            {
                // The reset is never observed, because the exception is rethrown; a caller gets
                // either the full text or the exception.
                retVal = String.Empty;
                throw;
            }

            return retVal;
        }
    }
}
