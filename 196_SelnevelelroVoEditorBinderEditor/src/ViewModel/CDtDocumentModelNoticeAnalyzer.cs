/*
 * Turns one CDtChangeIwbEventArgs notice into two flag sets. The first records which groups of
 * settings changed: composition, print settings or binder settings. The second tells how the
 * preview must be refreshed: rebuild the layout, rebuild the image, or both. The preview flags
 * come from per-attribute tables for the document, chapter and page levels, plus the binder-level
 * change flags. Each table is built on first use into a static field under a shared lock, so all
 * instances reuse it. Attribute scanning stops once both RemakeImage and RemakeLayout are set,
 * because the tables and binder checks can only add those two bits. Static helpers copy parts of
 * the document print settings into new typed collections.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;


namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// ドキュメントモデルから渡される通知の解析を行うクラス
    /// </summary>
    class CDtDocumentModelNoticeAnalyzer
    {
        /// <summary>
        /// ログ：クラス名
        /// </summary>
        private const string LOG_CLASS_NAME =
            "CDtDocumentModelNoticeAnalyzer";

        /// <summary>
        /// 排他制御用オブジェクト
        /// </summary>
        private static object s_lockObject = new Object();


        /// <summary>
        /// ドキュメント属性更新辞書
        /// </summary>
        static Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> s_documentUpdateModeDictionary = null;

        /// <summary>
        /// チャプタ属性更新辞書
        /// </summary>
        static Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> s_chapterUpdateModeDictionary = null;

        /// <summary>
        /// ページ属性更新辞書
        /// </summary>
        static Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> s_pageUpdateModeDictionary = null;


        /// <summary>
        /// 通知
        /// </summary>
        CDtChangeIwbEventArgs m_args = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_args">通知</param>
        public CDtDocumentModelNoticeAnalyzer(CDtChangeIwbEventArgs i_args)
        {
            // The null check sits inside the try so that the end log is still written when
            // ArgumentNullException is thrown.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", "CDtChangeEventArgs");

                // Null チェック
                if (i_args == null)
                {
                    throw new ArgumentNullException(nameof(i_args));
                }
                // The stored notice is only read by both Get methods, so the same analyzer can be
                // asked for either flag set in any order and any number of times.
                this.m_args = i_args;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);
            }
            return;
        }

        /// <summary>
        /// 設定更新フラグの取得
        /// </summary>
        /// <returns>設定更新フラグ</returns>
        public CDtBinderChangeEventArgs.DtChangedSettingFlags GetChangedSettingsFlags()
        {
            // Starts at None, and each group independently ORs in its own bit, so the result has
            // one bit per kind of change found in the notice.
            CDtBinderChangeEventArgs.DtChangedSettingFlags flags = CDtBinderChangeEventArgs.DtChangedSettingFlags.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);

                // 仕上がり定義
                if (this.m_args.ChapterSettingsList != null && 0 < this.m_args.ChapterSettingsList.Count)
                {
                    // A settings list counts only when it is non-null and has at least one entry;
                    // an empty chapter list leaves ChapterCompositon unset.
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterCompositon;
                }
                if (this.m_args.PageSettingsList != null && 0 < this.m_args.PageSettingsList.Count)
                {
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.PageCompositon;
                }

                // 印刷設定
                if (this.m_args.DocumentPrintSettings != null)
                {
                    // ドキュメント印刷設定
                    if (((null != this.m_args.DocumentPrintSettings.ChangedAttributeList && 0 < this.m_args.DocumentPrintSettings.ChangedAttributeList.Count) ||
                         (null != this.m_args.DocumentPrintSettings.UpdateAlternativeList && 0 < this.m_args.DocumentPrintSettings.UpdateAlternativeList.Count)) ||
                        (null != this.m_args.DocumentPrintSettings.IsValidAttributeList && 0 < this.m_args.DocumentPrintSettings.IsValidAttributeList.Count))
                    {
                        // Any one of the three document print sub-lists being non-empty is enough.
                        // For example, only IsValidAttributeList holding one entry still sets
                        // DocumentPrintSettings.
                        flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings;
                    }
                }
                if (this.m_args.ChapterPrintSettingsList != null && 0 < this.m_args.ChapterPrintSettingsList.Count)
                {
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings;
                }
                if (this.m_args.PagePrintSettingsList != null && 0 < this.m_args.PagePrintSettingsList.Count)
                {
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings;
                }
                if (this.m_args.IsChangedPrintMode)
                {
                    // 印刷モードの変更については ドキュメント、チャプタ、ページの全てに対して更新する
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings |
                        CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings |
                        CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings;
                }

                // バインダ設定
                if (this.m_args.IsChangedClippingPrintableArea ||
                        this.m_args.IsChangedCenterImpose || this.m_args.IsChangedUseCustomPaper ||
                        this.m_args.IsChangedPaperSizeListToSearch || this.m_args.IsChangedPreviewWithColorMode)
                {
                    // 印刷可能領域で表示
                    // 紙のサイズに合わせて拡大、縮小をし、余白を削除
                    // 綴じ付け方向（縦／横）を意識して中とじ
                    // カスタム紙サイズにチェック
                    // 折加工（向き、折り位置）を意識したDrop可否判定を行う
                    // カラーモードでプレビュー表示
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.BinderSettings ;
                }

                // プリンタ
                if (this.m_args.IsChangedPrinter || !String.IsNullOrEmpty(this.m_args.PrinterName))
                {
                    // Either a flagged printer change or any non-empty printer name marks all
                    // three print-settings levels, the same as a print mode change.
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings |
                          CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings |
                          CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings;
                }

                // デバイス変更
                if (this.m_args.IsDeviceSettingsChange)
                {
                    // A device settings change also marks the document, chapter and page print
                    // settings together.
                    flags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings |
                          CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings |
                          CDtBinderChangeEventArgs.DtChangedSettingFlags.PagePrintSettings;
                }
            }
            finally
            {
                // The end log records the combined flags even when a check above throws.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Return = " + flags);
            }

            // Several bits can be returned at once; for example, a page settings list plus a
            // printer name gives PageCompositon together with all three print-settings bits.
            return flags;
        }

        /// <summary>
        /// 表示更新モードフラグの取得
        /// </summary>
        /// <returns>表示更新モードフラグ</returns>
        public CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags GetPreviewUpdateModeFlags()
        {
            // Auto:デフォルトを仮定( 画像／レイアウト再作成しない）
            //（CDtChangeEventArgs は *_force を通知してくれないのでそのような仕様になっている）
            CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags flags = CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.Auto;

            // Only the DtPrevewUpdateModeFlags bits of tables and binder flags are ORed onto Auto,
            // so the result can only gain RemakeLayout or RemakeImage.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);

                #region 属性単位の判定

                // 属性毎の判定（ドキュメント）
                if (this.m_args.DocumentPrintSettings != null)
                {
                    // Document settings are scanned first, without an isContinue check, because
                    // nothing has been set yet.
                    flags |= getPreviewUpdateModeFlags(DtAttributeTarget.Document,
                        this.m_args.DocumentPrintSettings);
                }

                // 属性毎の判定（チャプタ）
                if (this.m_args.ChapterPrintSettingsList != null && isContinue(flags))
                {
                    // Each chapter's settings are scanned in turn, and the loop breaks as soon as
                    // both bits are set. For example, a document PaperSize change gives
                    // RemakeLayout, and then a chapter ColorMode change adds RemakeImage and ends
                    // the scan.
                    foreach (var v in this.m_args.ChapterPrintSettingsList.Values)
                    {
                        flags |= getPreviewUpdateModeFlags(DtAttributeTarget.Chapter, v);
                        if (!isContinue(flags))
                        {
                            break;
                        }
                    }
                }
                // 属性毎の判定（ページ）
                if (this.m_args.PagePrintSettingsList != null && isContinue(flags))
                {
                    // The page scan is skipped entirely when the document or chapter settings have
                    // already set both bits.
                    foreach (var v in this.m_args.PagePrintSettingsList.Values)
                    {
                        flags |= getPreviewUpdateModeFlags(DtAttributeTarget.Page, v);
                        if (!isContinue(flags))
                        {
                            break;
                        }
                    }
                }

                #endregion

                #region 属性単位ではない判定

                // バインダ設定（レイアウト関連設定の変更でレイアウトを再作成）
                if (this.m_args.IsChangedCenterImpose)
                {
                    // The binder-level checks run whatever isContinue says, because ORing a bit
                    // that is already set changes nothing.
                    flags |= CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout;
                }
                if (this.m_args.IsChangedClippingPrintableArea)
                {
                    flags |= CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout;
                }
                if (this.m_args.IsChangedPaperSizeListToSearch)
                {
                    flags |= CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout;
                }
                if (this.m_args.IsChangedUseCustomPaper)
                {
                    flags |= CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout;
                }

                // バインダ設定（カラーモードの変更でイメージを再作成）
                if (this.m_args.IsChangedPreviewWithColorMode)
                {
                    // A color mode change affects only the image, so the layout bit is left as the
                    // attribute scan set it.
                    flags |= CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeImage;
                }

                #endregion
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Return = " + flags.ToString());
            }

            return flags;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Only base.ToString() is formatted, so the text does not show the notice held in
            // m_args.
            return String.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }

        #region *_static

        /// <summary>
        /// ドキュメント印刷設定リストの取得
        /// </summary>
        /// <param name="i_changeIwbEventArgs">iWBチェンジイベント引数</param>
        /// <param name="i_targetKind">取得対象</param>
        /// <returns>ドキュメント印刷設定リスト</returns>
        public static IList<DtAttribute> GetDocumentPrintSettingsChangedList(
            CDtChangeIwbEventArgs i_changeIwbEventArgs,
            CDtChangeIwbEventArgs.CDtPrintSettings.DtKind i_targetKind)
        {
            // Returns null when the document settings or their changed list are absent, and an
            // empty list when they are present but no entry has the requested kind.
            IList<DtAttribute> attributes = null;

            if (i_changeIwbEventArgs.DocumentPrintSettings != null &&
                i_changeIwbEventArgs.DocumentPrintSettings.ChangedAttributeList != null)
            {
                // 指示された取得対象 だけを対象とする
                attributes = new List<DtAttribute>();
                foreach (var kv in i_changeIwbEventArgs.DocumentPrintSettings.ChangedAttributeList)
                {
                    // Keeps only the entries whose kind equals i_targetKind, casting each key to
                    // DtAttribute.
                    if (kv.Value == i_targetKind)
                    {
                        attributes.Add((DtAttribute)kv.Key);
                    }
                }
            }

            return attributes;
        }

        /// <summary>
        /// ドキュメント印刷設定有効判定リストの取得
        /// </summary>
        /// <param name="i_changeIwbEventArgs">iWBチェンジイベント引数</param>
        /// <returns>ドキュメント印刷設定有効判定リスト</returns>
        public static IDictionary<DtAttribute, bool> GetDocumentPrintSettingsValidList(
            CDtChangeIwbEventArgs i_changeIwbEventArgs)
        {
            // Returns null when there is no validity list, and otherwise a new dictionary holding
            // every pair with its key cast to DtAttribute.
            IDictionary<DtAttribute, bool> attributeValids = null;

            if (i_changeIwbEventArgs.DocumentPrintSettings != null &&
                i_changeIwbEventArgs.DocumentPrintSettings.IsValidAttributeList != null)
            {
                // ドキュメント属性有効判定リストをそのまま使う
                attributeValids = new Dictionary<DtAttribute, bool>();
                foreach (var kv in i_changeIwbEventArgs.DocumentPrintSettings.IsValidAttributeList)
                {
                    // Dictionary.Add throws ArgumentException if two source keys cast to the same
                    // DtAttribute.
                    attributeValids.Add((DtAttribute)kv.Key, kv.Value);
                }
            }

            return attributeValids;
        }

        /// <summary>
        /// ドキュメント印刷設定代替リストの取得
        /// </summary>
        /// <param name="i_changeIwbEventArgs">iWBチェンジイベント引数</param>
        /// <returns>ドキュメント印刷設定代替リスト</returns>
        public static IList<DtAlternativeKind> GetDocumentPrintSettingsAlternativeList(
            CDtChangeIwbEventArgs i_changeIwbEventArgs)
        {
            // Returns null when there is no alternative list, and otherwise a new list with each
            // entry cast to DtAlternativeKind, in source order.
            IList<DtAlternativeKind> alternativeKinds = null;

            if (i_changeIwbEventArgs.DocumentPrintSettings != null &&
                i_changeIwbEventArgs.DocumentPrintSettings.UpdateAlternativeList != null)
            {
                alternativeKinds = new List<DtAlternativeKind>();
                // ドキュメント属性代替リストをそのまま使う
                foreach (var a in i_changeIwbEventArgs.DocumentPrintSettings.UpdateAlternativeList)
                {
                    alternativeKinds.Add((DtAlternativeKind)a);
                }
            }

            return alternativeKinds;
        }

        #endregion

        #region private

        /// <summary>
        /// 判定継続確認
        /// </summary>
        /// <param name="i_flags">表示更新モードフラグ</param>
        /// <returns>判定継続／判定終了</returns>
        /// <remarks>二つのフラグが立っていたら判定を継続しない</remarks>
        private static bool isContinue(CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags i_flags)
        {
            // Starts true, ANDs in both HasFlag checks and then negates, so the result is false
            // only when both bits are set. RemakeImage alone gives true, then false, then !false =
            // true (keep scanning); both bits give true, true, then false.
            bool ret = true;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = " + i_flags);

                // 判定

                ret = ret && i_flags.HasFlag(CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeImage);
                ret = ret && i_flags.HasFlag(CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);

                ret = !ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);
            }

            return ret;
        }

        /// <summary>
        /// プレビュー更新モードフラグの取得
        /// </summary>
        /// <param name="i_target">対象設定種別</param>
        /// <param name="i_settings">印刷設定</param>
        /// <returns>プレビュー更新モードフラグ</returns>
        private static CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags getPreviewUpdateModeFlags(
            DtAttributeTarget i_target, CDtChangeIwbEventArgs.CDtPrintSettings i_settings)
        {
            // A null settings object returns Auto unchanged, so that level adds no bits.
            CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags ret =
                CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.Auto;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_target, "CDtChangeEventArgs.CDtPrintSettings");

                if (i_settings != null)
                {
                    Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> dictionary = null;
                    // Picks the table for the level; document, chapter and page each have their
                    // own static field.
                    switch (i_target)
                    {
                        // ドキュメント
                        case DtAttributeTarget.Document:
                            // The null check and the assignment happen under the shared lock, so
                            // each table is built only once even when several threads ask at the
                            // same time.
                            lock (s_lockObject)
                            {
                                if (s_documentUpdateModeDictionary == null)
                                {
                                    s_documentUpdateModeDictionary = getDocumentUpdateModeDictionary();
                                }
                            }
                            dictionary = s_documentUpdateModeDictionary;
                            break;
                        // チャプタ
                        case DtAttributeTarget.Chapter:
                            lock (s_lockObject)
                            {
                                if (s_chapterUpdateModeDictionary == null)
                                {
                                    s_chapterUpdateModeDictionary = getChapterUpdateModeDictionary();
                                }
                            }
                            dictionary = s_chapterUpdateModeDictionary;
                            break;
                        // ページ
                        case DtAttributeTarget.Page:
                            lock (s_lockObject)
                            {
                                if (s_pageUpdateModeDictionary == null)
                                {
                                    s_pageUpdateModeDictionary = getPageUpdateModeDictionary();
                                }
                            }
                            dictionary = s_pageUpdateModeDictionary;
                            break;
                    }

                    // Walks the table's keys rather than the changed attributes, so attributes
                    // missing from the table are ignored. For example, a chapter with Staple and
                    // ColorMode changed gives RemakeLayout and then RemakeImage, and the loop
                    // stops.
                    foreach (var attribute in dictionary.Keys)
                    {
                        // 指定属性が変更されているか？
                        if (i_settings.ChangedAttributeList.ContainsKey(attribute))
                        {
                            ret |= dictionary[attribute];

                            //二つのフラグが立っていたら判定を継続しない
                            if (!isContinue(ret))
                            {
                                // Both bits are set, so no further key in the table can change the
                                // result.
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Return = " + ret);
            }

            return ret;
        }

        /// <summary>
        /// ドキュメント属性更新辞書の取得
        /// </summary>
        /// <returns>ドキュメント属性更新辞書</returns>
        private static Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> getDocumentUpdateModeDictionary()
        {
            // The document table has only PaperSize and ColorMode, so a document-level Staple
            // change sets no preview bit.
            var dictionary = new Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags>();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);

                // レイアウトに影響
                dictionary.Add(DtAttribute.PaperSize, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);
                // 色に影響
                dictionary.Add(DtAttribute.ColorMode, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeImage);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Return = " + dictionary);
            }

            // The returned dictionary is stored by the caller in a static field and shared; it is
            // not changed after being built.
            return dictionary;
        }

        /// <summary>
        /// チャプタ属性更新辞書の取得
        /// </summary>
        /// <returns>チャプタ属性更新辞書</returns>
        private static Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> getChapterUpdateModeDictionary()
        {
            // The chapter table adds Staple as a layout change, next to PaperSize (layout) and
            // ColorMode (image).
            var dictionary = new Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags>();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);

                // レイアウトに影響
                dictionary.Add(DtAttribute.PaperSize, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);
                // レイアウトに影響
                dictionary.Add(DtAttribute.Staple, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);
                // 色に影響
                dictionary.Add(DtAttribute.ColorMode, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeImage);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Return = " + dictionary);
            }

            return dictionary;
        }

        /// <summary>
        /// ページ属性更新辞書の取得
        /// </summary>
        /// <returns>ページ属性更新辞書</returns>
        private static Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags> getPageUpdateModeDictionary()
        {
            // The page table holds the same three entries with the same modes as the chapter
            // table.
            var dictionary = new Dictionary<DtAttribute, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags>();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name, null);

                // レイアウトに影響
                dictionary.Add(DtAttribute.PaperSize, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);
                // レイアウトに影響
                dictionary.Add(DtAttribute.Staple, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeLayout);
                // 色に影響
                dictionary.Add(DtAttribute.ColorMode, CDtBinderChangeEventArgs.DtPrevewUpdateModeFlags.RemakeImage);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name,
                    "Return = " + dictionary);
            }

            return dictionary;
        }

        #endregion private
    }
}
