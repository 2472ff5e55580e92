/*
 * Exports checked-out items into a destination folder. The checkout management list is read, and
 * each download target is matched to a list entry, either by its original location or, when no
 * location is recorded, by full path. The entry's file is then copied to DestPath plus the
 * target's leaf name. The copy runs on the background Worker while a modal progress dialog is
 * shown. When the destination already exists and overwrite is not forced, a confirmation dialog is
 * shown through the view model's Agent. Its answers are kept in the inherited flags
 * IsSelectedAllYesOverwriteFileConfirm and IsCheckedFileOverwriteDialog, which then govern later
 * files. Export stops on a Break result or on cancellation.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.Dialog;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// チェックアウトフォルダアイテムのエクスポートコマンド
    /// </summary>
    [System.CLSCompliant( false )]
    public class CDtCheckoutFolderItemExportCommand : CDtFileExportCommand
    {
        /// <summary>
        /// 上書き確認ダイアログ表示用デリゲート
        /// </summary>
        /// <param name="i_updateFileInfo">アップデート元のファイル情報</param>
        /// <param name="i_presentFileInfo">アップデート先のファイル情報</param>
        /// <param name="i_destPath">保存先パス</param>
        /// <param name="i_checkoutFolderItem">チェックアウトフォルダアイテム</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">上書きしない時のチェックボックスステータス</param>
        /// <returns>上書き確認の結果、及び、上書きしない時のチェックボックスステータス</returns>
        private delegate IList<object> CheckoutFolderOverwriteConfirmDialogDelegate( FileInfo i_updateFileInfo, FileInfo i_presentFileInfo, string i_destPath, CDtCheckoutFolderItem i_checkoutFolderItem, bool i_isCheckedNoOverwriteCheckBox );

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック共通ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">検索対象のキャビネットアイテム</param>
        /// <param name="i_list">作用対象（Cabinet等）のアイテムのリスト</param>
        /// <param name="i_destPath">ユーザ設定で指定された保存先パス</param>
        public CDtCheckoutFolderItemExportCommand( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, IList i_list, string i_destPath ) : base( i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_list, i_destPath )
        {
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                //ファイルのダウンロード処理イベントハンドラに追加
                this.Worker.ProgressChanged += this.ExportItemWorkerRunWorkerProgressChangedEventHandler;
                // The completion, work and progress handlers must all be attached before
                // RunWorkerAsync, because progress reports begin as soon as the first copy starts.
                this.Worker.RunWorkerCompleted += this.ExportItemWorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoExportItemWorkEventHandler;
                this.Worker.RunWorkerAsync();
                // ShowDialog blocks here while the worker runs, so the end entry in finally is
                // written only after the progress dialog closes.
                this.ProgressDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 選択されたアイテムをエクスポートする
        /// </summary>
        /// <returns>処理の結果</returns>
        protected override CDtResultData ExportItems()
        {
            // This replaces the inherited export step with the checkout-folder copy that follows.
            return this.checkoutFolderFileExport();
        }

        /// <summary>
        /// ファイルのエクスポート処理を行う。
        /// </summary>
        /// <returns>ファイルのエクスポート処理結果</returns>
        private CDtResultData checkoutFolderFileExport()
        {
            // One result object serves the whole batch and is passed into each copy.
            CDtResultData resultData = new CDtResultData();
            // 複数ダウンロードの場合ダイアログ表示時に上書きの有無を確認する
            if( this.DownLoadTargetList.Count > 1 )
            {
                // This flag tells the overwrite dialog that several targets are being exported.
                // When it stays false, dialog slots 1 and 3 are set to false.
                this.IsOverwriteFilePlural = true;
            }
            // アップデートファイルの詳細を取得
            Collection<DtFileItemBind> updateFileList = CDtAutoCheckInUtility.ReadCheckoutMgnFile();

            // コピー元<==>コピー先毎に処理
            DtResultLoopType resultLoopType = DtResultLoopType.Proceed;
            // Only Break stops the export. Skip (No) just skips that file, and resultLoopType
            // keeps its last value when a target has no match.
            for( int j = 0; j < this.DownLoadTargetList.Count; j++ )
            {
                // 上書き選択状態判定
                bool isSelectedAll = false;
                // 選択状態 ＝ すべて、はい
                if( this.IsSelectedAllYesOverwriteFileConfirm && !this.IsCheckedFileOverwriteDialog )
                {
                    // This is recomputed for each target because the previous file's dialog may
                    // have changed both flags. A forced copy skips the existence check and
                    // overwrites without asking. After "all yes" with the no-overwrite box
                    // unchecked, every later target is overwritten silently.
                    isSelectedAll = true;
                }

                // コピー対象とパス
                CDtCheckoutFolderItem file = this.DownLoadTargetList[j] as IDtViewItemInfo as CDtCheckoutFolderItem;
                // For example, DestPath D:\out and leaf name a.tif give D:\out\a.tif.
                string destFilePath = this.DestPath + Path.DirectorySeparatorChar + file.FileLeafName;

                // ファイルを1件ずつ処理する
                for( int i = 0; i < updateFileList.Count; i++ )
                {
                    // Entries that have a Location are matched only by location. The first match
                    // is copied and the inner loop ends, so this path copies at most one entry per
                    // target.
                    if( !string.IsNullOrEmpty( updateFileList[i].Location ) )
                    {
                        // チェックアウトリストから対象アイテムと同じLocationを探す
                        if( !updateFileList[i].EqualsLocation( file.OriginalLocation ) )
                        {
                            continue;
                        }
                        // 対象ファイル発見時の処理
                        resultLoopType = this.copy( updateFileList[i].Path, destFilePath, isSelectedAll, file, resultData );
                        break;
                    }

                    // チェックアウトリストにLocationが記載されていない場合
                    if( string.IsNullOrEmpty( file.OriginalLocation ) )
                    {
                        // PathからFullPathを取得
                        string fileFullPath = Path.GetFullPath( file.Address );
                        // This fallback is reached only for list entries with an empty Location,
                        // and only when the target has no OriginalLocation either. The entry path
                        // and the target's full address are compared ignoring case. The loop does
                        // not stop at a match, so every matching entry is copied, and the last
                        // copy's result is the one kept.
                        if( updateFileList[i].Path.Equals( fileFullPath, System.StringComparison.OrdinalIgnoreCase ) )
                        {
                            // 対象ファイル発見時の処理
                            resultLoopType = this.copy( updateFileList[i].Path, destFilePath, isSelectedAll, file, resultData );
                        }
                    }
                }

                // リターンタイプでループ終了
                if( DtResultLoopType.Break.Equals( resultLoopType ) )
                {
                    // Break comes from cancellation after a copy or from Cancel in the overwrite
                    // dialog.
                    return resultData;
                }

                // キャンセルがセットされている場合はループ終了
                if( this.Worker.CancellationPending )
                {
                    // Cancellation is checked after every target, including targets that had no
                    // match and so never reached a copy.
                    return resultData;
                }
            }
            // All targets were processed; any Skip results from earlier files do not change the
            // outcome.
            return resultData;
        }

        /// <summary>
        /// ファイルのコピー
        /// </summary>
        /// <param name="i_bindListPath">チェックアウトリストのパス</param>
        /// <param name="i_afterExportFilePath">コピー先のパス</param>
        /// <param name="i_isForce">上書きフラグ(true:上書き、false:上書きでない)</param>
        /// <param name="i_checkoutFolderItem">チェックアウトフォルダアイテム</param>
        /// <param name="io_resultData">処理結果(exceptionの情報を設定する場合、ResultType=ErrorにしてErrorExceptionにsetしてください)</param>
        /// <returns>ループフラグ</returns>
        private DtResultLoopType copy( string i_bindListPath, string i_afterExportFilePath, bool i_isForce, CDtCheckoutFolderItem i_checkoutFolderItem, CDtResultData io_resultData )
        {
            // The name of the source file in the list is what the progress dialog receives as its
            // user state.
            string fileName = Path.GetFileName( i_bindListPath );
            // The percentage is always 100; only the user state, the file name, carries
            // information. The same report is sent before and after the copy.
            this.Worker.ReportProgress( 100, fileName );

            // ファイル存在チェックなし（新規ファイル）の場合
            if( i_isForce || !File.Exists( i_afterExportFilePath ) )
            {
                // 上書き or 初ダウンロード
                CIwFile.Copy( i_bindListPath, i_afterExportFilePath, i_isForce );
                // The log records the item's local location, not the list path that was actually
                // copied.
                CDtDefines.Logger.LogComment( CIwLogLevel.LOG_LEVEL_15, "FileExport:{0} -> {1} at {2}", i_checkoutFolderItem.LocalLocation, i_afterExportFilePath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                this.Worker.ReportProgress( 100, fileName );
                // Cancellation is noticed only after a copy has finished; it becomes Break, which
                // the target loop returns on.
                if( this.Worker.CancellationPending )
                {
                    return DtResultLoopType.Break;
                }
                return DtResultLoopType.Proceed;
            }
            // The destination exists and overwrite was not forced, so the duplicate handling
            // decides whether to ask, rename, skip or stop.
            return this.copyCaseDuplicated( i_bindListPath, i_afterExportFilePath, i_checkoutFolderItem, io_resultData );
        }

        /// <summary>
        /// 重複の場合のコピー
        /// </summary>
        /// <param name="i_bindListPath">チェックアウトリストのパス</param>
        /// <param name="i_afterExportFilePath">コピー先のパス</param>
        /// <param name="i_checkoutFolderItem">チェックアウトフォルダアイテム</param>
        /// <param name="io_resultData">処理結果(exceptionの情報を設定する場合、ResultType=ErrorにしてErrorExceptionにsetしてください)</param>
        /// <returns>ループフラグ</returns>
        private DtResultLoopType copyCaseDuplicated( string i_bindListPath, string i_afterExportFilePath, CDtCheckoutFolderItem i_checkoutFolderItem, CDtResultData io_resultData )
        {
            // 設定で上書きしないモードの場合
            if( !CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode )
            {
                // ダイアログの応答結果「はい」なら「いいえ」を有効にして、ダイアログを省略するフラグを有効に
                this.IsSelectedAllYesOverwriteFileConfirm = true;
                // In non-overwrite mode both flags become true. The dialog is then skipped, and
                // the file is saved under a new name found by GetNoOverwriteDestFilePath. Because
                // isSelectedAll is then false for later targets, every later duplicate comes back
                // here and is renamed without asking.
                this.IsCheckedFileOverwriteDialog = true;
            }

            // ダウンロード対象のファイル情報
            FileInfo destFileInfo = new FileInfo( i_bindListPath );
            // destFileInfo wraps the source list file and srcFileInfo wraps the existing
            // destination. They are passed in that order as the update and present file infos, so
            // the dialog's size and date for the existing file come from the destination.
            FileInfo srcFileInfo = new FileInfo( i_afterExportFilePath );
            // The method is wrapped in the delegate type so it can be handed to Agent.Invoke
            // together with its five arguments.
            CheckoutFolderOverwriteConfirmDialogDelegate function = new CheckoutFolderOverwriteConfirmDialogDelegate( this.checkoutFolderOverwriteConfirmDialog );

            // フラグがオフの場合ダイアログを出して結果を取得/フラグがオンの場合は結果は「はい」
            if( !this.IsSelectedAllYesOverwriteFileConfirm )
            {
                // 上書き確認ダイアログを表示する
                List<object> showDialogResult = null;
                // Item 0 of the result is the dialog answer and item 1 is the checkbox state,
                // matching the List<object> built by checkoutFolderOverwriteConfirmDialog.
                showDialogResult = this.LogicViewModel.Agent.Invoke( function, destFileInfo, srcFileInfo, i_afterExportFilePath, i_checkoutFolderItem, this.IsCheckedFileOverwriteDialog ) as List<object>;

                // 結果の判定
                if( showDialogResult[0].Equals( DtBrowserDialogResult.Yes ) ||
                    showDialogResult[0].Equals( DtBrowserDialogResult.AllYes ) )
                {
                    // AllYes選択をYesと分岐して設定する。
                    if( showDialogResult[0].Equals( DtBrowserDialogResult.AllYes ) )
                    {
                        // After AllYes, later duplicates skip the dialog. If the checkbox is also
                        // unchecked, later targets are copied with force.
                        this.IsSelectedAllYesOverwriteFileConfirm = true;
                    }
                    // 重複ファイルを処理するチェックボックスの状態を設定する
                    bool? isNoOverwriteCheckBox = showDialogResult[1] as bool?;
                    if( isNoOverwriteCheckBox.HasValue )
                    {
                        // When the box is checked, this file and later ones are renamed rather
                        // than overwritten, and isSelectedAll stays false.
                        this.IsCheckedFileOverwriteDialog = (bool)isNoOverwriteCheckBox;
                    }
                }
                // いいえの場合
                else if( showDialogResult[0].Equals( DtBrowserDialogResult.No ) )
                {
                    // No leaves this file uncopied. The target loop carries on with the next
                    // target.
                    return DtResultLoopType.Skip;
                }
                // 結果がキャンセルの場合
                else
                {
                    // Any answer other than Yes, AllYes or No ends the whole export through Break.
                    return DtResultLoopType.Break;
                }
            }

            // エラーにならないように新しいファイル名にする処理
            if( this.IsCheckedFileOverwriteDialog )
            {
                // The renamed path is used only for this copy; the caller's destination path is
                // not changed.
                i_afterExportFilePath = CDtCopyMoveCommon.GetNoOverwriteDestFilePath( i_afterExportFilePath );
            }

            // 重複ファイルを処理
            DtResultLoopType resulLoopType = this.copy( i_bindListPath, i_afterExportFilePath, true, i_checkoutFolderItem, io_resultData );
            // Calling copy with force set means no second dialog. A Break caused by cancellation
            // is passed back to the target loop.
            if( !DtResultLoopType.Proceed.Equals( resulLoopType ) )
            {
                // Break passes cancellation on to the target loop.
                return resulLoopType;
            }
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// 上書き確認ダイアログの表示を行う
        /// </summary>
        /// <param name="i_updateFileInfo">アップデート元のファイル情報</param>
        /// <param name="i_presentFileInfo">アップデート先のファイル情報</param>
        /// <param name="i_destPath">保存先パス</param>
        /// <param name="i_checkoutFolderItem">チェックアウトフォルダアイテム</param>
        /// <param name="i_isCheckedNoOverwriteCheckBox">上書きしない時のチェックボックスステータス</param>
        /// <returns>上書き確認の結果、及び、上書きしない時のチェックボックスステータス</returns>
        private IList<object> checkoutFolderOverwriteConfirmDialog( FileInfo i_updateFileInfo, FileInfo i_presentFileInfo, string i_destPath, CDtCheckoutFolderItem i_checkoutFolderItem, bool i_isCheckedNoOverwriteCheckBox )
        {
            // The dialog reads this array by position. Slot 0 is the shown file name. Slots 5 to 7
            // describe the existing file and slots 8 to 10 the new one, both with the icon taken
            // from the destination path. Slot 11 holds the starting checkbox state.
            object[] individualData =
            {
                Path.GetFileName( i_destPath ),          //元ファイル、上書き先ファイルファイル名
                null,
                null,
                null,
                null,
                CDtIconManager.Instance.GetLargeIconFromFilePath( i_destPath ),  //同名ファイル情報 表示用アイコン
                i_presentFileInfo.Length,                   //同名ファイル情報 ファイルサイズ
                i_presentFileInfo.LastWriteTime,            //同名ファイル情報 更新日時
                CDtIconManager.Instance.GetLargeIconFromFilePath( i_destPath ),  //新規ファイル情報 表示用アイコン
                i_checkoutFolderItem.FSFileSize,            //新規ファイル情報 ファイルサイズ
                CDtBrowserConvertUtility.ParseToCurrentCultureDateTime( i_checkoutFolderItem.FSModified ),  //新規ファイル情報 更新日時
                i_isCheckedNoOverwriteCheckBox,          //「上書きしない」が選択された場合のチェックボックスステータス
                false,                                   //複数選択かどうか
            };
            // For a single-target export, slots 1 and 3 become false instead of staying null.
            if( !this.IsOverwriteFilePlural )
            {
                individualData[1] = false;
                individualData[3] = false;
            }

            // The dialog is owned by the window recorded in OwnerWindowInfo.
            CDtDialogData dialogData = new CDtDialogData( this.OwnerWindowInfo.OwnerWindow, null, null, individualData );
            CDtCabinetFileOverwriteConfirmDialog dialog = CDtDialogHelper.CreateDialogBaseInstance( typeof( CDtCabinetFileOverwriteConfirmDialog ), dialogData ) as CDtCabinetFileOverwriteConfirmDialog;
            // This blocks until the user closes the dialog.
            DtBrowserDialogResult showDialogResult = dialog.ShowDialog();

            // チェックボックスのステータスを返り値に設定
            if( dialog.NoOverwriteCheckBox.IsChecked.HasValue )
            {
                // IsChecked is nullable. When it is null, the state passed in is returned
                // unchanged.
                i_isCheckedNoOverwriteCheckBox = (bool)dialog.NoOverwriteCheckBox.IsChecked;
            }
            // A List<object> is returned because the caller casts the Invoke result to that type
            // and reads items 0 and 1.
            return new List<object>
            {
                showDialogResult,
                i_isCheckedNoOverwriteCheckBox
            };
        }
    }
}
