using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Output.BinderEditor
{
    /// <summary>
    /// 出力バー：プログラム集プラグインクラスです
    /// </summary>
    public class CDtOutputBinderEditorPlugIn : IDtOutputBarPlugIn, IDisposable
    {
        private CDtLogicViewModel m_logicVM;
        private CDtOutputBinderEditorManager m_manager;
        private IList<DtCommandId> m_commandList;
        private CDtOutputBinderEditorIconViewModel m_icon;
        private CDtOutputBinderEditorIconViewModel m_menuIcon;
        /// <summary>プログラム集ロガー</summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOB");

        #region Ctor
        /// <summary>
        ///  CDtOutputBinderEditorPlugInクラスのコンストラクタです
        /// </summary>
        /// <exception cref="CDtOutputBarException">出力バー処理で例外発生</exception>
        public CDtOutputBinderEditorPlugIn()
        {
            // The finally block writes the end log even when GetInstance throws, so start and end
            // log entries always come in pairs.
            try
            {
                //ロジックログ：メソッド開始ログ出力
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // プログラム集プラグインマネージャのインスタンスを取得
                m_manager = CDtOutputBinderEditorManager.GetInstance();
            }
            finally
            {
                //ロジックログ：メソッド終了ログ出力
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プラグインインターフェイス
        /// <summary>
        /// 出力バーアイコン初期化イベントハンドラです
        /// </summary>
        /// <param name="i_logicVM">ロジックVM</param>
        /// <returns>出力バーアイコンの登録コマンドID一覧</returns>
        public IList<DtCommandId> Initialize(object i_logicVM)
        {
            // m_logicVM is null when the argument is not a CDtLogicViewModel. That null is passed
            // on to both icon view models.
            m_logicVM = i_logicVM as CDtLogicViewModel;

            // 出力バー右クリック用アイコンの生成
            m_menuIcon = new CDtOutputBinderEditorIconViewModel(m_logicVM, new CDtOutputBinderEditorIconInfo());

            // ステータスバーのバインダ編集モードアイコン
            m_commandList = new Collection<DtCommandId>() {
                DtCommandId.OutputIconExecute,
                DtCommandId.OutputIconDrop,
                DtCommandId.OutputIconDropSortPrint,
                DtCommandId.ID_605107,
                DtCommandId.OutputIconDropCancel,
                DtCommandId.OutputIconAdd,
                DtCommandId.OutputIconRemove,
                DtCommandId.OpenBinder
            };

            // These IDs are returned to the caller as the commands this plug-in handles.
            // OutputIconEdit, which EditIcon checks, is not among them.
            return m_commandList;
        }

        /// <summary>
        /// ビューコンポーネント表示時の状態に合わせて、出力バーアイコンのビューモデルを取得する。
        /// </summary>
        /// <param name="io_userXmlNode">ユーザーXMLファイルのXMLノード</param>
        /// <param name="i_basicXmlNode">基本XMLファイルのXMLノード</param>
        /// <returns>出力バーアイコンビューモデル</returns>
        /// <exception cref="CDtOutputBarException">出力バー処理で例外発生</exception>
        /// <exception cref="CIwFileIoException">ファイルアクセスエラー</exception>
        /// <exception cref="CIwConfigerException">コンフィグ取得エラー</exception>
        /// <exception cref="FileNotFoundException">物理ファイル削除の失敗</exception>
        /// <exception cref="XmlException">XML存在しない</exception> 
        public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
        {
            // アイコン情報の生成
            CDtOutputBinderEditorIconInfo icon = m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtOutputBinderEditorIconInfo;

            // アイコンのビューモデルを生成して返す
            m_icon = new CDtOutputBinderEditorIconViewModel(m_logicVM, icon);
            // Each call replaces m_icon. Execute and CanExecute then act on the newly created view
            // model.
            return m_icon;
        }

        /// <summary>
        ///  出力バーアイコン追加イベントハンドラです
        /// </summary>
        /// <param name="io_userXmlNode">ユーザーXMLファイルのXMLノード</param>
        /// <param name="i_basicXmlNode">基本XMLファイルのXMLノード</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_commandId">出力バーアイコン追加コマンドID</param>
        /// <returns>出力バーアイコンビューモデル</returns>
        /// <exception cref="SecurityException">アクセス許可が不足している</exception>
        /// <exception cref="CDtOutputBarException">元出力バーの追加処理で例外発生</exception>
        /// <exception cref="CIwFileIoException">ファイルアクセスエラー</exception>
        /// <exception cref="CIwConfigerException">コンフィグ取得エラー</exception>
        [SecurityCritical]
        public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
        {
            // 出力バー作成
            if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // アイコン情報の生成
                CDtOutputBinderEditorIconInfo icon = m_manager.CreateIconInfo(i_basicXmlNode) as CDtOutputBinderEditorIconInfo;

                // アイコンの追加
                m_manager.AddIcon(icon, io_userXmlNode, i_basicXmlNode);

                // ビューモデルを作成
                m_icon = new CDtOutputBinderEditorIconViewModel(m_logicVM, icon);

                // The manager records the icon before the view model is built. If AddIcon throws,
                // m_icon keeps its previous value.
                return m_icon;
            }
            // Commands other than OutputIconAdd add nothing, and the caller gets null.
            return null;
        }

        /// <summary>
        ///  出力バー編集イベントハンドラです
        /// </summary>
        /// <param name="io_iconInfo">出力バーアイコンビューモデル</param>
        /// <param name="i_userXmlNode">ユーザXMLのXMLノード</param>
        /// <param name="i_commandId">出力バーアイコン編集コマンドID</param>
        /// <returns>True:成功</returns>
        /// <exception cref="SecurityException">アクセス許可が不足している</exception>
        /// <exception cref="CDtOutputBarException">出力バーアイコン編集コマンド実行失敗</exception>
        [SecurityCritical]
        public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
        {
            // iconInfo is null when the argument is not a CDtOutputIconInfo. It is passed to the
            // manager unchanged.
            CDtOutputIconInfo iconInfo = io_iconInfo as CDtOutputIconInfo;

            if (i_commandId == DtCommandId.OutputIconEdit)
            {
                // A CDtOutputBarException from the manager is treated as the property dialog being
                // cancelled, so it returns false instead of propagating.
                try
                {
                    // アイコンの編集（プロパティ表示）
                    m_manager.EditIcon(iconInfo, i_userXmlNode);
                }
                catch (CDtOutputBarException)
                {
                    // ダイアログのキャンセル
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 出力バーアイコン削除イベントハンドラです
        /// </summary>
        /// <param name="io_iconInfo">出力バーアイコンビューモデル</param>
        /// <param name="i_commandId">出力バーアイコン削除コマンドID</param>
        /// <returns>出力バーアイコン削除したかどうかのTrue/False</returns>
        public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
        {
            // 出力バーを削除
            if (i_commandId == DtCommandId.OutputIconRemove)
            {
                // Only the reference is cleared here. After this, the status bar commands return
                // NotExecuted and OutputIconAdd becomes available again. m_menuIcon is left in place.
                m_icon = null;

                return true;
            }

            // 該当IDは無いのでNGで返す
            return false;
        }

        /// <summary>
        /// コマンド実行処理を行う
        /// </summary>
        /// <param name="i_iconInfo">iconInfo</param>
        /// <param name="i_targetItems">対象ビュー項目</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="io_userXmlNode">userXmlNode</param>
        /// <returns>コマンドが実行されたかどうか</returns>
        /// <exception cref="ArgumentNullException">引数が不正</exception> 
        /// <exception cref="CDtOutputBarException">出力バー処理で例外発生</exception>
        /// <exception cref="CDtOutputWebException">出力バー処理中にWEB例外発生</exception>
        /// <exception cref="SecurityException">アクセス許容性が不存在</exception>
        [SecurityCritical]
        public DtOutputExecuteCommandResult Execute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId,
            IXPathNavigable io_userXmlNode)
        {
            switch (i_commandId)
            {
                // ステータスバー：バインダモードアイコンのコマンド実行
                case DtCommandId.OutputIconExecute:
                case DtCommandId.OutputIconDrop:
                case DtCommandId.OutputIconDropSortPrint:
                case DtCommandId.ID_605107:
                    // The command runs only when an icon is placed, the caller's icon info matches
                    // it, and the targets pass the check with the second argument true. Otherwise
                    // it falls through to NotExecuted.
                    if (m_icon != null && m_icon.IconInfo.EqualsItem(i_iconInfo as CDtOutputIconInfo) && m_icon.CanExecute(i_targetItems, true))
                    {
                        // コマンドの実行情報の編集
                        bool isNewWnd = (i_commandId == DtCommandId.OutputIconDropSortPrint);
                        // Measurement is on for ID_605107, or for any of these four commands while
                        // the browser is in edit preview.
                        bool isMeasuringPoint = (i_commandId == DtCommandId.ID_605107 || m_logicVM.Agent.Browser.Status.IsEditPreview);
                        // g_905パフォーマンス計測「編集・バインダーの起動時間」測定開始
                        m_logger.LogPerformanceStart("#MeasuringPoint_LaunchEditorBinderMode");

                        // The performance measurement starts just above this call, so the measured
                        // time includes this execution.
                        m_icon.Execute(i_targetItems, isNewWnd, isMeasuringPoint);

                        return DtOutputExecuteCommandResult.Success;
                    }
                    break;

                // 出力バー：右クリック用プログラム集アイコンのコマンド実行
                case DtCommandId.OpenBinder:
                    // Availability for OpenBinder in CanExecute uses CanBinder, while execution
                    // here checks CanExecute with true. The two checks can disagree.
                    if (m_menuIcon != null && m_menuIcon.CanExecute(i_targetItems, true))
                    {
                        // コマンドの実行情報の編集
                        m_menuIcon.Execute(i_targetItems, false, false);

                        return DtOutputExecuteCommandResult.Success;
                    }
                    break;
            }

            // 上記不一致時はコマンドが実行されていない事を返す
            return DtOutputExecuteCommandResult.NotExecuted;
        }

        /// <summary>
        ///  CIwCommandManagerからのイベントを処理します
        /// </summary>
        /// <param name="i_iconInfo">出力バーアイコン</param>
        /// <param name="i_targetItems">対象ビューアイテム</param>
        /// <param name="i_commandId">コマンドID</param>
        /// <returns>True:有効</returns>
        /// <exception cref="ArgumentNullException">引数が不正</exception>
        [SecurityCritical]
        public bool CanExecute(object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
        {
            // ID_605107 has no branch here, so it reports false, even though Execute handles it.
            if (i_commandId == DtCommandId.OutputIconExecute || i_commandId == DtCommandId.OutputIconDrop)
            {
                // ステータスバー：バインダモードアイコンのコマンド実行可否の判定
                if (m_icon != null)
                {
                    return m_icon.CanExecute(i_targetItems);
                }
            }
            else if (i_commandId == DtCommandId.OpenBinder)
            {
                // 右クリックメニュー：バインダモードアイコンのコマンド実行可否の判定
                if (m_menuIcon != null)
                {
                    return m_menuIcon.CanBinder(i_targetItems);
                }
            }
            else if (i_commandId == DtCommandId.OutputIconAdd)
            {
                // 出力バー新規作成
                // アイコン未配置なら無条件に有効
                if (m_icon == null)
                {
                    return true;
                }
            }
            else if (i_commandId == DtCommandId.OutputIconDropSortPrint)
            {
                return true;
            }
            else if (i_commandId == DtCommandId.OutputIconDropCancel)
            {
                return true;
            }


            // 該当IDは無いのでNGで返す
            return false;
        }

        /// <summary>
        /// サスペンド前処理
        /// </summary>
        public void PreSuspend()
        {
        }

        /// <summary>
        /// レジューム前処理
        /// </summary>
        public void PreResume()
        {
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void Shutdown()
        {
        }
        #endregion


        #region IDisposableメンバ

        /// <summary>
        /// 各種リソースの開放
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Both fields are managed view models, so the finalizer path releases nothing.
            if (!disposing)
            {
                return;
            }
            // 出力バーの終了
            if (m_icon != null)
            {
                m_icon.Dispose();
                // Each field is nulled after disposal, so a second Dispose call does nothing.
                m_icon = null;
            }
            // 出力バーメニュー終了
            if (m_menuIcon != null)
            {
                m_menuIcon.Dispose();
                m_menuIcon = null;
            }
        }

        /// <summary>
        /// 各種リソースの開放
        /// </summary>
        /// <exception cref="Win32Exception">アイコン関連処理で例外発生</exception>
        /// <exception cref="SecurityException">アクセス許容性が不存在</exception>
        public void Dispose()
        {
            Dispose(true);
            // The object was released above, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion // IDisposableメンバ
    }
}
