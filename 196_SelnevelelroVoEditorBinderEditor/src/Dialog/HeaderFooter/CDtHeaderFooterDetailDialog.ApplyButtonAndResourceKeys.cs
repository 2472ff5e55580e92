/*
 * Holds two helpers of the header/footer detail dialog. The first pushes an Apply-enabled flag
 * into the bound view model. The second builds a table that maps each dialog text and preview
 * image to a resource key. Each table entry pairs a DtHeaderFooterResourceKind with a key string,
 * a flag that is true where the key names a header and false where it names a footer, and, for
 * preview images, a DtImagePosition. Neither helper keeps state of its own: the first writes only
 * SettingsData, and the second returns a new collection on every call.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.elroVo.Editor.Binder.Editor;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        /// <summary>
        /// Enables or disables Apply by storing the flag in SettingsData.IsApplyEnabled. It leaves
        /// the button itself to whatever binds to that property. It does no checking, so passing
        /// the same value twice simply writes it again.
        /// </summary>
        private void updateApplyButtonEnabled(bool i_isEnabled)
        {
            // ローカル変数宣言
            string methodName = "CDtHeaderFooterDetailDialog." + CIwLogger.GetMethodName();

            // The try/finally pairs the start log, which records the argument, with an end log
            // that runs even if the setter throws. The exception is not caught and still reaches
            // the caller.
            try
            {
                // ログ記録
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_isEnabled);

                // 引数の状態をViewModelに設定
                SettingsData.IsApplyEnabled = i_isEnabled;

            }
            finally
            {
                // ログ記録
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
            // The bare return adds no behaviour. Every path that does not throw ends here.
            return ;
        }

        /// <summary>
        /// Builds a table of 61 entries: 21 for titles and labels, then 40 for preview images
        /// grouped by position. Being static, it reads no dialog instance state. Each call
        /// allocates a new collection, so changing one result does not affect later calls. Entries
        /// are stored in the order they are added.
        /// </summary>
        private static Collection<CDtHeaderFooterResourceKeyData> createHeaderFooterResourceKeyDataList()
        {
            // ローカル変数宣言
            Collection<CDtHeaderFooterResourceKeyData> ret = null;

            // There is no catch. If a constructor throws, the exception propagates, and the
            // finally block logs whatever ret holds at that moment: null before the collection
            // exists, or a partly filled collection afterwards. Unlike updateApplyButtonEnabled,
            // there is no start log, and the method name in the end log is a literal.
            try
            {
                // 結果格納用初期オブジェクト生成
                ret = new Collection<CDtHeaderFooterResourceKeyData>();

                // 各リソースキーデータの設定

                // タイトル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.Title, "HEADER_FOOTER_DETAIL_DLG_TITLE_LAYOUTED_PAGE_SETTING", true));
                // Each text kind gets a pair of entries that differ only in key and flag. So the
                // kind alone does not pick one key; the flag is needed too, with true going with
                // the HEADER key and false with the FOOTER key.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.Title, "HEADER_FOOTER_DETAIL_DLG_TITLE_DOCUMENTD_PAGE_SETTING", false));

                // グループボックスタイトル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.GroupBoxLabel, "HEADER_FOOTER_DETAIL_DLG_GROUPBOX_LABEL_HEADER", true));
                // Same pairing for the group box caption, header key with true and footer key with
                // false.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.GroupBoxLabel, "HEADER_FOOTER_DETAIL_DLG_GROUPBOX_LABEL_FOOTER", false));

                // すべてのページへの適用 ラジオボタン
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.AllRadioButton, "HEADER_FOOTER_DETAIL_DLG_RADIO_BUTTON_ALL_HEADER_ATTACH", true));
                // The ALL radio button keys follow the same true/false split.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.AllRadioButton, "HEADER_FOOTER_DETAIL_DLG_RADIO_BUTTON_ALL_FOOTER_ATTACH", false));

                // 章・ユニットごとに設定 ラジオボタン
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterRadioButton, "HEADER_FOOTER_DETAIL_DLG_RADIO_BUTTON_CHAPTER_HEADER_ATTACH", true));
                // The CHAPTER radio button keys follow the same true/false split.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterRadioButton, "HEADER_FOOTER_DETAIL_DLG_RADIO_BUTTON_CHAPTER_FOOTER_ATTACH", false));

                // 章・ユニットリングループ
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterListLabel, "HEADER_FOOTER_DETAIL_DLG_LABEL_CHAPTER_UNIT_HEADER_LIST", true));
                // The list label pair also splits into header (true) and footer (false).
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterListLabel, "HEADER_FOOTER_DETAIL_DLG_LABEL_CHAPTER_UNIT_FOOTER_LIST", false));

                // 章・ユニットごとの範囲を設定する際のFrom～To欄のラベル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterFromTo, "HEADER_FOOTER_DETAIL_DLG_LISTBOX_ITEM_FROM_TO"));
                // The entry just above uses the two-argument constructor and passes no flag.
                // ChapterFromTo therefore has three entries: that one, plus the header and footer
                // variants added here.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterFromTo, "HEADER_FOOTER_DETAIL_DLG_LABEL_FROM_TO_HEADER_SETTING", true));
                // Footer variant of the range label, closing the three ChapterFromTo entries.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.ChapterFromTo, "HEADER_FOOTER_DETAIL_DLG_LABEL_FROM_TO_FOOTER_SETTING", false));

                // すべてのページへの適用の欄のラベル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.AllLabel, "HEADER_FOOTER_DETAIL_DLG_LABEL_ALL_HEADER_SETTING", true));
                // The AllLabel pair again splits into header (true) and footer (false).
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.AllLabel, "HEADER_FOOTER_DETAIL_DLG_LABEL_ALL_FOOTER_SETTING", false));

                // 設定しないページのラベル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.NoSettingLabel, "HEADER_FOOTER_DETAIL_DLG_LABEL_NO_HEADER", true));
                // The NoSettingLabel pair again splits into header (true) and footer (false).
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.NoSettingLabel, "HEADER_FOOTER_DETAIL_DLG_LABEL_NO_FOOTER", false));

                // 両面で表裏に反対位置で設定できないページを設定する ラベル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.CheckBoxTwoSideLabel, "HEADER_FOOTER_DETAIL_DLG_CHECKBOX_HEADER_SURFACEA_AND_BACKSIDE_OBJECTION", true));
                // The CheckBoxTwoSideLabel pair again splits into header (true) and footer
                // (false).
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.CheckBoxTwoSideLabel, "HEADER_FOOTER_DETAIL_DLG_CHECKBOX_FOOTER_SURFACEA_AND_BACKSIDE_OBJECTION", false));

                // 奇数、偶数ページで異なる位置に設定できないページも設定する ラベル
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.CheckBoxObjectionPageLabel, "HEADER_FOOTER_DETAIL_DLG_CHECKBOX_HEADER_ODDNUMBER_AND_EVENNUMBER_OBJECTION", true));
                // This is the last text entry. The 21 non-image entries end here, and every entry
                // after this line also passes a DtImagePosition.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.CheckBoxObjectionPageLabel, "HEADER_FOOTER_DETAIL_DLG_CHECKBOX_FOOTER_ODDNUMBER_AND_EVENNUMBER_OBJECTION", false));

                // 画像表示位置なし
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_HEADER_NONE", true, DtImagePosition.None));
                // The None group has 8 entries: four layout kinds for the header, then the same
                // four for the footer. PreviewTwoSideNotInsideOut and PreviewBookletAsymmetry have
                // no None entry.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_HEADER_NONE", true, DtImagePosition.None));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_HEADER_NONE", true, DtImagePosition.None));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_HEADER_NONE", true, DtImagePosition.None));
                // From here the None group repeats the four kinds with the flag false and FOOTER
                // in each key.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_FOOTER_NONE", false, DtImagePosition.None));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_FOOTER_NONE", false, DtImagePosition.None));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_FOOTER_NONE", false, DtImagePosition.None));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_FOOTER_NONE", false, DtImagePosition.None));

                // 画像表示位置左
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_HEADER_LEFT", true, DtImagePosition.Left));
                // The Left group has 12 entries and adds the two kinds missing from None. For
                // PreviewTwoSideInsideOut and PreviewBookletSymmetry the keys end in LEFT_RIGHT.
                // For PreviewTwoSideNotInsideOut and PreviewBookletAsymmetry they end in plain
                // LEFT.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_HEADER_LEFT_RIGHT", true, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideNotInsideOut, "IMG_TOWSIDE_HEADER_LEFT", true, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_HEADER_LEFT_RIGHT", true, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletAsymmetry, "IMG_BOOKLET_LR_HEADER_LEFT", true, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_HEADER_LEFT", true, DtImagePosition.Left));
                // The footer half of the Left group uses the same six kinds in the same order as
                // the header half above, with false instead of true.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_FOOTER_LEFT", false, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_FOOTER_LEFT_RIGHT", false, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideNotInsideOut, "IMG_TOWSIDE_FOOTER_LEFT", false, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_FOOTER_LEFT_RIGHT", false, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletAsymmetry, "IMG_BOOKLET_LR_FOOTER_LEFT", false, DtImagePosition.Left));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_FOOTER_LEFT", false, DtImagePosition.Left));

                // 画像表示位置中央
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_HEADER_CENTER", true, DtImagePosition.Center));
                // The Center group mirrors None: 8 entries with no PreviewTwoSideNotInsideOut or
                // PreviewBookletAsymmetry entry. For example, a lookup for PreviewOneSide with
                // flag true and Center matches only IMG_ONESIDE_HEADER_CENTER.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_HEADER_CENTER", true, DtImagePosition.Center));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_HEADER_CENTER", true, DtImagePosition.Center));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_HEADER_CENTER", true, DtImagePosition.Center));
                // The footer half of the Center group uses the same four kinds with false.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_FOOTER_CENTER", false, DtImagePosition.Center));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_FOOTER_CENTER", false, DtImagePosition.Center));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_FOOTER_CENTER", false, DtImagePosition.Center));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_FOOTER_CENTER", false, DtImagePosition.Center));

                // 画像表示位置右
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_HEADER_RIGHT", true, DtImagePosition.Right));
                // The Right group mirrors Left with 12 entries. Its InsideOut and Symmetry keys
                // end in RIGHT_LEFT, and its NotInsideOut and Asymmetry keys end in plain RIGHT.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_HEADER_RIGHT_LEFT", true, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideNotInsideOut, "IMG_TOWSIDE_HEADER_RIGHT", true, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_HEADER_RIGHT_LEFT", true, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletAsymmetry, "IMG_BOOKLET_LR_HEADER_RIGHT", true, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_HEADER_RIGHT", true, DtImagePosition.Right));
                // The footer half of the Right group uses the same six kinds in the same order,
                // with false.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewOneSide, "IMG_ONESIDE_FOOTER_RIGHT", false, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideInsideOut, "IMG_TOWSIDE_FOOTER_RIGHT_LEFT", false, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewTwoSideNotInsideOut, "IMG_TOWSIDE_FOOTER_RIGHT", false, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletSymmetry, "IMG_BOOKLET_LR_FOOTER_RIGHT_LEFT", false, DtImagePosition.Right));
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletAsymmetry, "IMG_BOOKLET_LR_FOOTER_RIGHT", false, DtImagePosition.Right));
                // This is the last entry. The image groups total 8 + 12 + 8 + 12 = 40, giving 61
                // entries with the 21 text entries.
                ret.Add(new CDtHeaderFooterResourceKeyData(DtHeaderFooterResourceKind.PreviewBookletUpsideDown, "IMG_BOOKLET_TD_FOOTER_RIGHT", false, DtImagePosition.Right));

            }
            finally
            {
                // ログ記録
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.createHeaderFooterResourceKeyDataList", "Return = {0}", ret);
            }

            // ローカル変数の値を返す
            return ret;
        }
    }
}
