/*
 * Opens the header or footer settings dialog for one page kind and loads its current values from
 * the document. The constructor turns the integer command parameter into a position and reads the
 * matching header/footer attribute through the facade agent. It then keeps either the header or
 * the footer settings type, document area and chapter ranges in shared fields. Setup must run in
 * this order: the position is set first, then the attribute is loaded, then the resource key list
 * and the preview image generator are built. DeviceSettingChange passes a device change on to any
 * child dialogs that already exist, and initializeHeaderFooterDetailSettings rebuilds the chapter
 * range list from the chosen chapter dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダーフッター設定ダイアログ
    /// </summary>
    public partial class CDtHeaderFooterDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterDetailDialog";
        /// <summary>
        /// 入力テキストフィールドのMaxLength属性値
        /// </summary>
        private const int INPUT_TEXT_MAX_LENGTH = 255;
        /// <summary>
        /// アンパサンド文字列
        /// </summary>
        private const string AMP_TEXT = "&[{0}]";

        /// <summary>
        /// ヘッダフッター属性
        /// </summary>
        private CDtHeaderFooter m_headerFooterAttribute;
        /// <summary>
        /// 文書ヘッダ/フッター属性
        /// </summary>
        private CDtHeaderFooterArea m_documentHeaderFooterAttribute;
        /// <summary>
        /// チャプタヘッダ/フッター属性
        /// </summary>
        private SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> m_chapterHeaderFooterAttribute;

        /// <summary>
        /// 文書ヘッダ属性
        /// </summary>
        private CDtHeaderFooterArea m_documentHeaderAttribute;
        /// <summary>
        /// チャプタヘッダ属性
        /// </summary>
        private SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> m_chapterHeaderAttribute;

        /// <summary>
        /// 文書フッタ属性
        /// </summary>
        private CDtHeaderFooterArea m_documentFooterAttribute;
        /// <summary>
        /// チャプタフッタ属性
        /// </summary>
        private SortedDictionary<CDtHeaderFooterRange, CDtHeaderFooterArea> m_chapterFooterAttribute;

        /// <summary>
        /// ヘッダフッター(印刷設定 / 文書設定)
        /// </summary>
        /// <seealso cref="DtHeaderFooterSettingType"/>
        private DtHeaderFooterSettingType m_headerFooterSettingType;

        /// <summary>
        /// 画面上下位置（外部から指定）(ヘッダ / フッタ)
        /// </summary>
        /// <seealso cref="DtHeaderFooterSettingPosition"/>
        private DtHeaderFooterSettingPosition m_commandParameter;

        /// <summary>
        /// ヘッダフッター用ダイアログ
        /// </summary>
        private CDtHeaderFooterChapterSettingDialog m_headerFooterChapterSettingDialog;
        /// <summary>
        /// ヘッダフッター配置フォント用ダイアログ
        /// </summary>
        private CDtHeaderFooterFontDialog m_headerFooterFontDialog;
        /// <summary>
        /// ヘッダフッター配置調整用ダイアログ
        /// </summary>
        private CDtHeaderFooterPositionDialog m_headerFooterPositionDialog;

        /// <summary>
        /// ヘッダフッターページ番号詳細
        /// </summary>
        private CDtHeaderFooterPageNoDetailDialog m_headerFooterPageNoDetailDialog;

        /// <summary>
        /// 採番種類リストボックスイベント（SelectionChanged）内でのみ使用する変数
        /// </summary>
        private int m_listBoxIndex;

        /// <summary>
        /// ハイライトBrush
        /// </summary>
        /// <seealso cref="CDtHeaderFooterDetailDialog.HeaderFooterButtonList_MouseEnter"/>
        /// <seealso cref="CDtHeaderFooterDetailDialog.HeaderFooterButtonList_MouseLeave"/>
        private readonly Brush m_hightLightBrush;

        /// <summary>
        /// リストボックスのセレクションの有無の監視用辞書
        /// </summary>
        /// <seealso cref="CDtHeaderFooterDetailDialog.listBoxButtonMouseHandler"/>
        private Dictionary<ListBox, Button> m_cacheInsertButtonKeyValuePair;
        /// <summary>
        ///テキストボックスのリソースデフォルト色
        /// </summary>
        /// <seealso cref="CDtHeaderFooterDetailDialog.HeaderFooterButtonList_MouseLeave"/>
        private readonly Brush m_defaultBrush;
        /// <summary>
        /// ダイアログユーティリティ
        /// </summary>
        private IDtDialogUtility m_dialogUtility;

        #region フィールド
        /// <summary>
        /// 表示文字列とマクロ文字列の対応表
        /// </summary>
        /// <remarks>前処理で取りだすとパフォーマンスが劣化するので</remarks>
        private List<CDtMacroDataItem> m_dispAndMacroTextTeble;

        /// <summary>
        /// プロパティで使用するリソースマネージャー用キー情報
        /// </summary>
        /// <see cref="DtHeaderFooterResourceKind"  />
        private Collection<CDtHeaderFooterResourceKeyData> m_resourceDataList;

        /// <summary>
        /// プレービュー画像生成クラス
        /// </summary>
        private CDtHeaderFooterPreviewImage m_headerFooterPreviewImage;
        #endregion

        #region プロパティ

        /// <summary>
        /// 文書ヘッダーのアクセサ
        /// </summary>
        public CDtHeaderFooterDetailData SettingsData { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="i_commandParameter">画面上下位置（外部から指定）</param>
        /// <param name="i_dialogUtility">ダイアログユーティリティ</param>
        /// <param name="i_utility">ユーティリティ</param>
        internal CDtHeaderFooterDetailDialog(int i_commandParameter, IDtDialogUtility i_dialogUtility,CDtUtility i_utility)
        {
            
            // Every step runs inside one try, so a failure anywhere in setup is logged and
            // rethrown, and the finally still writes the end-of-constructor log line.
            try
            {
                // 処理進捗状況ログ
                CDtDefines.Logger.LogFunctionStart(String.Concat(GetType().Name, ".", CIwLogger.GetMethodName(".ctor")), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_commandParameter, i_dialogUtility, i_utility);

                // コンポーネント初期化
                InitializeComponent();

                // Makes the dialog its own binding source, so XAML bindings resolve against
                // SettingsData and the dialog's other public members.
                DataContext = this;

                // 各情報オブジェクトの初期化
                this.m_dialogUtility = i_dialogUtility;
                // The macro table starts empty here, and the constructor adds nothing to it.
                m_dispAndMacroTextTeble = new List<CDtMacroDataItem>();

                // ウィンドウアイコン設定
                this.Icon = CDtUIUtility.GetIcon();
                
                //現在ローカルにキャッシュされているCultureInfoのデーターをクリアし正しいCity情報取得
                CultureInfo.CurrentCulture.ClearCachedData();

                // The cast has no range check, so it must precede getPrintSettingsHeaderFooter,
                // which reads this field. A value outside the four positions mapped in
                // initializeHeaderFooterAttribute makes that dictionary lookup throw
                // KeyNotFoundException.
                this.m_commandParameter = (DtHeaderFooterSettingPosition)i_commandParameter;
                            
                // 設定内容の初期化
                this.SettingsData = new CDtHeaderFooterDetailData();

                // 設定単位の初期化
                SettingsData.HeaderFooterSettingMethod.PropertyChanged += changedOfSettingMethodHandler;

                // プリント属性のヘッダーフッター情報の取得
                getPrintSettingsHeaderFooter();

                // ハイライト・デフォルト時の色をリソースから指定
                this.m_hightLightBrush = Resources["HeaderFooterButtonBrush_HighLight"] as SolidColorBrush;
                // Both brushes come out null if the resource is missing or is not a
                // SolidColorBrush, because the cast uses as.
                this.m_defaultBrush = Resources["HeaderFooterButtonBrush_Default"] as SolidColorBrush;

                // プロパティ構築で使用するリソースマネージャー用キー情報の作成
                this.m_resourceDataList = createHeaderFooterResourceKeyDataList();

                // プレビュー画像生成クラスの生成
                this.m_headerFooterPreviewImage = new CDtHeaderFooterPreviewImage(m_dialogUtility, i_utility);
            }
            catch (Exception e)
            {
                // Logs the exception here even if an inner method already logged it, so one
                // failure can appear twice in the log.
                CDtDefines.Logger.LogErrorException(e);
                // A bare throw keeps the original stack trace, and the dialog is never returned to
                // the caller.
                throw;
            }
            finally
            {
                // 処理進捗状況ログ
                CDtDefines.Logger.LogFunctionEnd(String.Concat(GetType().Name, ".", CIwLogger.GetMethodName(".ctor")));
            }
        }

        #endregion

        #region オーバライド

        /// <summary>
        /// 文字列表現の取得
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Puts "Base: " in front of the base class text. The culture argument has no effect,
            // because the only argument is already a string.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}",  //$NON-NLS-1$
                base.ToString());
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 機器の設定が変更されているかどうか
        /// </summary>
        public void DeviceSettingChange()
        {
            // The same log-and-rethrow pattern as the constructor applies here, so a child
            // dialog's failure reaches the caller.
            try
            {
                // 処理進捗状況（メソッド検知）ログ
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterDetailDialog.DeviceSettingChange");

                // This flag from the base dialog is cleared before the change is passed on, and
                // nothing here sets it back, so it stays false even if a child throws.
                IsFunctionable = false;

                // 章用ヘッダフッター設定変更
                // 呼び出しインスタンスの存在を確認する。
                if (this.m_headerFooterChapterSettingDialog != null)
                {
                    // A child dialog field is null until that dialog has been created, so each
                    // null check lets a device change arrive before any child was opened.
                    this.m_headerFooterChapterSettingDialog.DeviceSettingChange();
                }
                // ヘッダフッタ機器設定変更
                // 呼び出しインスタンスの存在を確認する。
                if (this.m_headerFooterFontDialog != null)
                {
                    // Children are notified in a fixed order: chapter, font, position, then page
                    // number. An exception in one skips the ones after it.
                    this.m_headerFooterFontDialog.DeviceSettingChange();
                }
                // 配置調整
                // 呼び出しインスタンスの存在を確認する。
                if (this.m_headerFooterPositionDialog != null)
                {
                    // The position dialog is handled the same way: it is notified only if it
                    // already exists.
                    this.m_headerFooterPositionDialog.DeviceSettingChange();
                }
                // ページ番号
                // 呼び出しインスタンスの存在を確認する。
                if (this.m_headerFooterPageNoDetailDialog != null)
                {
                    // The page number detail dialog is the last to be notified.
                    this.m_headerFooterPageNoDetailDialog.DeviceSettingChange();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理進捗状況（メソッド検知）ログ
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterDetailDialog.DeviceSettingChange");
            }
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// プリント属性のヘッダーフッター情報の取得
        /// </summary>
        private void getPrintSettingsHeaderFooter()
        {
            // An exception from the lookup or the facade call is logged here and rethrown, so it
            // reaches the constructor's catch as well.
            try
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.getPrintSettingsHeaderFooter");
                // 印刷属性情報よりヘッダフッター情報を取得設定
                if (this.initializeHeaderFooterAttribute())
                {
                    m_documentHeaderAttribute = m_headerFooterAttribute.EntireDocumentHeader;
                    m_chapterHeaderAttribute = m_headerFooterAttribute.EveryChapterHeaders;
                    m_documentFooterAttribute = m_headerFooterAttribute.EntireDocumentFooter;
                    // The chapter dictionaries are keyed by page range and sorted, so any list
                    // built from their keys follows the comparer order of CDtHeaderFooterRange.
                    m_chapterFooterAttribute = m_headerFooterAttribute.EveryChapterFooters;
                    // Copies the header or footer half into the m_documentHeaderFooterAttribute
                    // and m_chapterHeaderFooterAttribute fields, which the rest of the dialog
                    // uses.
                    this.getHeaderFooterAttribute();
                }
                else
                {
                    // Reached when initializeHeaderFooterAttribute returns false, meaning the
                    // facade returned null or a value that is not a CDtHeaderFooter.
                    throw new InvalidOperationException("印刷設定に「ヘッダーフッター」属性が存在しない");
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.getPrintSettingsHeaderFooter");
            }
        }

        /// <summary>
        /// ヘッダーフッターダイアログ属性情報生成
        /// </summary>
        /// <returns>ダイアログ用ヘッダーフッターの属性情報リストを生成できた場合に真</returns>
        private bool initializeHeaderFooterAttribute()
        {
            // Starts as true and becomes false only when the cast yields null. There is no catch
            // block, so lookup and facade exceptions go straight to the caller.
            bool result = true; //処理結果

            // Each header and footer pair shares one attribute. For example, LayoutedPageFooter
            // and LayoutedPageHeader both map to HeaderFooterLayoutedPageSettings, and the
            // header/footer split happens later in getHeaderFooterAttribute.
            try
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.initializeHeaderFooterAttribute");

                // ヘッダフッター属性からヘッダフッターダイアログ用属性情報リストを抽出
                DtAttribute settingsAttribute = new Dictionary<DtHeaderFooterSettingPosition, DtAttribute>
                {
                    {DtHeaderFooterSettingPosition.DocumentPageHeader, DtAttribute.HeaderFooterDocumentPageSettings},
                    {DtHeaderFooterSettingPosition.DocumentPageFooter, DtAttribute.HeaderFooterDocumentPageSettings},
                    {DtHeaderFooterSettingPosition.LayoutedPageHeader, DtAttribute.HeaderFooterLayoutedPageSettings},
                    {DtHeaderFooterSettingPosition.LayoutedPageFooter, DtAttribute.HeaderFooterLayoutedPageSettings}
                }[m_commandParameter];
                // The as cast covers two cases the same way: an absent value and a value of the
                // wrong type both become null.
                this.m_headerFooterAttribute = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(settingsAttribute) as CDtHeaderFooter;
                if (m_headerFooterAttribute == null)
                {
                    result = false;
                }
            }
            finally
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.initializeHeaderFooterAttribute",
                    "Return = {0}", result);
            }
            // Returning after the finally lets the end log record the final result value.
            return result;
        }

        /// <summary>
        /// ヘッダーフッター情報取得
        /// </summary>
        private void getHeaderFooterAttribute()
        {
            // The branch depends only on m_commandParameter, which the constructor sets before
            // this method runs.
            try
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.getHeaderFooterAttribute");

                // When the position counts as a header, the header settings type and header areas
                // are chosen; otherwise the footer settings type and footer areas are used.
                if (this.isSettingPositionHeader(m_commandParameter))
                {
                    // ヘッダフッター設定単位
                    this.m_headerFooterSettingType = this.m_headerFooterAttribute.HeaderSettingType;
                    //文書ヘッダエリア属性
                    this.m_documentHeaderFooterAttribute = this.m_documentHeaderAttribute;
                    //チャプタヘッダエリア属性
                    this.m_chapterHeaderFooterAttribute = this.m_chapterHeaderAttribute;
                }
                else
                {
                    // ヘッダフッター設定単位
                    this.m_headerFooterSettingType = this.m_headerFooterAttribute.FooterSettingType;
                    //文書フッタエリア属性
                    this.m_documentHeaderFooterAttribute = this.m_documentFooterAttribute;
                    //チャプタフッタエリア属性
                    this.m_chapterHeaderFooterAttribute = this.m_chapterFooterAttribute;
                }
            }
            catch (Exception e)
            {
                // An unexpected error while choosing the header or footer half is logged and
                // rethrown to getPrintSettingsHeaderFooter.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.getHeaderFooterAttribute");
            }
        }

        /// <summary>
        /// 詳細情報生成
        /// </summary>
        private void initializeHeaderFooterDetailSettings()
        {
            // The list is cleared and rebuilt from the current chapter dictionary keys, so calling
            // this again after the dictionary changes gives a fresh list with no duplicates.
            try
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterDetailDialog.initializeHeaderFooterDetailSettings");
                // 設定単位は常に
                SettingsData.HeaderFooterSettingMethod.IsEnabled = true;
                // 章一覧は常に有効
                this.SettingsData.HeaderFooterChapterList.IsEnabled = true;

                // 章一覧を初期化
                this.SettingsData.HeaderFooterChapterList.Items.Clear();

                //対象範囲数分リストを作り直す。
                foreach (CDtHeaderFooterRange item in this.m_chapterHeaderFooterAttribute.Keys)
                {
                    // ダイアログボックス範囲設定項目にデータを入れる
                    CDtHeaderFooterListItem newItem = new CDtHeaderFooterListItem();

                    //開始ページと終了ページて文字列作成
                    string itemname = string.Format(CultureInfo.CurrentCulture,
                        this.m_dialogUtility.ResourceManager.FindResource(
                            this.getHeaderFooterResourceKey(
                                    DtHeaderFooterResourceKind.ChapterFromTo, null, default(DtImagePosition?))).ToString(),
                              (item.Start + 1), (item.End + 1));
                    // 表示文字列はStartEnd数値で計算してリソースから取得
                    newItem.Name = itemname;

                    //StartEndは数値管理
                    newItem.ItemRange.Start = item.Start;
                    // ItemRange keeps the zero-based Start and End, while Name shows them plus
                    // one. For example, a range 0..4 is named with 1 and 5 through the
                    // ChapterFromTo resource format.
                    newItem.ItemRange.End = item.End;

                    // 章の全一覧
                    this.SettingsData.HeaderFooterChapterList.Items.Add(newItem);
                }
                
                // ヘッダフッター設定のページ範囲のリスト初期選択
                // コードショートカットでハンドラ登録・削除がしにくかったのでこっちの方式に変更
                ChapterList.SelectionChanged -= chapterlListBoxSelectionChangedEventHandler;
                // With no chapter ranges, no item is selected, SelectedItem keeps its earlier
                // value, and setHeaderFooterSettingControl still runs.
                if (this.m_chapterHeaderFooterAttribute.Count >= 1)
                {
                    CDtHeaderFooterListItem selectionItem = new CDtHeaderFooterListItem();
                    selectionItem = SettingsData.HeaderFooterChapterList.Items[0];
                    // Selects the first list entry, which is the lowest range under the
                    // dictionary's sort order. The selection handler is detached at this point, so
                    // this change does not fire it.
                    SettingsData.HeaderFooterChapterList.SelectedItem = selectionItem;
                }
                // Removing the handler before adding it means repeated calls leave exactly the
                // same number of subscriptions as before. If it was not subscribed yet, the -=
                // does nothing and this adds it once.
                ChapterList.SelectionChanged += chapterlListBoxSelectionChangedEventHandler;

                // 設定状態を反映
                this.setHeaderFooterSettingControl();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理進捗状況（内部メソッド検知）ログ
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterDetailDialog.initializeHeaderFooterDetailSettings");
            }
        }

        #endregion
    }
}
