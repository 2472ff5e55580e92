/*
 * Exposes a set of WPF RoutedCommand objects for the variable-edit screen through read-only static
 * properties. These cover database connection, the bulk data check, field alignment and stacking
 * order, record navigation and leaving the mode. Each command is a single instance created when
 * the type is initialized, and every property just returns its field. A RoutedCommand carries no
 * behaviour of its own: executing it routes through the element tree until a CommandBinding for
 * that same object supplies the handler and the can-execute answer. XAML and code that refer to
 * the same property therefore reach the same binding.
 */
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Command
{
    /// <summary>
    /// 内彩作成画面のコマンドクラス
    /// </summary>
    public static class CDtCommands
    {
        /// <summary>
        /// DBオープン
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand ConnectDatabaseCmd
        {
            // The backing field is assigned only at its declaration, so this getter hands back one
            // shared, non-null instance on every call.
            get
            {
                // CommandBindings match a RoutedCommand by object identity, so two places that
                // read this property are bound to the same handler.
                return s_connectDatabaseCmd;
            }
        }

        /// <summary>
        /// DBクローズ
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand DisconnectDatabaseCmd
        {
            get
            {
                return s_disconnectDatabaseCmd;
            }
        }
        /// <summary>
        /// DBオープン
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand OpenDatabaseCmd
        {
            get
            {
                // This is a separate instance from ConnectDatabaseCmd despite the identical
                // summary, so a binding for one does not handle the other.
                return s_openDatabaseCmd;
            }
        }

        /// <summary>
        /// 変数データ一括チェックボタン
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand ShowDataCheckDialogCommand
        {
            get
            {
                // Despite the shared name, this is only a routed command and holds no dialog
                // logic. It does something only where a CommandBinding handles it.
                return s_showDataCheckDialogCmd;
            }
        }

        /// <summary>
        /// フィールドを整列する
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand FieldAlignCmd
        {
            get
            {
                return s_fieldAlignCmd;
            }
        }

        /// <summary>
        /// 最初のレコードへ移動するためのコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoFirstRecordCmd
        {
            get
            {
                // None of the navigation commands carry a record index. Any target must come from
                // the command parameter or from the handler bound to the command.
                return s_goFirstRecordCmd;
            }
        }

        /// <summary>
        /// 前のレコードへ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoPrevRecordCmd
        {
            get
            {
                return s_goPrevRecordCmd;
            }
        }

        /// <summary>
        /// 次のレコードへ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoNextRecordCmd
        {
            get
            {
                return s_goNextRecordCmd;
            }
        }

        /// <summary>
        /// 最後のレコードへ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoLastRecordCmd
        {
            get
            {
                return s_goLastRecordCmd;
            }
        }

        /// <summary>
        /// レコードを選択する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand SelectRecordCmd
        {
            get
            {
                // Whatever record value the UI supplies travels as the command parameter rather
                // than being stored on this command.
                return s_selectRecordCmd;
            }
        }

        /// <summary>
        /// 最前面へ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoOrderMostFrontFieldCmd
        {
            get
            {
                return s_goOrderMostFrontFieldCmd;
            }
        }

        /// <summary>
        /// 最背面へ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoOrderMostBackFieldCmd
        {
            get
            {
                // Three of the four ordering commands are backed by fields whose names end in
                // Command rather than Cmd. Each property still returns the field for its own
                // direction, here the most-back one.
                return s_goOrderMostBackFieldCommand;
            }
        }

        /// <summary>
        /// 前面へ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoOrderFrontFieldCmd
        {
            get
            {
                return s_goOrderFrontFieldCommand;
            }
        }

        /// <summary>
        /// 背面へ移動する為のコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand GoOrderBackFieldCmd
        {
            get
            {
                return s_goOrderBackFieldCommand;
            }
        }

        /// <summary>
        /// 可変編集タブ画面を閉じるボタンのコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public static RoutedCommand FinishModeCmd
        {
            get
            {
                // Static field initializers run when the type is first used, before any of these
                // getters can return. Declaring the fields after the properties therefore makes no
                // difference to the values returned.
                return s_finishModeCmd;
            }
        }
        #region メンバ変数
            /// <summary>
            /// DBオープン
            /// </summary>
            private static RoutedCommand s_connectDatabaseCmd = new RoutedCommand();
            /// <summary>
            /// DBクローズ
            /// </summary>
            private static RoutedCommand s_disconnectDatabaseCmd = new RoutedCommand();
            /// <summary>
            /// DBオープン
            /// </summary>
            private static RoutedCommand s_openDatabaseCmd = new RoutedCommand();
            /// <summary>
            /// 変数データ一括チェックボタン
            /// </summary>
            private static RoutedCommand s_showDataCheckDialogCmd = new RoutedCommand();
            /// <summary>
            /// フィールドを整列させる為のコマンド
            /// </summary>
            private static RoutedCommand s_fieldAlignCmd = new RoutedCommand();
            /// <summary>
            /// 最前面へ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goOrderMostFrontFieldCmd = new RoutedCommand();
            /// <summary>
            /// 最背面へ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goOrderMostBackFieldCommand = new RoutedCommand();
            /// <summary>
            /// 前面へ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goOrderFrontFieldCommand = new RoutedCommand();
            /// <summary>
            /// 背面へ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goOrderBackFieldCommand = new RoutedCommand();
            /// <summary>
            /// 最初のレコードへ移動するためのコマンド
            /// </summary>
            private static RoutedCommand s_goFirstRecordCmd = new RoutedCommand();
            /// <summary>
            /// 前のレコードへ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goPrevRecordCmd = new RoutedCommand();
            /// <summary>
            /// 次のレコードへ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goNextRecordCmd = new RoutedCommand();
            /// <summary>
            /// 最後のレコードへ移動する為のコマンド
            /// </summary>
            private static RoutedCommand s_goLastRecordCmd = new RoutedCommand();
            /// <summary>
            /// レコードを選択する為のコマンド
            /// </summary>
            private static RoutedCommand s_selectRecordCmd = new RoutedCommand();
            /// <summary>
            /// 可変編集タブ画面を閉じるボタンのコマンド
            /// </summary>
            private static RoutedCommand s_finishModeCmd = new RoutedCommand();

        #endregion
    }
}
