/*
 * Represents a navigation root whose item type is not yet confirmed, holding the item together
 * with its connection manager and protocol handler. Outside this class it is built only through
 * CreateInstance with library data, which skips the thumbnail refresh. ConnectWithOtherUser and
 * connectExecute bring the entry online. After a successful connect or property refresh,
 * updateUnconfirmedRootItemInfo sends SetRootItem through the view model's Agent so the navigation
 * pane's cabinet plug-in can set the root item. Failures are turned into CDtResultData with a
 * browser message and error code rather than thrown, and a failed update disconnects the
 * connection manager first.
 */
using System;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// UnconfirmedRootアイテム情報クラス。
	/// </summary>
	public class CDtUnconfirmedRootItemInfo : CDtAbstractRootItemInfo
	{
		#region 公開プロパティ

		/// <summary>
		/// 未確定ルートアイテム
		/// </summary>
        [CLSCompliant(false)]
        public CDtItem UnconfirmedRootItem
		{
			// Holds any item type; CDtSite reads it through this property and keeps it only if it
			// is a CDtSiteItem.
			get { return m_item; }
			set { m_item = value; }
		}

        /// <summary>
        /// 接続中かどうかを取得する。
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                // False when no connection manager exists, so callers need not check for null
                // first.
                return (null != this.ConnectionManager) &&
                       (this.ConnectionManager.Connected);
            }
        }

		#endregion

		#region 実行制御判定プロパティ

		/// <summary>
		/// 接続可能かどうかを取得する。
		/// </summary>
		public override bool CanConnect
		{
			get
			{
				// Needs both a connection manager and library data that allows connecting, while
				// the LogOn and LogOff checks below depend on the connection manager alone.
				return (null != this.ConnectionManager) &&
				       (this.LibraryData.CanConnect);
			}
		}

		/// <summary>
		/// LogOnが実行できるかどうかを取得する。
		/// </summary>
		public override bool CanExecuteConnect
		{
			get
			{
				return (null != this.ConnectionManager) &&
				       (this.ConnectionManager.CanConnect);
			}
		}

		/// <summary>
		/// LogOffが実行できるかどうかを取得する。
		/// </summary>
		public override bool CanExecuteDisconnect
		{
			get
			{
				return (null != this.ConnectionManager) &&
				       (this.ConnectionManager.CanDisconnect);
			}
		}

		/// <summary>
		/// リネームが実行できるかどうかを取得する。
		/// </summary>
		public override bool CanRename
		{
			get
            {
				// Renaming is allowed in every state, connected or not.
				return true;
			}
		}
		#endregion

        #region サムネイル画像プロパティ

		/// <summary>
		/// 自動実行監視フォルダ用の画像のImageSource
		/// </summary>
        public override ImageSource AutoExecutionMonitoringFolderIconImageSource
		{
			get
			{
				// UnconfirmedRootは対応しない
				// モニタリングアイコンと同じ処理
				return null;
			}
		}

		/// <summary>
		/// モニタリング・サムネイル用の画像のImageSource
		/// </summary>
		public override ImageSource MonitoringThumbnailIconImageSource
		{
			get
			{
				// UnconfirmedRootは対応しない
                // null を返すことで、Sleeve等の描画は実施しない
                return null;
			}
		}

		#endregion

		#region サムネイル版ダイアログ用プロパティ

		/// <summary>
		/// 検索結果かどうかを取得/設定する。
		/// </summary>
		public override bool IsSearchResult
		{
			get
			{
				return false;
			}
			// 検索結果ではないので、setは設定しない。
			set { }
		}

		#endregion

        #region 分岐ユーザ名取得プロパティ

        /// <summary>
        /// 分岐ユーザ名を取得する。
        /// </summary>
        public override string LogOnUserName
        {
            get
            {
                // Always empty for this root type, regardless of connection state.
                return string.Empty;
            }
        }
        #endregion

        #region ItemInfo タイプ

        /// <summary>
        /// ドキュメントリストのITEMINFOタイプ
        /// </summary>
        public override DtViewItemInfoType ViewItemInfoType
        {
            get
			{
				return DtViewItemInfoType.UnConfirmedRootItem;
            }
        }

        /// <summary>
        /// プラグイン読み込み失敗(接続管理クラス生成)プロパティ。
        /// </summary>
        public bool IsPluginNotFoundAtConnectionManagerCreate
        {
            get
            {
                return m_isPluginNotFoundAtConnectionManagerCreate;
            }
        }

        /// <summary>
        /// プラグイン読み込み失敗(プロトコル実装クラス生成)プロパティ
        /// </summary>
        public bool IsPluginNotFoundAtProtocolHandlerCreate
        {
            get
            {
                return m_isPluginNotFoundAtProtocolHandlerCreate;
            }
        }

        /// <summary>
        /// プラグイン読み込み失敗例外時の戻り値プロパティ
        /// </summary>
        public int PlugInNotFountExceptionRetrunCode
        {
            get { return m_plugInNotFountExceptionRetrunCode; }
        }

		#endregion

		#region コンストラクター

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtUnconfirmedRootItemInfo()
		{
			// Private, so CreateInstance is the only way to build an instance; the item and
			// connection objects are left unset.
			m_lockObject = new object();
			m_cabinetUniqueData = new CDtCabinetUniqueData();
			m_processMonitorList = new System.Collections.ObjectModel.Collection<CDtProcessMonitor>();
		}

		#endregion

		#region インスタンス生成メソッド

		/// <summary>
		/// 管理情報生成処理
		/// </summary>
		/// <param name="i_libraryData">管理情報</param>
		/// <returns>CDtUnconfirmedRootItemインスタンス</returns>
        [CLSCompliant(false)]
        public static CDtUnconfirmedRootItemInfo CreateInstance(CDtLibraryData i_libraryData)
        {
            CDtUnconfirmedRootItemInfo unconfirmedRootItemInfo = new CDtUnconfirmedRootItemInfo();
            unconfirmedRootItemInfo.m_libraryData = i_libraryData;
            // Without library data, the default cabinet data is kept and m_libraryData stays null.
            if (null != i_libraryData)
            {
                unconfirmedRootItemInfo.m_cabinetUniqueData = new CDtCabinetUniqueData(string.Empty, i_libraryData.LibraryRootPath);
            }
            // Passing true makes the override below return immediately, so no thumbnail sources
            // are cleared at creation.
            unconfirmedRootItemInfo.updateThumbnailInformation(true);
            return unconfirmedRootItemInfo;
        }
		#endregion
		/// <summary>
		/// 分岐処理
		/// </summary>
        /// <param name="i_ownerWindowInfo">所有者Window情報</param>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
		/// <returns>処理結果</returns>
        public override CDtResultData ConnectWithOtherUser(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel)
        {
            // The whole sequence runs under the instance lock. connectExecute takes the same lock
            // again, which works because C# lock is re-entrant on the same thread.
            lock (m_lockObject)
			{
                CDtResultData result = new CDtResultData();

				try
				{
					CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, null);

					// An error is returned only when neither a protocol handler nor a connection
					// manager can be obtained; having one of the two is enough to continue.
					if ((null == this.tryGetProtocolHandler() )&&
						(null == this.tryGetConnectionManager()))
					{
                        // 接続失敗のメッセージを表示してFalseを返す
                        result.Result = DtResultType.Error;
                        result.ErrorType = DtResultErrorType.Error;
                        // Code 211 marks that no connection objects were available.
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
							null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
                        return result;
					}

					// 接続情報が残っている場合で接続していない場合は接続処理を実行する
                    if (this.IsConnected)
					{
						// Already connected: refresh the item's own properties and publish the
						// root item without reconnecting. Any failure here disconnects and reports
						// code 231.
						try
						{
							// ProtocolHandlerがあり、接続管理クラスがある場合は、属性情報取得を属性情報管理クラスに対して行う（アイコン情報をここで取得する）
							this.getPropertiesOfOwn();

							// 取得した属性情報を画面に反映させる
                            this.updateUnconfirmedRootItemInfo(i_logicViewModel);

                            result.Result = DtResultType.Success;
						}
                        catch (Exception exception)
						{
							// 前接続を切断する
							CDtDefines.Logger.LogErrorException(exception);

							try
							{
								CDtDefines.Logger.LogComment(15u, "IDtConnectionManager:Disconnect at {0}", GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
								// Disconnect errors are only logged, so the caller still receives
								// the original failure.
								this.ConnectionManager.Disconnect(DtDisconnectReason.CanNotConnect);
							}
							catch (Exception exceptionDisc)
							{
								CDtDefines.Logger.LogErrorException(exceptionDisc);
							}

                            result.Result = DtResultType.Error;
                            result.ErrorType = DtResultErrorType.Error;
                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
									null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("231"));
                            return result;
                        }
                        return result;
                    }

                    // Not connected yet: connectExecute performs the connection and the root item
                    // update, with false passed for i_isConnectOtherUser.
                    result = this.connectExecute(i_ownerWindowInfo, i_logicViewModel, false);
                    
                    return result;
                    
				}
                catch (CDtPlugInNotFoundException pluginNotFoundException)
                {
                    // プラグインが読み込めなかった
                    result.Result = DtResultType.Error;
                    result.ErrorType = DtResultErrorType.Error;
                    // The message code comes from the exception's return code, unlike the fixed
                    // codes used elsewhere in this method.
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                        pluginNotFoundException, "MG_FLV_0163", CDtBrowserErrorCodeManager.Instance.GetProperty(pluginNotFoundException._ReturnCode));
                    return result;
                }
				catch (CIwException exception)
				{
					// ダイアログ表示用のエラー情報取得処理
                    CDtMessageDataCommon.SetErrorMessage(exception, DtWorkerProcessType.None, ref result, this);
                    // Other CIwException failures are converted by SetErrorMessage into the
                    // result, which is passed by ref.
                    return result;

				}
				finally
				{
					// Function-end logging runs on every exit path, including the early returns.
					CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, null);
				}
			}
		}

        // Thumbnail生成を別途実施するため、Default画像を格納
        protected override void updateThumbnailInformation(bool isNavigationCollapsedIconImageOnly)
        {
            // True skips everything, which is how CreateInstance leaves thumbnails untouched;
            // false clears all six thumbnail sources so thumbnails can be generated separately.
            if (isNavigationCollapsedIconImageOnly)
            {
                return;
            }

            // CDtAbstractRootItemInfoの属性メソッドUpdateThumbnailInformationの「lock(m_lockObject)」は不要

            LargeThumbnailImageSource = null;
            MiddleThumbnailImageSource = null;
            SmallThumbnailImageSource = null;
            LargeThumbnailIconImageSource = null;
            MiddleThumbnailIconImageSource = null;
            SmallThumbnailIconImageSource = null;
        }

        // Thumbnail生成を別途実施するため、Default画像を格納
        protected override void updateThumbnailInformation()
        {
            // Forwards false, so the parameterless refresh always clears the thumbnail sources.
            this.updateThumbnailInformation(false);
        }
		
		/// <summary>
        /// 指定された接続情報で接続処理を実行する。
        /// </summary>
        /// <param name="i_ownerWindowInfo">所有者Window情報</param>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
		/// <param name="i_isConnectOtherUser">分岐ユーザによる接続の場合はtrue、通常の接続の場合はfalse</param>
        /// <returns>接続結果</returns>
        protected override CDtResultData connectExecute(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel, bool i_isConnectOtherUser)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                // The base connect runs outside the lock, and on success the root item is
                // published here. An exception from either step disconnects and returns code 251.
                result = base.connectExecute(i_ownerWindowInfo, i_logicViewModel, i_isConnectOtherUser);
                if (DtResultType.Success.Equals(result.Result))
                {
                    updateUnconfirmedRootItemInfo(i_logicViewModel);
                }
            }
            catch (Exception exception)
            {
                // 前接続を切断する
                CDtDefines.Logger.LogErrorException(exception);

                try
                {
                    CDtDefines.Logger.LogComment(15u, "IDtConnectionManager:Disconnect at {0}", GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                    this.ConnectionManager.Disconnect(DtDisconnectReason.CanNotConnect);
                }
                catch (Exception exceptionDisc)
                {
                    CDtDefines.Logger.LogErrorException(exceptionDisc);
                }

                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                            null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("251"));
                return result;
            }
            // Under the lock, the root item is published when the result is still a success. An
            // exception in this pass disconnects and sets code 241, and the method falls through
            // to return that error.
            lock (m_lockObject)
            {
                if (DtResultType.Success.Equals(result.Result))
                {
                    try
                    {
                        updateUnconfirmedRootItemInfo(i_logicViewModel);
                    }
                    catch (Exception exception)
                    {
                        // 前接続を切断する
                        CDtDefines.Logger.LogErrorException(exception);

                        try
                        {
                            CDtDefines.Logger.LogComment(15u, "IDtConnectionManager:Disconnect at {0}", GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                            this.ConnectionManager.Disconnect(DtDisconnectReason.CanNotConnect);
                        }
                        catch (Exception exceptionDisc)
                        {
                            CDtDefines.Logger.LogErrorException(exceptionDisc);
                        }

                        result.Result = DtResultType.Error;
                        result.ErrorType = DtResultErrorType.Error;
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                    null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("241"));
                    }
                }
                return result;
            }
        }
        
        /// <summary>
        /// サイトの画面表示用プロパティを更新する。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        private void updateUnconfirmedRootItemInfo(CDtLogicViewModel i_logicViewModel)
        {
            // Does nothing without a view model or plug-in manager, so a null view model makes the
            // update a silent no-op.
            if ((null != i_logicViewModel) && (null != i_logicViewModel.PlugInManager))
            {
                CDtNavigationPanePlugInPointManager plugInManager = i_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
                // SetRootItem is wrapped in the matching delegate and run through the Agent with
                // the library data, the navigation pane plug-in manager and the item's file type;
                // the tree item view model is passed as null.
                CDtGetInitialDataMethodCustomArgument.setRootItemDelegate method = new CDtGetInitialDataMethodCustomArgument.setRootItemDelegate(CDtGetInitialDataMethodCustomArgument.SetRootItem);
                i_logicViewModel.Agent.Invoke(method, this.m_libraryData, plugInManager, this.m_item.FileType, null);
            }
        }
	}
}
