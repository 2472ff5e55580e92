/*
 * Shared WPF routed commands for moving, cursor-key moving, resizing and text editing of page
 * objects, for marker adjustment, and for the popup's own move, resize, text, line-connection and
 * unload notices. Each command is a private static field created once by its initializer and
 * exposed through a get-only property, so every sender and every CommandBinding that reads the
 * property sees the same instance. A RoutedCommand carries no behavior of its own: raising it
 * walks the element tree looking for a binding to that exact instance, and when none is found
 * CanExecute is false and Execute does nothing. Nothing here enforces any order among the prepare,
 * start, progress, complete and cancel commands.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using System.Windows.Input;

    /// <summary>
    /// オブジェクト操作コマンド定義クラス
    /// </summary>
    internal static class CDtPageObjectCommands
    {
        #region 静的フィールド

        #region 移動

        /// <summary>
        /// 移動対象となる操作を開始するコマンド
        /// </summary>
        private static RoutedCommand s_movePreparingCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトの移動を開始するコマンド
        /// </summary>
        private static RoutedCommand s_moveStartedCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトの移動処理を行うコマンド
        /// </summary>
        private static RoutedCommand s_movingCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトの移動処理を完了するコマンド
        /// </summary>
        private static RoutedCommand s_moveCompletedCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトの移動処理を中止するコマンド
        /// </summary>
        private static RoutedCommand s_moveCancelCommand = new RoutedCommand();

        #endregion

        #region カーソルキーでの移動

        /// <summary>
        /// カーソルキーによる移動処理を開始するコマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMoveStartedCommand = new RoutedCommand();

        /// <summary>
        /// カーソルキーによる移動処理を行うコマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMovingCommand = new RoutedCommand();

        /// <summary>
        /// カーソルキーによる移動処理を完了させるコマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMoveCompletedCommand = new RoutedCommand();

        /// <summary>
        /// カーソルキーによる移動処理を中止するコマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMoveCancelCommand = new RoutedCommand();

        /// <summary>
        /// オブジェクトの位置を確定するためのコマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMoveFixCommand = new RoutedCommand();

        #endregion  // #region カーソルキーでの移動

        #region リサイズ

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を開始させる事前動作コマンド
        /// </summary>
        private static RoutedCommand s_annotationResizePreparingCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を開始させるコマンド
        /// </summary>
        private static RoutedCommand s_annotationResizeStartedCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を行うコマンド
        /// </summary>
        private static RoutedCommand s_annotationResizingCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を完了させるコマンド
        /// </summary>
        private static RoutedCommand s_annotationResizeCompletedCommand = new RoutedCommand();

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を中止するコマンド
        /// </summary>
        private static RoutedCommand s_annotationResizeCancelCommand = new RoutedCommand();

        #endregion  // #region リサイズ

        #region テキスト編集

        /// <summary>
        /// テキスト編集中処理を完了させるコマンド
        /// </summary>
        private static RoutedCommand s_textEditCompletedCommand = new RoutedCommand();

        /// <summary>
        /// テキストオブジェクト編集の確定コマンド(編集用コントロールを閉じる）
        /// </summary>
        private static RoutedCommand s_textEditFixCommand = new RoutedCommand();

        /// <summary>
        /// テキストの選択状態が変更された際に使用するコマンド
        /// </summary>
        private static RoutedCommand s_selectionTextPropertyChangedCommand = new RoutedCommand();

        /// <summary>
        /// テキストの属性(フォント、サイズ等)が変更された際に使用するコマンド
        /// </summary>
        private static RoutedCommand s_textFontPropertyChangeCommand = new RoutedCommand();

        #endregion

        #region マーカーの座標調整

        /// <summary>
        /// マーカーの線サイズ、座標を調整するコマンド使用可否を決定する処理
        /// </summary>
        private static RoutedCommand s_enableFunctionFontSettingCommnad = new RoutedCommand();

        #endregion

        #region Popup関連コマンド

        /// <summary>
        /// ポップアップ表示のコマンド
        /// </summary>
        private static RoutedCommand s_showPopupCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップを非表示にするコマンド
        /// </summary>
        private static RoutedCommand s_hidePopupCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップ移動開始前動作のコマンド
        /// </summary>
        private static RoutedCommand s_popupMovePreparingCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップ移動開始のコマンド
        /// </summary>
        private static RoutedCommand s_popupMoveStartedCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップ移動実行中のコマンド
        /// </summary>
        private static RoutedCommand s_popupMovingCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップ移動完了のコマンド
        /// </summary>
        private static RoutedCommand s_popupMoveCompletedCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップ移動中断のコマンド
        /// </summary>
        private static RoutedCommand s_popupMoveCancelCommand = new RoutedCommand();

        /// <summary>
        /// アノテーションリサイズ開始のコマンド
        /// </summary>
        private static RoutedCommand s_popupResizeStartedCommand = new RoutedCommand();

        /// <summary>
        /// アノテーションリサイズ中のコマンド
        /// </summary>
        private static RoutedCommand s_popupResizingCommand = new RoutedCommand();

        /// <summary>
        /// アノテーションリサイズ終了のコマンド
        /// </summary>
        private static RoutedCommand s_popupResizeCompletedCommand = new RoutedCommand();

        /// <summary>
        /// アノテーションリサイズ中断のコマンド
        /// </summary>
        private static RoutedCommand s_popupResizeCancelCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップテキストに入力中のコマンド
        /// </summary>
        private static RoutedCommand s_popupTextEditStartedCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップテキストに入力完了させるコマンド
        /// </summary>
        private static RoutedCommand s_popupFixTextCommand = new RoutedCommand();

        /// <summary>
        /// ポップアップテキストへの入力を完了するコマンド
        /// </summary>
        private static RoutedCommand s_popupTextEditCompletedCommand = new RoutedCommand();

        #region ポップアップテキスト選択状態、テキスト属性変更

        /// <summary>
        /// テキストの選択状態が変更された際に使用するコマンド
        /// </summary>
        private static RoutedCommand s_popupSelectionTextPropertyChangedCommand = new RoutedCommand();

        /// <summary>
        /// テキストの属性(フォント、サイズ等)が変更された際に使用するコマンド
        /// </summary>
        private static RoutedCommand s_popupTextFontPropertyChangeCommand = new RoutedCommand();

        #endregion  // #region ポップアップテキスト選択状態、テキスト属性変更

        /// <summary>
        /// ポップアップでマーカーの座標調整を行うコマンド使用可否を決定する処理
        /// </summary>
        private static RoutedCommand s_popupEnableFunctionFontSettingCommnad = new RoutedCommand();

        #region 線ポップアップ関連コマンド

        /// <summary>
        /// 線端部とオブジェクトの接続コマンド
        /// </summary>
        private static RoutedCommand s_popupLinePathConnectCommand = new RoutedCommand();

        /// <summary>
        /// 線端部とオブジェクトの接続解除コマンド
        /// </summary>
        private static RoutedCommand s_popupLinePathDisconnectCommand = new RoutedCommand();

        #endregion  // #region 線ポップアップ関連コマンド

        /// <summary>
        /// ポップアップアドーナー被参照通知コマンド
        /// </summary>
        private static RoutedCommand s_popupAdornerUnloadedCommand = new RoutedCommand();
        #endregion

        #endregion

        #region 静的プロパティ

        #region 移動

        /// <summary>
        /// 移動対象となる操作を開始するコマンドの取得
        /// </summary>
        internal static RoutedCommand MovePreparingCommand
        {
            // Returns the instance set by the field initializer; the field is private and has no
            // other assignment in this class, so repeated reads give the same object.
            get
            {
                return s_movePreparingCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトの移動を開始するコマンドの取得
        /// </summary>
        internal static RoutedCommand MoveStartedCommand
        {
            // Move start is a distinct instance from the preparing command, so a binding for one
            // never handles the other.
            get
            {
                return s_moveStartedCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトの移動処理を行うコマンドの取得
        /// </summary>
        internal static RoutedCommand MovingCommand
        {
            // Routing matches commands by reference, so a handler must bind this property rather
            // than a new RoutedCommand of its own.
            get
            {
                return s_movingCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトの移動処理を完了するコマンドの取得
        /// </summary>
        internal static RoutedCommand MoveCompletedCommand
        {
            // Move completion has a separate command from cancellation, so handlers can tell the
            // two endings apart.
            get
            {
                return s_moveCompletedCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトの移動処理を中止するコマンドの取得
        /// </summary>
        internal static RoutedCommand MoveCancelCommand
        {
            // Returns the move-cancel instance; like every command here, it is set by the time any
            // getter returns it.
            get
            {
                return s_moveCancelCommand;
            }
        }

        #endregion

        #region カーソルキーでの移動

        /// <summary>
        /// カーソルキーによる移動処理を開始するコマンド
        /// </summary>
        internal static RoutedCommand CursorKeyMoveStartedCommand
        {
            // Cursor-key moves have their own set of five commands, separate from the move group
            // above, so bindings for one set do not react to the other.
            get
            {
                return s_cursorKeyMoveStartedCommand;
            }
        }

        /// <summary>
        /// カーソルキーによる移動処理を行うコマンド
        /// </summary>
        internal static RoutedCommand CursorKeyMovingCommand
        {
            // Returns the single cursor-key moving instance shared by all callers.
            get
            {
                return s_cursorKeyMovingCommand;
            }
        }

        /// <summary>
        /// カーソルキーによる移動処理を完了させるコマンド
        /// </summary>
        internal static RoutedCommand CursorKeyMoveCompletedCommand
        {
            // Cursor-key completion is a separate object from CursorKeyMoveFixCommand; both exist
            // side by side and neither is derived from the other.
            get
            {
                return s_cursorKeyMoveCompletedCommand;
            }
        }

        /// <summary>
        /// カーソルキーによる移動処理を中止するコマンド
        /// </summary>
        internal static RoutedCommand CursorKeyMoveCancelCommand
        {
            // Cursor-key cancel is distinct from MoveCancelCommand, so cancelling one kind of move
            // does not route to handlers of the other.
            get
            {
                return s_cursorKeyMoveCancelCommand;
            }
        }

        /// <summary>
        /// オブジェクトの位置を確定するためのコマンド
        /// </summary>
        internal static RoutedCommand CursorKeyMoveFixCommand
        {
            // Fix is the fifth cursor-key command and has no counterpart in the move group above.
            get
            {
                return s_cursorKeyMoveFixCommand;
            }
        }

        #endregion  // #region カーソルキーでの移動

        #region リサイズ

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を開始させる事前動作コマンドの取得
        /// </summary>
        internal static RoutedCommand AnnotationResizePreparingCommand
        {
            // The resize group has a preparing step like the move group, giving five commands:
            // preparing, started, resizing, completed and cancel.
            get
            {
                return s_annotationResizePreparingCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を開始させるコマンドの取得
        /// </summary>
        internal static RoutedCommand AnnotationResizeStartedCommand
        {
            // Returns the resize-start instance; it is unrelated to PopupResizeStartedCommand,
            // which is a separate object.
            get
            {
                return s_annotationResizeStartedCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を行うコマンドの取得
        /// </summary>
        internal static RoutedCommand AnnotationResizingCommand
        {
            // Shared instance for the resize-in-progress command; every read returns the same
            // object.
            get
            {
                return s_annotationResizingCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を完了させるコマンドの取得
        /// </summary>
        internal static RoutedCommand AnnotationResizeCompletedCommand
        {
            // Resize completion is kept as its own instance, apart from the cancel command that
            // follows.
            get
            {
                return s_annotationResizeCompletedCommand;
            }
        }

        /// <summary>
        /// 作成されたオブジェクトのリサイズ処理を中止するコマンドの取得
        /// </summary>
        internal static RoutedCommand AnnotationResizeCancelCommand
        {
            // Returns the resize-cancel instance; raising it does nothing unless some element on
            // the route binds this exact object.
            get
            {
                return s_annotationResizeCancelCommand;
            }
        }

        #endregion  // #region リサイズ

        #region テキスト編集

        /// <summary>
        /// テキスト編集中処理を完了するコマンドの取得
        /// </summary>
        internal static RoutedCommand TextEditCompletedCommand
        {
            // Page text editing has completion and fix as two different commands; this getter
            // returns completion.
            get
            {
                return s_textEditCompletedCommand;
            }
        }

        /// <summary>
        /// テキストオブジェクト編集の確定コマンド(編集用コントロールを閉じる）の取得
        /// </summary>
        internal static RoutedCommand TextEditFixCommand
        {
            // Returns the fix command; it and TextEditCompletedCommand are separate instances, so
            // a binding for one is not triggered by the other.
            get
            {
                return s_textEditFixCommand;
            }
        }

        /// <summary>
        /// テキストの選択状態が変更された際に使用するコマンドの取得
        /// </summary>
        internal static RoutedCommand SelectionTextPropertyChangedCommand
        {
            // Selection changes in page text use this instance; popup text uses
            // PopupSelectionTextPropertyChangedCommand instead, which is a different object.
            get
            {
                return s_selectionTextPropertyChangedCommand;
            }
        }

        /// <summary>
        /// テキストの属性(フォント、サイズ等)が変更された際に使用するコマンドの取得
        /// </summary>
        internal static RoutedCommand TextFontPropertyChangeCommand
        {
            // Font attribute changes for page text; the popup's counterpart is
            // PopupTextFontPropertyChangeCommand.
            get
            {
                return s_textFontPropertyChangeCommand;
            }
        }

        #endregion

        #region マーカーの座標調整

        /// <summary>
        /// マーカーの線サイズ、座標を調整するコマンド使用可否を決定する処理のコマンドを取得
        /// </summary>
        internal static RoutedCommand EnableFunctionFontSettingCommnad
        {
            // The property name keeps the Commnad spelling of its field, so code that binds it
            // must use this exact name.
            get
            {
                return s_enableFunctionFontSettingCommnad;
            }
        }

        #endregion

        #region Popup関連コマンド

        /// <summary>
        /// ポップアップ表示のコマンドの取得
        /// </summary>
        internal static RoutedCommand ShowPopupCommand
        {
            // Showing and hiding the popup are two separate commands rather than one toggle.
            get
            {
                return s_showPopupCommand;
            }
        }

        /// <summary>
        /// ポップアップを非表示にするコマンドの取得
        /// </summary>
        internal static RoutedCommand HidePopupCommand
        {
            // Returns the hide instance; a binding made only for ShowPopupCommand does not receive
            // it.
            get
            {
                return s_hidePopupCommand;
            }
        }

        /// <summary>
        /// ポップアップ移動開始前動作のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupMovePreparingCommand
        {
            // The popup move group mirrors the page move group with preparing, started, moving,
            // completed and cancel, each a separate instance from its page counterpart.
            get
            {
                return s_popupMovePreparingCommand;
            }
        }

        /// <summary>
        /// ポップアップ移動開始のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupMoveStartedCommand
        {
            // Popup move start, distinct from MoveStartedCommand, so page and popup handlers stay
            // apart.
            get
            {
                return s_popupMoveStartedCommand;
            }
        }

        /// <summary>
        /// ポップアップ移動実行中のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupMovingCommand
        {
            // Returns the popup moving instance shared by every caller.
            get
            {
                return s_popupMovingCommand;
            }
        }

        /// <summary>
        /// ポップアップ移動完了のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupMoveCompletedCommand
        {
            // Popup move completion, separate from the cancel command that follows.
            get
            {
                return s_popupMoveCompletedCommand;
            }
        }

        /// <summary>
        /// ポップアップ移動中断のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupMoveCancelCommand
        {
            // Returns the popup move-cancel instance; it is never reassigned in this class.
            get
            {
                return s_popupMoveCancelCommand;
            }
        }

        /// <summary>
        /// アノテーションリサイズ開始のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupResizeStartedCommand
        {
            // Unlike the page resize group, popup resize has no preparing command; only started,
            // resizing, completed and cancel exist here.
            get
            {
                return s_popupResizeStartedCommand;
            }
        }

        /// <summary>
        /// アノテーションリサイズ中のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupResizingCommand
        {
            // Shared instance for popup resizing in progress, distinct from
            // AnnotationResizingCommand.
            get
            {
                return s_popupResizingCommand;
            }
        }

        /// <summary>
        /// アノテーションリサイズ終了のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupResizeCompletedCommand
        {
            // Popup resize completion, kept apart from the cancel command below.
            get
            {
                return s_popupResizeCompletedCommand;
            }
        }

        /// <summary>
        /// アノテーションリサイズ中断のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupResizeCancelCommand
        {
            // Returns the popup resize-cancel instance; a binding for
            // AnnotationResizeCancelCommand does not receive it.
            get
            {
                return s_popupResizeCancelCommand;
            }
        }

        /// <summary>
        /// ポップアップテキストに入力中のコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupTextEditStartedCommand
        {
            // Popup text editing has three commands (started, fix and completed), whereas page
            // text has completed and fix only.
            get
            {
                return s_popupTextEditStartedCommand;
            }
        }

        /// <summary>
        /// ポップアップテキストに入力完了させるコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupFixTextCommand
        {
            // Fix for popup text is a separate object from PopupTextEditCompletedCommand, so each
            // needs its own binding.
            get
            {
                return s_popupFixTextCommand;
            }
        }

        /// <summary>
        /// ポップアップテキストへの入力を完了コマンドの取得
        /// </summary>
        internal static RoutedCommand PopupTextEditCompletedCommand
        {
            // Returns the popup text completion instance, the third of the popup text-editing
            // commands.
            get
            {
                return s_popupTextEditCompletedCommand;
            }
        }

        /// <summary>
        /// テキストの選択状態が変更された際に使用するコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupSelectionTextPropertyChangedCommand
        {
            // Popup-side selection change command, kept apart from the page-text one, so a binding
            // shows which editor raised it.
            get
            {
                return s_popupSelectionTextPropertyChangedCommand;
            }
        }

        /// <summary>
        /// テキストの属性(フォント、サイズ等)が変更された際に使用するコマンドの取得
        /// </summary>
        internal static RoutedCommand PopupTextFontPropertyChangeCommand
        {
            // Popup-side font attribute command, distinct from TextFontPropertyChangeCommand.
            get
            {
                return s_popupTextFontPropertyChangeCommand;
            }
        }

        /// <summary>
        /// ポップアップでマーカーの座標調整を行うコマンド使用可否を決定する処理のコマンドを取得
        /// </summary>
        internal static RoutedCommand PopupEnableFunctionFontSettingCommnad
        {
            // Keeps the same Commnad spelling as the page-side property, yet is a separate
            // instance from EnableFunctionFontSettingCommnad.
            get
            {
                return s_popupEnableFunctionFontSettingCommnad;
            }
        }

        /// <summary>
        /// 線端部とオブジェクトの接続コマンドの取得
        /// </summary>
        internal static RoutedCommand PopupLinePathConnectCommand
        {
            // Connecting and disconnecting line ends are two commands; a handler bound to one
            // never receives the other.
            get
            {
                return s_popupLinePathConnectCommand;
            }
        }

        /// <summary>
        /// 線端部とオブジェクトの接続解除コマンドの取得
        /// </summary>
        internal static RoutedCommand PopupLinePathDisconnectCommand
        {
            // Returns the disconnect instance for line ends.
            get
            {
                return s_popupLinePathDisconnectCommand;
            }
        }

        /// <summary>
        /// ポップアップアドーナー被参照通知コマンドの取得
        /// </summary>
        internal static RoutedCommand PopupAdornerUnloadedCommand
        {
            // The last command in the class; like every other one, it is created at type
            // initialization and returned unchanged by its getter.
            get
            {
                return s_popupAdornerUnloadedCommand;
            }
        }
        #endregion

        #endregion
    }
}
