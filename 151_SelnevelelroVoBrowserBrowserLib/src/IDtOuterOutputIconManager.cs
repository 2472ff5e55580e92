using System;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// 外部出力アイコン管理のIFです。
    /// </summary>
    public interface IDtOuterOutputIconManager : IDisposable
    {
        /// <summary>外部出力アイコンの一覧を取得します。</summary>
        /// <returns>結果データ</returns>
        CDtResultData GetIconList();

        /// <summary>機能名で絞った外部出力アイコンの一覧を取得します。</summary>
        /// <param name="i_functionName">機能名</param>
        /// <returns>結果データ</returns>
        CDtResultData GetIconList(string i_functionName);

        /// <summary>外部出力アイコンを追加します。</summary>
        /// <param name="i_functionName">機能名</param>
        /// <returns>結果データ</returns>
        CDtResultData AddIcon(string i_functionName);

        /// <summary>外部出力アイコンを編集します。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <returns>結果データ</returns>
        CDtResultData EditIcon(CDtOuterOutputIconData i_outerIconData);

        /// <summary>外部出力アイコンの色を編集します。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <returns>結果データ</returns>
        CDtResultData EditIconColor(CDtOuterOutputIconData i_outerIconData);

        /// <summary>外部出力アイコンを削除します。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <returns>結果データ</returns>
        CDtResultData RemoveIcon(CDtOuterOutputIconData i_outerIconData);

        /// <summary>外部出力の実行前処理を行います。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <returns>結果データ</returns>
        CDtResultData PreExecute(CDtOuterOutputIconData i_outerIconData, CDtOuterFileData i_outerFileData);

        /// <summary>ライブラリのファイルを外部出力します。</summary>
        /// <param name="i_libraryFileData">ライブラリファイルデータ</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_actionType">アクション種別</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>結果データ</returns>
        CDtResultData Execute(CDtLibraryFileData i_libraryFileData, CDtOuterOutputIconData i_outerIconData, DtActionType i_actionType, ReleaseDocumentModelDelegate i_releaseDelegate);

        /// <summary>外部ファイルを外部出力します。</summary>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>結果データ</returns>
        CDtResultData Execute(CDtOuterFileData i_outerFileData, CDtOuterOutputIconData i_outerIconData, ReleaseDocumentModelDelegate i_releaseDelegate);

        /// <summary>外部ファイルを指定のアクションで外部出力します。</summary>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <param name="i_actionType">アクション種別</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>結果データ</returns>
        CDtResultData Execute(CDtOuterFileData i_outerFileData, DtActionType i_actionType, CDtOuterOutputIconData i_outerIconData, ReleaseDocumentModelDelegate i_releaseDelegate);

        /// <summary>ダイアログのオーナーウィンドウを差し替えます。</summary>
        /// <param name="i_ownerWindow">新しいオーナーウィンドウ</param>
        void ReplaceOwnerWindow(Window i_ownerWindow);
    }
}
