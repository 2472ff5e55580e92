/*
 * Returns one RoutedCommand per command ID: it creates the command on the first request and keeps
 * it in a static collection, so later requests with the same ID get the same instance.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// RoutedCommandを作成するクラス
    /// </summary>
    public static class CDtMenuItemCommandsManager
    {
        /// <summary>
        /// メニュー用のCommandを管理するコレクション
        /// </summary>
        private static Collection<RoutedCommand> s_menuItemCommands = new Collection<RoutedCommand>();

        /// <summary>
        /// メニューのCommandを取得する
        /// </summary>
        /// <param name="i_commandId"></param>
        /// <returns></returns>
        static public RoutedCommand GetMenuItemCommand(string i_commandId)
        {
            try
            {
                // メニュー作成済みの場合、メニューのコマンドコレクションから取得する
                foreach (RoutedCommand command in s_menuItemCommands)
                {
                    // The search is a linear scan with case-sensitive ordinal string comparison,
                    // so "Save" and "save" produce two separate commands.
                    if (command.Name.Equals(i_commandId))
                    {
                        return command;
                    }
                }

                // メニュー作成初回の場合、RoutedCommandを作成し、コレクションに保持する
                RoutedCommand routedCommand = new RoutedCommand(i_commandId,typeof(RoutedCommand));
                s_menuItemCommands.Add(routedCommand);
                return routedCommand;
            }
            catch
            {
                throw;
            }
        }
    }
}
