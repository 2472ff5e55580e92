/*
 * Holds the binder editor's routed commands as single shared static instances, so XAML and
 * code-behind refer to the same objects. The commands carry no logic; WPF routes each one up the
 * element tree to whichever CommandBinding handles it. Most are created when the class is first
 * used, while the chapter rename command is built the first time it is read.
 */
using System.Windows.Input;


using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// Binder編集のコマンド
    /// </summary>
    public static class CDtBinderCommands
    {
        /// <summary>
        /// Bindings match invocations by the identity of these command objects, so assigning a new
        /// instance to a field would cut off handlers already bound to the old one.
        /// </summary>
        private static RoutedCommand s_deleteTemplateCmd = new RoutedCommand();
        public static RoutedCommand DeleteTemplateCmd
        {
            get { return CDtBinderCommands.s_deleteTemplateCmd; }
        }

        private static RoutedCommand s_registPrintTemplateCmd = new RoutedCommand();

        /// <summary>
        /// 印刷テンプレート登録のコマンド
        /// </summary>
        public static RoutedCommand RegistPrintTemplateCmd
        {
            get { return CDtBinderCommands.s_registPrintTemplateCmd; }
        }

        private static RoutedCommand s_managementPrintTemplateCmd = new RoutedCommand();

        /// <summary>
        /// 印刷テンプレート管理のコマンド
        /// </summary>
        public static RoutedCommand ManagementPrintTemplateCmd
        {
            get { return CDtBinderCommands.s_managementPrintTemplateCmd; }
        }

        private static RoutedCommand s_selectedChangedPrintSettingsCommand = new RoutedCommand();


        /// <summary>
        /// コンポジション設定の選択
        /// </summary>
        public static RoutedCommand SelectedChangedPrintSettingsCommand
        {
            get { return CDtBinderCommands.s_selectedChangedPrintSettingsCommand; }
        }

        private static RoutedCommand s_exportOriginalDocumentCommand = new RoutedCommand();


        /// <summary>
        /// オリジナルのエクスポートコマンド
        /// </summary>
        public static RoutedCommand ExportOriginalDocumentCommand
        {
            get { return CDtBinderCommands.s_exportOriginalDocumentCommand; }
        }

        private static RoutedCommand s_removeOriginalDocumentCommand = new RoutedCommand();

        /// <summary>
        /// オリジナルの削除コマンド
        /// </summary>
        public static RoutedCommand RemoveOriginalDocumentCommand
        {
            get { return CDtBinderCommands.s_removeOriginalDocumentCommand; }
        }

        private static RoutedUICommand s_beginRenameChapterCommand = null;
        /// <summary>
        /// 章のリネームを開始する
        /// </summary>
        public static RoutedUICommand BeginRenameChapterCommand
        {
            get
            {
                // Deferring creation means Application.Current and its resources only need to
                // exist when this getter is first read, not when the class loads.
                if (s_beginRenameChapterCommand == null)
                {
                    s_beginRenameChapterCommand = new RoutedUICommand();
                    // Assigns F2 with no modifier. The display text comes from the application
                    // resources, and FindResource throws if that key is missing.
                    s_beginRenameChapterCommand.InputGestures.Add(
                        new KeyGesture(Key.F2, ModifierKeys.None, Application.Current.FindResource("GL_BND_2000_9187") as string));
                }
                return s_beginRenameChapterCommand;
            }
        }
    }
}
