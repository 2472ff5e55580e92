using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// <para>elroVo Binder Library で管理しているドキュメントにアクセスするためのインターフェースを定義します。</para>
    /// </summary>
    /// <remarks>
    /// <para>閉じる、ページ追加、はじめに戻す 等、
    /// ドキュメントモデルを生成/破棄するライフサイクルに関する処理は本インターフェースを介して行います。</para>
    /// <para>取得する一覧情報は、ソート、マーキング時の処理で使用する IDtPageInformationManager を対象とします。
    /// プレビューやプリント、アウトプットなどで使用する IDtPageManagerの情報は対象としません。</para>
    /// </remarks>
    [CLSCompliant(false)]
    public interface IDtBinderDocumentCore
    {
        /// <summary>
        /// プレビュー描画時のイメージの補間モードを設定します。
        /// </summary>
        /// <param name="i_imageSmoothing">イメージの補間モード</param>
        /// <returns>設定を反映したかどうか</returns>
        /// <remarks>
        /// 高速描画を行うページビュー、ポ、ズームなどではこの指定を無視します。
        /// </remarks>
        bool SetPreviewSmoothing(DtImageSmoothing i_imageSmoothing);

        /// <summary>
        /// 印刷ページのプレビュー画像を取得します
        /// </summary>
        /// <param name="i_imageInformation">プレビュー画像の拡縮率, プレ補有効状態</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        /// <param name="o_imageWarning">画像の警告備考</param>
        /// <returns>プレビュー画像</returns>
        ImageSource GetPrintPagePreview(
            CDtImageInformation i_imageInformation,
            CancellationToken i_cancellationToken,
            ref DtPageImageWarning o_imageWarning);

        /// <summary>
        /// 指定した拡大率の画像情報を取得する
        /// </summary>
        /// <param name="i_zoom">拡大率(0 より大きい値)</param>
        /// <param name="i_prepressForcedRemake">プレ補負荷集中対応の有無</param>
        /// <param name="i_isOutputAnnotation">アノテーション出力の有無</param>
        /// <returns>画像情報</returns>
        CDtImageInformationData GetImageInformation(double i_zoom, bool i_prepressForcedRemake, bool i_isOutputAnnotation);

        /// <summary>
        /// 指定した部の初期ページサイズを取得します。
        /// </summary>
        /// <param name="i_chapterIndex">部のインデックス</param>
        /// <returns>指定した部の初期ページサイズ</returns>
        Size GetDefaultPageSizeOfChapter(int i_chapterIndex);

        /// <summary>
        /// 印刷ページのドライバタイプを取得します
        /// </summary>
        /// <returns>指定したページのドライバタイプ</returns>
        DtDeviceDriverType GetDriverType();

        /// <summary>
        /// 印刷ページ印刷モードを取得します
        /// </summary>
        /// <returns>指定したページの印刷モード</returns>
        DtPrintMode GetPrintMode();

        /// <summary>
        /// 印刷ページ印刷モードをリセットします
        /// </summary>
        /// <returns>リセット処理完了</returns>
        bool ResetPrintMode();

        /// <summary>
        /// 印刷ページ印刷モードを設定します
        /// </summary>
        /// <param name="i_printMode">印刷モード</param>
        void SetPrintMode(DtPrintMode i_printMode);

        /// <summary>
        /// ページのプリント設定が存在するか確認
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>存在するかどうか</returns>
        bool IsExistPageSettings(int i_pageIndex);

        /// <summary>
        /// 部のプリント設定が存在するか確認
        /// </summary>
        /// <param name="i_chapterIndex">部のインデックス</param>
        /// <returns>存在するかどうか</returns>
        bool IsExistChapterSettings(int i_chapterIndex);

        /// <summary>
        /// 部かページで色数が異なるかどうか
        /// </summary>
        bool IsExistChapterPageColorMode();

        /// <summary>
        /// 部の印刷設定をすべて削除
        /// </summary>
        void ClearAllChapterPrintSettings();

        /// <summary>
        /// ページのプリント設定をすべて削除
        /// </summary>
        void ClearAllPagePrintSettings();

        /// <summary>
        /// ドキュメント設定値を更新します
        /// </summary>
        /// <param name="i_attributeKey">設定項目キー</param>
        /// <param name="i_value">設定値</param>
        void SetDocumentValue(DtAttribute i_attributeKey, object i_value);

        /// <summary>
        /// 部設定値を更新します
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <param name="i_attributeKey">設定項目キー</param>
        /// <param name="i_value">設定値</param>
        void SetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey, object i_value);

        /// <summary>
        /// ページ設定値を更新します
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <param name="i_attributeKey">設定項目キー</param>
        /// <param name="i_value">設定値</param>
        void SetPageValue(int i_pageIndex, DtAttribute i_attributeKey, object i_value);

        /// <summary>
        /// 部設定値を削除します
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <param name="i_attributeKey">設定項目キー</param>
        void RemoveChapterValue(int i_chapterIndex, DtAttribute i_attributeKey);

        /// <summary>
        /// ページ設定値を削除します
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <param name="i_attributeKey">設定項目キー</param>
        void RemovePageValue(int i_pageIndex, DtAttribute i_attributeKey);

        /// <summary>
        /// 指定したプリントテンプレートをドキュメントへ適用
        /// </summary>
        /// <param name="i_printSettings">設定</param>
        /// <param name="i_isPreset">呼び出し経由</param>
        /// <param name="i_isAutoPaperOrient">プリントテンプレートに定義されている用紙の向きを適用するかどうか</param>
        void SetPrintTemplate(
            IDtPrintSettings i_printSettings,
            bool i_isPreset,
            bool i_isAutoPaperOrient);

        /// <summary>
        /// 選択した部の印刷設定を指定した部に適用
        /// </summary>
        /// <param name="i_sourceChapterIndex">選択した部の部No</param>
        /// <param name="i_toChapterIndex">指定した部の部No</param>
        void CopyChapterPrintSetting(int i_sourceChapterIndex, int i_toChapterIndex);

        /// <summary>
        /// 選択したページ印刷設定を指定したページに適用
        /// </summary>
        /// <param name="i_sourcePageIndex">選択したページの位置（0始まりのインデックス）</param>
        /// <param name="i_toPageIndex">指定したページの位置（0始まりのインデックス）</param>
        void CopyPagePrintSetting(int i_sourcePageIndex, int i_toPageIndex);

        /// <summary>
        /// ドキュメント印刷設定情報を取得
        /// </summary>
        /// <returns>印刷設定情報</returns>
        IDtPrintSettings GetDocumentPrintSettings();

        /// <summary>
        /// 部印刷設定情報を取得
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <returns>印刷設定情報</returns>
        IDtPrintSettings GetChapterPrintSettings(int i_chapterIndex);

        /// <summary>
        /// ページ印刷設定情報を取得
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <returns>印刷設定情報</returns>
        IDtPrintSettings GetPagePrintSettings(int i_pageIndex);

        /// <summary>
        /// ドキュメント設定値を取得します
        /// </summary>
        /// <param name="i_attributeKey">設定項目キー</param>
        /// <returns>設定値</returns>
        object GetDocumentValue(DtAttribute i_attributeKey);

        /// <summary>
        /// 部設定値を取得します
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <param name="i_attributeKey">設定項目キー</param>
        /// <returns>設定値</returns>
        object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey);

        /// <summary>
        /// ページ設定値を取得します
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <param name="i_attributeKey">設定項目キー</param>
        /// <returns>設定値</returns>
        object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey);

        /// <summary>
        /// ドキュメントの現在の設定値の属性一覧を取得します
        /// </summary>
        /// <returns>ドキュメント設定値の属性一覧</returns>
        IList<DtAttribute> GetDocumentAttributeList();

        /// <summary>
        /// 部の現在の設定値の属性一覧を取得します
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <returns>部設定値の属性一覧</returns>
        IList<DtAttribute> GetChapterAttributeList(int i_chapterIndex);

        /// <summary>
        /// ページの現在の設定値の属性一覧を取得します
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <returns>ページ設定値の属性一覧</returns>
        IList<DtAttribute> GetPageAttributeList(int i_pageIndex);

        /// <summary>
        /// ドキュメントの候補リストを取得します。
        /// </summary>
        /// <param name="i_key">種類</param>
        /// <returns>リストアイテムのリスト</returns>
        IList<CDtAlternativeItem> GetDocumentAlternative(DtAlternativeKind i_key);

        /// <summary>
        /// 部の候補リストを取得します。
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <param name="i_key">種類</param>
        /// <returns>リストアイテムのリスト</returns>
        IList<CDtAlternativeItem> GetChapterAlternative(int i_chapterIndex, DtAlternativeKind i_key);

        /// <summary>
        /// ページの候補リストを取得します。
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <param name="i_key">種類</param>
        /// <returns>リストアイテムのリスト</returns>
        IList<CDtAlternativeItem> GetPageAlternative(int i_pageIndex, DtAlternativeKind i_key);

        /// <summary>
        /// 競合解決が実行されているかを確認
        /// </summary>
        /// <returns>結果</returns>
        bool IsExecutedResolveConflict();

        /// <summary>
        /// ドキュメント印刷設定競合解決の実行（すべての設定が対象）
        /// </summary>
        /// <returns>実行結果</returns>
        bool ResolveConflictAllSettings();

        /// <summary>
        /// ドキュメント印刷設定競合解決の実行（変更のあった設定のみ対象）
        /// </summary>
        /// <returns>実行結果</returns>
        bool ResolveConflictOnlyChangedSettings();

        /// <summary>
        /// 部印刷設定競合解決の実行（変更のあった設定のみ対象）
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <returns>実行結果</returns>
        CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInChapterOnlyChangedSettings(int i_chapterIndex);

        /// <summary>
        /// ページ印刷設定競合解決の実行（変更のあった設定のみ対象）
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <returns>実行結果</returns>
        CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInPageOnlyChangedSettings(int i_pageIndex);

        /// <summary>
        /// 競合解決の実行
        /// </summary>
        void ApplyConflictResolutionResult();

        /// <summary>
        /// 印刷設定競合解決の実行（printTemplateに指定されている設定のみ対象）
        /// </summary>
        /// <param name="i_conflictAsyncArgs">競合解決非同期実行用引数</param>
        void ResolveConflictPrintTemplateAsync(CDtConflictAsyncPrintTemplateArgs i_conflictAsyncArgs);

        /// <summary>
        /// 印刷設定のキャンセル(変更されたすべて印刷設定を初期状態に戻す)
        /// </summary>
        void CancelAllPrintSettings();

        /// <summary>
        /// 印刷設定のリセット
        /// </summary>
        void ResetPrintSetting();

        /// <summary>
        /// 競合解決情報の非同期初期化
        /// </summary>
        /// <param name="i_conflictAsyncArgs">競合解決非同期実行用引数</param>
        void InitializeResolveConflictAsync(CDtConflictAsyncArgs i_conflictAsyncArgs);

        /// <summary>
        /// ドキュメントで使用可能な属性の辞書を返す。(部印刷設定有/ページ印刷設定有、を含む)
        /// </summary>
        /// <returns>キー：属性、値：表示するか（TRUE:表示 / FALSE:非表示）</returns>
        IDictionary<DtAttribute, bool> GetUsableDocumentAttributes();

        /// <summary>
        /// 部で使用可能な属性の辞書を返す。(部印刷設定有を含む)
        /// </summary>
        /// <param name="i_chapterIndex">部No</param>
        /// <returns>キー：属性、値：表示するか（TRUE:表示 / FALSE:非表示）</returns>
        IDictionary<DtAttribute, bool> GetUsableChapterAttributes(int i_chapterIndex);

        /// <summary>
        /// ページで使用可能な属性の辞書を返す。
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        /// <returns>キー：属性、値：表示するか（TRUE:表示 / FALSE:非表示）</returns>
        IDictionary<DtAttribute, bool> GetUsablePageAttributes(int i_pageIndex);

        /// <summary>
        /// 指定された用紙サイズが長尺印刷を示すか取得
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns>結果</returns>
        bool IsLongPaperSize(int i_paperSize);

        /// <summary>
        /// DocumentPrintSettings変更カウントを取得する
        /// </summary>
        /// <returns>DocumentPrintSettings変更カウント</returns>
        ulong GetDocumentPrintSettingsChangedCount();

        /// <summary>
        /// 選択プリンター変更カウントを取得する
        /// </summary>
        /// <returns>プリンター変更カウント</returns>
        ulong GetPrinterChangedCount();

        /// <summary>
        /// 機器設定変更カウントを取得する
        /// </summary>
        /// <returns>機器設定変更カウント</returns>
        ulong GetDeviceSettingChangedCount();

        /// <summary>
        /// ヘッダー/フッター画像ファイル削除処理
        /// </summary>
        /// <param name="i_useHeaderFooterImageFilePathList">使用中ヘッダー/フッター画像ファイルリスト</param>
        void DeleteHeaderFooterImageFile(IList<string> i_useHeaderFooterImageFilePathList);

        /// <summary>
        /// 表示用の部インデックスから部IDを取得します
        /// </summary>
        /// <param name="i_chapterIndex">表示用の部インデックス</param>
        /// <returns>部ID</returns>
        /// <remarks>引数で部IDが渡された場合はそのままの値が返されます</remarks>
        uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex);

        /// <summary>
        /// 目次作成情報を取得する
        /// </summary>
        /// <returns>目次作成情報</returns>
        CDtContentsInformation GetContensInformation();

        /// <summary>
        /// 指定したページインデックスの汎用フィールドチェック情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページ位置（0始まりのインデックス）</param>
        bool HasVariableDBFeild(int i_pageIndex);

        /// <summary>
        /// カラーを使用可能か
        /// </summary>
        /// <returns>true : 使用可能、false : 不可</returns>
        bool IsAvailableColorMode();

        /// <summary>
        /// 選択プリンターの色モード変更によってDCをリセットするか。
        /// </summary>
        /// <returns>true : リセットする、false : リセットしない</returns>
        bool IsAvailableColorModeChangeResetDC();

        /// <summary>
        /// 製本印刷の中綴じ指定が可能かどうか
        /// </summary>
        /// <returns>可能かどうか</returns>
        /// <remarks>
        /// IsAvailable側の条件としては「プリント品位設定」にも依存しているが、
        /// DM側ではnew対応しているのが「RAWドライバ/3層ドライバ」のみとなるため、
        /// 本条件のみの確認で可能かどうかとしている。
        /// </remarks>
        bool IsAvailableApproachBookletCenter();

        /// <summary>
        /// 製本印刷が可能かどうか
        /// </summary>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <returns>製本印刷が可能かどうか</returns>
        bool IsAvailableBookletPrint(int i_paperSize);

        /// <summary>
        /// 取り数最大値取得
        /// </summary>
        /// <returns>取り数最大値</returns>
        /// <remarks>オフセット出力時の取り数最大値を使用してください</remarks>
        int GetMaxNumberOfCopiesForOffset();

        /// <summary>
        /// インサーター接続判定
        /// </summary>
        /// <param name="i_feedID">フィードID(A5フィードID)</param>
        /// <returns>true:インサーター接続、false：インサーター未接続 </returns>
        bool IsInserter(int i_feedID);

        /// <summary>
        /// 折り、丁合い数の情報を取得
        /// </summary>
        /// <returns>折り、丁合い数の情報</returns>
        /// <remarks>
        /// 「ドライバから取得しているか／共有ファイルから取得しているか」を
        /// フラグで判定しています
        /// </remarks>
        int GetMaxFoldingNumber();

        /// <summary>
        /// サムネイル画像のプレビュー色を設定する
        /// </summary>
        /// <param name="i_previewWithColorMode">プレビューをモノクロで行うか</param>
        void SetPreviewWithColorMode(bool i_previewWithColorMode);

        /// <summary>
        /// iWOTA(mDNSドライバ)で使用するディレクトリパスを取得する。
        /// </summary>
        /// <param name="i_printerName">ユーザーから選択されたプリント名</param>
        /// <returns>ディレクトリパス</returns>
        string GetPrinterDirectoryPath(string i_printerName);

        /// <summary>
        /// 機能キャッシュがロードされているか判定する。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>キャッシュをロードしたか判定結果(ロードしているならtrue、ロードしていないならfalse)</returns>
        bool IsLoadedDeviceCache(string i_printerName);

        /// <summary>
        /// 印刷設定の競合情報をキャッシュから読み込む。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>キャッシュからの読み込み結果(true:読み込み成功、false:読み込み失敗、つまり生成する必要あり)</returns>
        bool LoadPrintSettingsConflictCache(string i_printerName);

        /// <summary>
        /// ドキュメントのキャッシュに記載されている印刷設定の競合情報の生成結果を取得する。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>ドキュメントのキャッシュに記載されている印刷設定の競合情報の生成結果</returns>
        string GetPrintSettingsControlDataCreationResult(string i_printerName);
        
        /// <summary>
        /// ドキュメントのキャッシュに記載する印刷設定の競合情報の生成結果を設定する。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printSettingsControlDataCreationResult">ドキュメントのキャッシュに記載する印刷設定の競合情報の生成結果</param>
        void SetPrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult);

        /// <summary>
        ///  印刷設定の競合情報をキャッシュに書き込む。
        /// </summary>
        void SetPrintSettingsConflictResult();

        /// <summary>
        /// スレッドの起動を停止させる
        /// </summary>
        /// <param name="i_id">スレッド起動停止用ＩＤ（連携用デリゲートで判定する。大体、i_notifyCompletionDelegateの関数のポインタで渡せば問題ない）</param>
        void SuspendCapabilityCacheCheck(uint i_id);

        /// <summary>
        /// スレッドを起動させる。
        /// </summary>
        /// <param name="i_id">スレッド起動停止用ＩＤ（連携用デリゲートで判定する。大体、i_notifyCompletionDelegateの関数のポインタで渡せば問題ない）</param>
        void ResumeCapabilityCacheCheck(uint i_id);

        /// <summary>
        /// 起動時に機能チェックする際のデリゲートを登録する。 
        /// </summary>
        void AddFirstCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate);

        /// <summary>
        /// 機能チェックの途中から、機能チェックをする際のデリゲートを登録する。 
        /// </summary>
        void AddCapabilityCacheCheckJob(Action<bool> i_notifyCompletionDelegate);
    }
}
