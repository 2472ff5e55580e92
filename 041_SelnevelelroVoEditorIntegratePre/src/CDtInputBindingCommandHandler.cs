/*
 * Attaches keyboard input bindings to a given UI element, all targeting one routed command that
 * the handler keeps for its whole life. Execution of that command goes to a shared process
 * manager. InitializeCommands registers the command binding, loads bindings from a localized XML
 * list, and loads the user's output bar list if that file exists. The other methods add, edit,
 * remove or reload output bar movement bindings through a utility class, always passing the same
 * command. Each public method logs its entry, and logs its exit in a finally block even if the
 * work throws.
 */
using Selnevel.iW.Common.Library.Log;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// 入力バインドコマンドハンドラ
    /// </summary>
	public class CDtInputBindingCommandHandler
	{
		/// <summary>
		/// One instance per handler. Every binding created through this class must use this same
		/// instance, because the CommandBinding added to the window matches on it.
		/// </summary>
		private readonly ICommand m_inputBindingCommand = new RoutedCommand();	// 入力バインドコマンド


		/// <summary>
	    /// コンストラクタ
	    /// </summary>
	    public CDtInputBindingCommandHandler()
	    {
	    }

        /// <summary>
        /// 入力バインドコマンド初期化
        /// </summary>
        /// <param name="i_window">入力バインディング用ウィンドウ</param>
        public void InitializeCommands(UIElement i_window)
        {
            try
            {
                // The start log is inside the try, so the matching end log in finally is written
                // on every path.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(InitializeCommands)));

                // 入力バインドが無効ならreturn
                if (i_window == null)
                {
                    // A null element registers nothing; the finally block still logs the end.
                    return;
                }

                // 入力ファイルパス設定
                var inputBindingFilePath = CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "InputBindingList.xml";
                // Only used if the file exists; a missing user file means no output bar keys, not
                // an error.
                string outputBarFilePath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "UserOutputBarList.xml";

				// コマンド実行イベント登録
				i_window.CommandBindings.Add(new CommandBinding(m_inputBindingCommand, CDtBrowserProcessManager.ExecuteCommand));

                // 入力バインド設定
                CDtEditorPreviewUtility.SetInputBindings(inputBindingFilePath, i_window, m_inputBindingCommand);

                // 出力バー移動キー設定
                if (File.Exists(outputBarFilePath))
                {
                    // The existence check keeps a first run without a user file from failing.
                    CDtEditorPreviewUtility.SetMovesInputBindings(outputBarFilePath, i_window, m_inputBindingCommand);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(InitializeCommands)));
            }
        }

        /// <summary>
        /// 出力バー移動キーの再更新
        /// </summary>
        /// <param name="i_window">入力バインディング用ウィンドウ</param>
        public void ReloadOutputBarInputBindings(UIElement i_window)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ReloadOutputBarInputBindings)));

                // Existing movement bindings are removed first, so reloading does not add a second
                // binding for the same key.
                CDtEditorPreviewUtility.RemoveAllMovesInputBindings(i_window);

                string filePath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "UserOutputBarList.xml";
                if (File.Exists(filePath))
                {
                    CDtEditorPreviewUtility.SetMovesInputBindings(filePath, i_window, this.m_inputBindingCommand);
                }
                // The reload also reads WorkIconList.xml from the same user folder, which
                // InitializeCommands does not read.
                string workIconListFilePath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "WorkIconList.xml";
                if (File.Exists(workIconListFilePath))
                {
                    CDtEditorPreviewUtility.SetMovesInputBindings(workIconListFilePath, i_window, this.m_inputBindingCommand);
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ReloadOutputBarInputBindings)));
            }
        }

		/// <summary>
		/// 出力バー移動キーの追加処理
		/// </summary>
		/// <param name="i_window">入力バインディング用ウィンドウ</param>
        /// <param name="i_key">キー</param>
        /// <param name="i_id">ID</param>
        public void AddOutputBarInputBindings(UIElement i_window, Key i_key, string i_id)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(AddOutputBarInputBindings)));

				// Passes the handler's own command so the new key reaches the same execution
				// handler as the others.
				CDtEditorPreviewUtility.AddMovesInputBindings(i_window, i_key, i_id, this.m_inputBindingCommand);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(AddOutputBarInputBindings)));
			}
		}

		/// <summary>
		/// 出力バー移動キーの編集処理
		/// </summary>
		/// <param name="i_window">入力バインディング用ウィンドウ</param>
		/// <param name="i_key">キー</param>
		/// <param name="i_id">ID</param>
		public void EditOutputBarInputBindings(UIElement i_window, Key i_key, string i_id)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(EditOutputBarInputBindings)));

				// Uses the same command instance, so the edited key stays routed to the registered
				// handler.
				CDtEditorPreviewUtility.EditMovesInputBindings(i_window, i_key, i_id, m_inputBindingCommand);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(EditOutputBarInputBindings)));
			}
		}

		/// <summary>
		/// 出力バー移動キーの削除処理
		/// </summary>
		/// <param name="i_window">入力バインディング用ウィンドウ</param>
		/// <param name="i_id">ID</param>
		public void RemoveOutputBarInputBindings(UIElement i_window, string i_id)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RemoveOutputBarInputBindings)));

				// Only the ID is needed here, since the binding is looked up rather than created.
				CDtEditorPreviewUtility.RemoveMovesInputBindings(i_window, i_id);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RemoveOutputBarInputBindings)));
			}
		}

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>【文字列】クラス名</returns>
        public override string ToString()
	    {
	        // Returns the full namespace-qualified type name.
	        return GetType().FullName;
	    }
	}
}
