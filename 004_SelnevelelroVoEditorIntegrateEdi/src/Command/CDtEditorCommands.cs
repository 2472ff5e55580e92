/*
 * Defines the editor's routed UI commands as private static fields and exposes them in two ways:
 * through read-only static properties, and through CommandDictionary, which maps string keys to
 * command instances so a command can be looked up by name. Each command field is built from a
 * Japanese label string, a command name and this class as owner. Static field initializers run in
 * textual order, so every command field already exists when CommandDictionary is filled through
 * the properties. Five commands carry key gestures, and three of those read their display text
 * from application resources during type initialization, so the class must not be touched before
 * Application.Current exists and those resources are loaded.
 */
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command {
    public static class CDtEditorCommands {
        #region ファイル↓
        /// <summary>
        /// Each label string is read only once, when the command below it is constructed and takes
        /// it as its Text, so assigning to these non-readonly fields later would not change any
        /// command's label. A label field must stay above the command that reads it, because a
        /// static initializer that reads a field declared further down sees null.
        /// </summary>
        private static string OpenCabinetCmdName = "ライブラリーから開く";
        /// <summary>
        /// The second argument becomes the command's Name and the third its OwnerType; nameof gives
        /// the field's own identifier, so renaming the field also renames the command.
        /// </summary>
        private static RoutedUICommand s_openCabinetCmd = new RoutedUICommand(OpenCabinetCmdName,
            nameof(s_openCabinetCmd),
            typeof(CDtEditorCommands));

        private static string OpenFileSystemCmdName = "Windowsフォルダーから開く";
        private static RoutedUICommand s_openFileSystemCmd = new RoutedUICommand(OpenFileSystemCmdName,
            nameof(s_openFileSystemCmd),
            typeof(CDtEditorCommands));

        /// <summary>
        /// This command is exposed as OpenRecentlyOpenedFileCmd and listed in CommandDictionary
        /// under the same spelling as that property.
        /// </summary>
        private static string openRecentlyOpenedFileCmdName = "最近使用したファイルを開く";
        private static RoutedUICommand s_openRecentlyOpenedFileCmd = new RoutedUICommand(openRecentlyOpenedFileCmdName,
            nameof(s_openRecentlyOpenedFileCmd),
            typeof(CDtEditorCommands));

        /// <summary>
        /// The four export commands follow the same pattern, but their property names
        /// (PDFExportCmd, ImageExportCmd, WORDExportCmd, EXCELExportCmd) differ in case or spelling
        /// from these fields, and their dictionary keys end in "Command" rather than "Cmd". Any
        /// lookup must use the exact key shown in CommandDictionary.
        /// </summary>
        private static string PDFexportCmdName = "PDFエクスポート";
        private static RoutedUICommand s_PDFexportCmd = new RoutedUICommand(PDFexportCmdName,
            nameof(s_PDFexportCmd),
            typeof(CDtEditorCommands));

        private static string IMAGEexportCmdName = "IMAGEエクスポート";
        private static RoutedUICommand s_IMAGEexportCmd = new RoutedUICommand(IMAGEexportCmdName,
            nameof(s_IMAGEexportCmd),
            typeof(CDtEditorCommands));
        private static string WORDexportCmdName = "WORDエクスポート";
        private static RoutedUICommand s_WORDexportCmd = new RoutedUICommand(WORDexportCmdName,
            nameof(s_WORDexportCmd),
            typeof(CDtEditorCommands));

        private static string EXCELExportCmdName = "EXCELエクスポート";
        private static RoutedUICommand s_EXCELExportCmd = new RoutedUICommand(EXCELExportCmdName,
            nameof(s_EXCELExportCmd),
            typeof(CDtEditorCommands));
        #endregion
        #region 編集↓
        /// <summary>
        /// Listed in CommandDictionary under the key "RotatePageCommand" and exposed as
        /// RotatePageCmd.
        /// </summary>
        private static string rotatePageCmdName = "ページの回転";
        private static RoutedUICommand s_rotatePageCmd = new RoutedUICommand(rotatePageCmdName,
               nameof(s_rotatePageCmd),
               typeof(CDtEditorCommands));
        #endregion
        #region 表示↓
        private static string customizeQATCmdName = "QATのカスタマイズ";
        /// <summary>QATのカスタマイズコマンド</summary>
        private static RoutedUICommand s_customizeQATCmd = new RoutedUICommand(customizeQATCmdName,
            nameof(s_customZoomCmd),
            typeof(CDtEditorCommands));

        /// <summary>
        /// Neither this command nor the QAT command above has a CommandDictionary entry, so string
        /// lookup cannot reach them; they are reachable only through the CustomizeRibbonCmd and
        /// CustomizeQATCmd properties.
        /// </summary>
        private static string customizeRibbonCmdName = "Ribbonのカスタマイズ";
        /// <summary>Ribbonのカスタマイズコマンド</summary>
        private static RoutedUICommand s_customizeRibbonCmd = new RoutedUICommand(customizeRibbonCmdName,
            nameof(s_customizeRibbonCmd),
            typeof(CDtEditorCommands));

        /// <summary>
        /// Listed under the key "CustomZoomCommand", while the property is CustomZoomCmd.
        /// </summary>
        private static string customZoomCmdName = "指定ズーム";
        private static RoutedUICommand s_customZoomCmd = new RoutedUICommand(customZoomCmdName,
               nameof(s_customZoomCmd),
               typeof(CDtEditorCommands));
        #endregion
        #region ヘルプ↓
        /// <summary>
        /// This manual command is keyed "ManualPortalCmd". The key "OnlineManualPortalCmd" in the
        /// dictionary maps to ApplicationCommands.Help instead, so the two keys resolve to
        /// different commands.
        /// </summary>
        private static string manualCmdName = "同梱マニュアル";
        /// <summary>マニュアル表示コマンド</summary>
        private static RoutedUICommand s_manualCmd = new RoutedUICommand(manualCmdName,
            nameof(s_manualCmd),
            typeof(CDtEditorCommands));

        private static string manualBeginnersCmdName = "簡易マニュアル(Lite版)";
        /// <summary>簡易マニュアル表示コマンド</summary>
        private static RoutedUICommand s_manualBeginnersCmd = new RoutedUICommand(manualBeginnersCmdName,
            nameof(s_manualBeginnersCmd),
            typeof(CDtEditorCommands));

        /// <summary>
        /// Exposed as FeederInfoCmd and listed under the key "FeederInfoCmd"; code that refers to
        /// the command goes through that property rather than this field.
        /// </summary>
        private static string feederInfoCmdName = "お知らせ";
        /// <summary>フィーダー情報表示コマンド</summary>
        private static RoutedUICommand s_feederInfolCmd = new RoutedUICommand(feederInfoCmdName,
            nameof(s_feederInfolCmd),
            typeof(CDtEditorCommands));

        /// <summary>
        /// Listed under the short key "VerInfoCmd" and exposed as VersionInfoCmd.
        /// </summary>
        private static string versionInfoCmdNameCmdName = "バージョン情報";
        /// <summary>バージョン情報表示コマンド</summary>
        private static RoutedUICommand s_versionInfoCmd = new RoutedUICommand(versionInfoCmdNameCmdName,
            nameof(s_versionInfoCmd),
            typeof(CDtEditorCommands));

        #endregion
        #region 設定↓
        /// <summary>
        /// The command built from this label is exposed as SystemSettingsCmd but keyed
        /// "SystemSettingCmd" in the dictionary, without the s.
        /// </summary>
        private static string systemSettingCmdName = "システム設定";
        /// <summary>システム設定コマンド</summary>

        private static RoutedUICommand s_systemSettingsCmd = new RoutedUICommand(systemSettingCmdName,
            nameof(s_systemSettingsCmd),
            typeof(CDtEditorCommands));
        #endregion

        #region ページ編集Ribbon
        /// <summary>
        /// Unlike the other commands, this is a plain RoutedCommand created with no name, text or
        /// owner, so it has no display label. CommandDictionary holds only RoutedUICommand values,
        /// so this command cannot be added to it and is reachable only through InsertBlankPageCmd.
        /// </summary>
        private static RoutedCommand s_insertBlankPageCmd = new RoutedCommand();
        #endregion

        #region 後Ribbon
        /// <summary>
        /// 表示メニューのアノテーション表示ON/OFFを行います
        /// </summary>
        private static string displayAnnotationCmdName = "アノテーションの表示ON/OFF";
        /// <summary>
        /// Ctrl+H is attached to this command through its InputGestures. The third KeyGesture
        /// argument is only the shortcut text shown in menus, read from resource key
        /// GL_ITE_2000_9046. FindResource throws when the key is missing, and any exception raised
        /// here surfaces as a TypeInitializationException on first use of the class, after which
        /// the whole class stays unusable.
        /// </summary>
        private static RoutedUICommand s_displayAnnotationCmd = new RoutedUICommand(displayAnnotationCmdName,
                   nameof(s_displayAnnotationCmd),
                   typeof(CDtEditorCommands),
                   new InputGestureCollection {
                       new KeyGesture(Key.H, ModifierKeys.Control, (System.Windows.Application.Current.FindResource("GL_ITE_2000_9046") as string))
                   } );

        #endregion

        #region アノテーション追加Ribbon

        /// <summary>
        /// The Bates number add and delete commands sit in different ribbon regions, but both are
        /// listed in CommandDictionary under keys that match their properties.
        /// </summary>
        private static string addBatesNumberCmdName = "BatesNumber追加";
        private static RoutedUICommand s_addBatesNumberCmd = new RoutedUICommand(addBatesNumberCmdName,
               nameof(s_addBatesNumberCmd),
               typeof(CDtEditorCommands));

        #endregion

        #region アノテーション編集Ribbon

        private static string deleteBatesNumberCmdName = "BatesNumber削除";
        private static RoutedUICommand s_deleteBatesNumberCmd = new RoutedUICommand(deleteBatesNumberCmdName,
            nameof(s_deleteBatesNumberCmd),
            typeof(CDtEditorCommands));

        #endregion

        #region 検索
        private static string searchPreviousCmdName = "前を検索";
        /// <summary>
        /// Shift+F3 is given with no display string. A function key such as F3 is accepted by
        /// KeyGesture with or without a modifier, whereas a plain letter key without a modifier
        /// would be rejected.
        /// </summary>
        private static RoutedUICommand s_searchPreviousCmd = new RoutedUICommand(searchPreviousCmdName,
                   nameof(s_searchPreviousCmd),
                   typeof(CDtEditorCommands),
                   new InputGestureCollection { new KeyGesture(Key.F3, ModifierKeys.Shift) });

        private static string searchNextCmdName = "次を検索";
        /// <summary>
        /// Plain F3 goes to this command and Shift+F3 to the previous one, so the two gestures
        /// differ only by Shift.
        /// </summary>
        private static RoutedUICommand s_searchNextCmd = new RoutedUICommand(searchNextCmdName,
                   nameof(s_searchNextCmd),
                   typeof(CDtEditorCommands),
                   new InputGestureCollection { new KeyGesture(Key.F3) });
        #endregion

        #region ページ編集Ribbon
        /// <summary>
        /// This is a second region with the same title as the one holding the blank-page command.
        /// This command is keyed "RemoveEncryptionCommand", while its property is
        /// RemoveEncryptionCmd.
        /// </summary>
        private static string RemoveEncryptionCmdName = "セキュリティーの削除";
        private static RoutedUICommand s_RemoveEncryptionCmd = new RoutedUICommand(RemoveEncryptionCmdName,
            nameof(s_RemoveEncryptionCmd),
            typeof(CDtEditorCommands));
        #endregion

        #region アウトプットアイコンコントロールRibbon
        private static string createOuterOutputIconCmdName = "アウトプットアイコンの作成";
        /// <summary>
        /// The five commands of this region each get their own instance, and each is listed in
        /// CommandDictionary under a key equal to its property name.
        /// </summary>
        private static RoutedUICommand s_createOuterOutputIconCmd = new RoutedUICommand(createOuterOutputIconCmdName,
            nameof(s_createOuterOutputIconCmd),
            typeof(CDtEditorCommands));

        private static string editOuterOutputIconCmdName = "変更";
        private static RoutedUICommand s_editOuterOutputIconCmd = new RoutedUICommand(editOuterOutputIconCmdName,
            nameof(s_editOuterOutputIconCmd),
            typeof(CDtEditorCommands));

        private static string editOuterOutputIconColorCmdName = "色の変更";
        private static RoutedUICommand s_editOuterOutputIconColorCmd = new RoutedUICommand(editOuterOutputIconColorCmdName,
            nameof(s_editOuterOutputIconColorCmd),
            typeof(CDtEditorCommands));

        private static string removeOuterOutputIconCmdName = "削除";
        private static RoutedUICommand s_removeOuterOutputIconCmd = new RoutedUICommand(removeOuterOutputIconCmdName,
            nameof(s_removeOuterOutputIconCmd),
            typeof(CDtEditorCommands));

        private static string outerOutputIconCmdName = "OuterOutputIcon実行";
        private static RoutedUICommand s_outerOutputIconCmd = new RoutedUICommand(outerOutputIconCmdName,
            "s_outertOutputIconCmd",
            typeof(CDtEditorCommands));
        #endregion

        #region 補正Ribbon
        /// <summary>
        /// The seven commands of this region are listed in CommandDictionary under keys identical
        /// to their property names, for example "DeskewCommand".
        /// </summary>
        private static string deskewCommandName = "斜行補正";
        private static RoutedUICommand s_deskewCommand = new RoutedUICommand(deskewCommandName,
               nameof(s_deskewCommand),
               typeof(CDtEditorCommands));

        private static string autoRotateCommandName = "天地補正";
        private static RoutedUICommand s_autoRotateCommand = new RoutedUICommand(autoRotateCommandName,
               nameof(s_autoRotateCommand),
               typeof(CDtEditorCommands));

        private static string depskleCommandName = "ノイズ除去";
        private static RoutedUICommand s_depskleCommand = new RoutedUICommand(depskleCommandName,
               nameof(s_depskleCommand),
               typeof(CDtEditorCommands));

        private static string blackBorderCommandName = "黒枠除去";
        private static RoutedUICommand s_blackBorderCommand = new RoutedUICommand(blackBorderCommandName,
               nameof(s_blackBorderCommand),
               typeof(CDtEditorCommands));

        private static string adjustSettingCommandName = "補正設定";
        private static RoutedUICommand s_adjustSettingCommand = new RoutedUICommand(adjustSettingCommandName,
               nameof(s_adjustSettingCommand),
               typeof(CDtEditorCommands));

        private static string adjustAllCommandName = "まとめて補正";
        private static RoutedUICommand s_adjustAllCommand = new RoutedUICommand(adjustAllCommandName,
               nameof(s_adjustAllCommand),
               typeof(CDtEditorCommands));

        private static string despeckleSettingCommandName = "ノイズ除去設定";
        private static RoutedUICommand s_despeckleSettingCommand = new RoutedUICommand(despeckleSettingCommandName,
               nameof(s_despeckleSettingCommand),
               typeof(CDtEditorCommands));

        #endregion

        #region フルスクリーンRibbon
        /// <summary>
        /// 先頭ページからフルスクリーン表示を開始します / フルスクリーンの終了するコマンド
        /// </summary>
        private static string fullScreenBeginningCmdName = "先頭ページからフルスクリーン";
        /// <summary>
        /// Plain F5 triggers this command. The overload with an explicit ModifierKeys.None is used
        /// so that a display string can be passed, read from resource key GL_ITE_2000_9069; a
        /// missing key fails type initialization in the same way as the Ctrl+H gesture.
        /// </summary>
        private static RoutedUICommand s_fullScreenBeginningCmd = new RoutedUICommand(fullScreenBeginningCmdName,
                   nameof(s_fullScreenBeginningCmd),
                   typeof(CDtEditorCommands),
                   new InputGestureCollection {
                       new KeyGesture(Key.F5, ModifierKeys.None, (System.Windows.Application.Current.FindResource("GL_ITE_2000_9069") as string))
                   });

        /// <summary>
        /// 現在ページからフルスクリーン表示を開始します / フルスクリーンの終了するコマンド
        /// </summary>
        private static string fullScreenCurrentCmdName = "先頭ページからフルスクリーン";
        /// <summary>
        /// Shift+F5 triggers this command and plain F5 the previous one; its display string comes
        /// from resource key GL_ITE_2000_9068.
        /// </summary>
        private static RoutedUICommand s_fullScreenCurrentCmd = new RoutedUICommand(fullScreenCurrentCmdName,
                   nameof(s_fullScreenCurrentCmd),
                   typeof(CDtEditorCommands),
                   new InputGestureCollection {
                       new KeyGesture(Key.F5, ModifierKeys.Shift, (System.Windows.Application.Current.FindResource("GL_ITE_2000_9068") as string))
                   });
        #endregion

        #region スキャン・取込Ribbon
        /// <summary>
        /// Both scan commands are keyed in CommandDictionary by the same names as their properties.
        /// </summary>
        private static string imageScanCommandName = "スキャン";
        private static RoutedUICommand s_imageScanCommand = new RoutedUICommand(imageScanCommandName,
               nameof(s_imageScanCommand),
               typeof(CDtEditorCommands));

        private static string imageScanSettingCommandName = "スキャンの設定";
        private static RoutedUICommand s_imageScanSettingCommand = new RoutedUICommand(imageScanSettingCommandName,
               nameof(s_imageScanSettingCommand),
               typeof(CDtEditorCommands));
        #endregion

        /// <summary>コマンドの種類文字列とRoutedUICommandオブジェクトの参照の辞書表です。</summary>
        internal static System.Collections.Generic.Dictionary<string, RoutedUICommand> CommandDictionary = new System.Collections.Generic.Dictionary<string, RoutedUICommand>() {
            {"CancelPrintCommand", ApplicationCommands.CancelPrint },
            {"CloseCommand", ApplicationCommands.Close },
            {"ContextMenuCommand", ApplicationCommands.ContextMenu },
            {"CopyCommand", ApplicationCommands.Copy },
            {"CorrectionListCommand", ApplicationCommands.CorrectionList },
            {"CutCommand", ApplicationCommands.Cut },
            {"DeleteCommand", ApplicationCommands.Delete },
            {"FindCommand", ApplicationCommands.Find },
            {"HelpCommand", ApplicationCommands.Help },
            {"NewCommand", ApplicationCommands.New },
            {"NotACommand", ApplicationCommands.NotACommand },
            {"OpenCommand", ApplicationCommands.Open },
            {"PasteCommand", ApplicationCommands.Paste },
            {"PrintCommand", ApplicationCommands.Print },
            {"PrintPreviewCommand", ApplicationCommands.PrintPreview },
            {"PropertiesCommand", ApplicationCommands.Properties },
            {"RedoCommand", ApplicationCommands.Redo },
            {"ReplaceCommand", ApplicationCommands.Replace },
            {"SaveCommand", ApplicationCommands.Save },
            {"SaveAsCommand", ApplicationCommands.SaveAs },
            {"SelectAllCommand", ApplicationCommands.SelectAll },
            {"StopCommand", ApplicationCommands.Stop },
            {"UndoCommand", ApplicationCommands.Undo },
            {"RotatePageCommand", RotatePageCmd},
            {"PDFExportCommand",PDFExportCmd },
            {"ImageExportCommand",ImageExportCmd},
            {"WORDExportCommand",WORDExportCmd },
            {"EXCELExportCommand",EXCELExportCmd },
            {"DisplayAnnotationCmd",DisplayAnnotationCmd},
            {"VerInfoCmd",VersionInfoCmd},
            {"SystemSettingCmd",SystemSettingsCmd},
            {"ManualPortalCmd",ManualCmd},
            {"OnlineManualPortalCmd",ApplicationCommands.Help},
            {"ManualBeginnersCmd",ManualBeginnersCmd},
            {"FeederInfoCmd",FeederInfoCmd},
            {"OpenCabinetCmd",OpenCabinetCmd},
            { "OpenFileSystemCmd",OpenFileSystemCmd},
            {"OpenRecentlyOpenedFileCmd",OpenRecentlyOpenedFileCmd },
            { "CustomZoomCommand", CustomZoomCmd},
            { "SearchPreviousCmd" ,SearchPreviousCmd},
            {"SearchNextCmd" ,SearchNextCmd},
            {"RemoveEncryptionCommand" ,RemoveEncryptionCmd},
            {"CreateOuterOutputIconCmd" ,CreateOuterOutputIconCmd},
            {"EditOuterOutputIconCmd" ,EditOuterOutputIconCmd},
            {"EditOuterOutputIconColorCmd" ,EditOuterOutputIconColorCmd},
            {"RemoveOuterOutputIconCmd" ,RemoveOuterOutputIconCmd},
            {"OuterOutputIconCmd" ,OuterOutputIconCmd},
            { "DeskewCommand", DeskewCommand},
            { "AutoRotateCommand", AutoRotateCommand},
            { "DepskleCommand", DepskleCommand},
            { "BlackBorderCommand", BlackBorderCommand},
            { "AdjustSettingCommand", AdjustSettingCommand},
            { "AdjustAllCommand", AdjustAllCommand},
            { "DespeckleSettingCommand", DespeckleSettingCommand},
            {"FullScreenBeginningCommand" ,FullScreenBeginningCmd},
            {"FullScreenCurrentCommand" ,FullScreenCurrentCmd},
            { "ImageScanCommand", ImageScanCommand},
            { "ImageScanSettingCommand", ImageScanSettingCommand},
            { "AddBatesNumberCmd", AddBatesNumberCmd},
            { "DeleteBatesNumberCmd", DeleteBatesNumberCmd},
        };

        /// <summary>
        /// Each property returns the instance its field was initialized with, which is also the
        /// reference stored in CommandDictionary. WPF matches a CommandBinding to an executed
        /// command by reference, so binding through a property and invoking through a dictionary
        /// lookup reach the same handlers.
        /// </summary>
        public static RoutedUICommand OpenCabinetCmd {
            get { return s_openCabinetCmd; }
        }
        public static RoutedUICommand OpenFileSystemCmd {
            get { return s_openFileSystemCmd; }
        }
        public static RoutedUICommand OpenRecentlyOpenedFileCmd {
            get { return s_openRecentlyOpenedFileCmd; }
        }
        public static RoutedUICommand PDFExportCmd {
            get { return s_PDFexportCmd; }
        }
        public static RoutedUICommand ImageExportCmd {
            get { return s_IMAGEexportCmd; }
        }
        public static RoutedUICommand WORDExportCmd {
            get { return s_WORDexportCmd; }
        }
        public static RoutedUICommand EXCELExportCmd {
            get { return s_EXCELExportCmd; }
        }
        /// <summary>
        /// RotatePageCmd through CustomizeRibbonCmd are single-line forms of the same getter
        /// pattern and have no setters, so the command instances cannot be swapped after type
        /// initialization.
        /// </summary>
        public static RoutedUICommand RotatePageCmd { get { return s_rotatePageCmd; } }
        public static RoutedUICommand CustomZoomCmd { get { return s_customZoomCmd; } }
        public static RoutedUICommand CustomizeQATCmd { get { return s_customizeQATCmd; } }
        public static RoutedUICommand CustomizeRibbonCmd { get { return s_customizeRibbonCmd; } }

        public static RoutedUICommand SystemSettingsCmd { get { return s_systemSettingsCmd; } }
        public static RoutedUICommand ManualCmd { get { return s_manualCmd; } }
        public static RoutedUICommand ManualBeginnersCmd { get { return s_manualBeginnersCmd; } }
        public static RoutedUICommand FeederInfoCmd { get { return s_feederInfolCmd; } }
        public static RoutedUICommand VersionInfoCmd { get { return s_versionInfoCmd; } }
        /// <summary>
        /// Returns RoutedCommand rather than RoutedUICommand, so there is no Text to read; callers
        /// that treat every command here as a RoutedUICommand need a type check for this one.
        /// </summary>
        public static RoutedCommand InsertBlankPageCmd { get { return s_insertBlankPageCmd; } }

        /// <summary>
        /// The Ctrl+H gesture of this command, like the F3 and F5 gestures below, takes effect only
        /// where a CommandBinding for the command is on the routing path.
        /// </summary>
        public static RoutedUICommand DisplayAnnotationCmd { get { return s_displayAnnotationCmd; } } 
        public static RoutedUICommand AddBatesNumberCmd { get { return s_addBatesNumberCmd; } }
        public static RoutedUICommand DeleteBatesNumberCmd { get { return s_deleteBatesNumberCmd; } }
        public static RoutedUICommand SearchPreviousCmd { get { return s_searchPreviousCmd; } }
        public static RoutedUICommand SearchNextCmd { get { return s_searchNextCmd; } }
        public static RoutedUICommand RemoveEncryptionCmd { get { return s_RemoveEncryptionCmd; } }
        public static RoutedUICommand CreateOuterOutputIconCmd { get { return s_createOuterOutputIconCmd; } }
        public static RoutedUICommand EditOuterOutputIconCmd { get { return s_editOuterOutputIconCmd; } }
        public static RoutedUICommand EditOuterOutputIconColorCmd { get { return s_editOuterOutputIconColorCmd; } }
        public static RoutedUICommand RemoveOuterOutputIconCmd { get { return s_removeOuterOutputIconCmd; } }
        /// <summary>
        /// Its Name, unlike every other command's, was given as a string literal rather than
        /// through nameof, so renaming the field does not change it.
        /// </summary>
        public static RoutedUICommand OuterOutputIconCmd { get { return s_outerOutputIconCmd; } }
        public static RoutedUICommand DeskewCommand { get { return s_deskewCommand; } }
        public static RoutedUICommand AutoRotateCommand { get { return s_autoRotateCommand; } }
        public static RoutedUICommand DepskleCommand { get { return s_depskleCommand; } }
        public static RoutedUICommand BlackBorderCommand { get { return s_blackBorderCommand; } }
        public static RoutedUICommand AdjustSettingCommand { get { return s_adjustSettingCommand; } }
        public static RoutedUICommand AdjustAllCommand { get { return s_adjustAllCommand; } }
        public static RoutedUICommand DespeckleSettingCommand { get { return s_despeckleSettingCommand; } }
        public static RoutedUICommand FullScreenBeginningCmd { get { return s_fullScreenBeginningCmd; } }

        public static RoutedUICommand FullScreenCurrentCmd { get { return s_fullScreenCurrentCmd; } }
        public static RoutedUICommand ImageScanCommand { get { return s_imageScanCommand; } }
        /// <summary>
        /// This is the last getter; every RoutedUICommand property except CustomizeQATCmd and
        /// CustomizeRibbonCmd has a matching entry in CommandDictionary.
        /// </summary>
        public static RoutedUICommand ImageScanSettingCommand { get { return s_imageScanSettingCommand; } }
    }
}
