using System.Collections.Generic;
using System.Threading;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// 印刷、保存機能を提供ためのインターフェース
    /// </summary>
    public interface IDtDocumentOutput
    {
        /// <summary>
        /// 印刷を実行
        /// </summary>
        /// <param name="i_printProcessInfo">印刷情報</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        /// <returns>印刷結果</returns>
        CDtOutputResult Print(CDtPrintProcessInfo i_printProcessInfo, CancellationToken i_cancellationToken);

        /// <summary>
        /// Pdf保存の結果を返します。
        /// </summary>
        /// <param name="i_exportSettings"></param>
        /// <returns>保存結果</returns>
        CDtExportPdfResult ExportPdf(CDtExportPdfSettings i_exportSettings);

        /// <summary>
        /// Word保存の結果を返します。
        /// </summary>
        /// <param name="i_exportSettings"></param>
        /// <returns>保存結果</returns>
        CDtExportWordResult ExportWord(CDtExportWordSettings i_exportSettings);

        /// <summary>
        /// Excel保存の結果を返します。
        /// </summary>
        /// <param name="i_exportSettings"></param>
        /// <returns>保存結果</returns>
        CDtExportExcelResult ExportExcel(CDtExportExcelSettings i_exportSettings);

        /// <summary>
        /// Tiff保存の結果を返します。
        /// </summary>
        /// <param name="i_exportSettings"></param>
        /// <returns>保存結果</returns>
        CDtExportTiffResult ExportTiff(CDtExportTiffSettings i_exportSettings);

        /// <summary>
        /// Jpeg保存の結果を返します。
        /// </summary>
        /// <param name="i_exportSettings"></param>
        /// <returns>保存結果</returns>
        CDtExportJpegResult ExportJpeg(CDtExportJpegSettings i_exportSettings);

        /// <summary>
        /// DevModeの違いを返します。
        /// </summary>
        /// <returns></returns>
        DtChangeDevModeStatus IsChangeDevmodeNecessary();

        /// <summary>
        /// プリンタプロパティの設定とDevModeを同期する設定を行う
        /// </summary>
        /// <returns></returns>
        void ChangeDevModeFromPrinterProperty();

        /// <summary>
        ///  オペレーションパネルから取得した部門IDとパスワードの確認 
        /// </summary>
        bool VerifyDepartmentAccount(string i_accountID, string i_passWord);

        /// <summary>
        ///  オペレーションパネルから取得した部門IDとPINの設定
        /// </summary>
        void SetDepartmentAccount(string i_accountID, string i_passWord);

        /// <summary>
        /// tplファイルで取得した出力設定を適用できるか確認する。
        /// </summary>
        bool ApplyOutputPrintConflict(string i_printTemplateName);

        /// <summary>
        /// 印刷用の初期化処理(DevModeの取得、ドキュメント印刷範囲の設定、ドキュメント内のオリジナル文書情報の設定の初期化)
        /// </summary>
        /// <param name="i_resetLayout">レイアウト情報をリセットするか否か</param>
        /// <param name="i_isCheckVariablePrint">バリアブル可変印刷か否か</param>
        /// <param name="i_isCommandLinePrint">コマンドライン印刷か否か</param>
        /// <returns>初期化結果</returns>
        CDtOutputInitializeResult InitializePrint(bool i_resetLayout, bool i_isCheckVariablePrint, bool i_isCommandLinePrint);

        /// <summary>
        /// 印刷終了時の処理
        /// </summary>
        void FinalizePrint();

        /// <summary>
        /// export時の変換等の初期化
        /// </summary>
        /// <param name="i_outputRange">範囲</param>
        void InitializeExport(CDtOutputRange i_outputRange);

        /// <summary>
        /// ドキュメントByoutputRange export時の変換等の初期化.
        /// </summary>
        /// <param name="i_outputRange">範囲</param>
        void InitializeExportManuscript(CDtOutputRange i_outputRange);
        /// <summary>
        /// fax用のデバイスか否か
        /// </summary>
        /// <returns></returns>
        bool IsFax();

        /// <summary>
        /// 指定の出力方法に範囲設定できるか否か
        /// </summary>
        /// <param name="i_outputMode">出力方法</param>
        /// <returns></returns>
        bool CanSetOutputRange(DtOutputMode i_outputMode);

        /// <summary>
        /// プリンタの印刷品質を取得する
        /// </summary>
        /// <returns>印刷品質</returns>
        int GetPrintQuality();

        /// <summary>
        /// 文書アレイIndexから印刷アレイIndexを取得する。
        /// 先頭ページがPage0のときは文書アレイIndexと印刷アレイIndexは一致する。
        /// （先頭ページがPage0でないとき、印刷指示出力のため印刷範囲はPage0を含める。
        /// 文書アレイIndex0は印刷アレイIndex1となる。
        /// ページを移動すると文書アレイIndex1は印刷アレイIndex2・・・となるため、
        /// 印刷アレイIndexと文書アレイIndexが異なる。
        /// ）
        /// </summary>
        /// <param name="i_documentPageIndexList">文書アレイIndex</param>
        /// <returns>印刷アレイIndex</returns>
        IList<int> ConvertDocumentPageToPrintPage(IList<int> i_documentPageIndexList);

        /// <summary>
        /// 現在のプリンタステータスを所得する。
        /// </summary>
        /// <returns>現在のプリンタステータス情報を格納する構造体</returns>
        CDtCurrentPrinterStatus GetCurrentPrinterStatus();

        /// <summary>
        /// 部数情報を取得
        /// </summary>
        /// <returns>部数情報</returns>
        /// <remarks>ドライバから取得する</remarks>
        short GetCopies();

        /// <summary>
        /// 印刷範囲内の印刷で印刷可能範囲外のページがあるか
        /// </summary>
        /// <returns></returns>
        bool IsFitPrintableArea();

        /// <summary>
        /// DCの除外方式で印刷する場合に、印刷ページ範囲内に
        /// バリアブル文書の可変DBフィールドが含まれた帳票を指定しているかをチェックする。
        /// </summary>
        /// <returns>印刷範囲内に可変フィールドがある</returns>
        bool IsExistVariableDBFieldInPrintRange();

        /// <summary>
        /// 課金印刷なのでＩＤ確認する
        /// </summary>
        /// <returns></returns>
        CDtConfirmDepartmentIDInfo IsConfirmDepartmentIDandPIN();

        /// <summary>
        /// プリンタから取得した方式でExport時の手書き文書の出力可能チェック
        /// </summary>
        /// <returns></returns>
        bool IsManuscriptOutOfAreaForExport();

        /// <summary>
        /// プリンタアダプターから取得する。
        /// </summary>
        /// <returns></returns>
        IDtPrinterPropertyAdaptor GetPrinterPropertyAdaptor(CDtModelTaskScheduler i_taskScheduler);

        ///<summary>
        /// 印刷対象範囲を適用順変更の印刷範囲分設定する
        /// </summary>
        void SetPrintRange(CDtOutputRange i_printRange);

        /// <summary>
        /// 印刷可能領域に合わせて印刷する場合、
        /// 印刷範囲内の印刷で印刷可能範囲外のページがないかを判断し、
        /// ない場合に、部数１に設定する
        /// </summary>
        /// <param name="i_isFitPrintableArea"></param>
        /// <param name="i_printRange"></param>
        void SetFitPrintableArea(bool i_isFitPrintableArea, CDtOutputRange i_printRange);
        /// <summary>
        /// Concerns the device copy count that GetCopies reads from the driver and that
        /// SetFitPrintableArea can set to one.
        /// </summary>
        void InitializeDeviceCopies();
        /// <summary>
        /// 印刷先プリンタ名を決める
        /// </summary>
        /// <param name="i_printerName">コマンドラインで指定したプリンタ</param>
        /// <param name="i_isApplyTemplate">印刷プロファイルを適用するか</param>
        /// <returns></returns>
        string DecideOutputPrinter(string i_printerName, bool i_isApplyTemplate);
    }
}
