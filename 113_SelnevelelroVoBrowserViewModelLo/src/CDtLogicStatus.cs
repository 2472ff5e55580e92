using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// iWDT本体のステータスを保持するクラス
    ///
    /// 本体だけで使用するステータス。
    /// </summary>
    public class CDtLogicStatus
    {
        /// <summary>
        /// <para>表示を拡張中かを表す。アドレス表示(ツリー表示及びサムネイル表示含む)時に使用。</para>
        /// </summary>
        public Boolean IsAddressExpanding
        {
            get;
            set;
        }

        /// <summary>
        /// <para>何らかの理由でアドレス表示が更新された場合に使用</para>
        /// </summary>
        public Boolean? IsAddressUpdate
        {
            // Because this is nullable, null is a third state separate from false, and it is also
            // the starting value.
            get;
            set;
        }

        /// <summary>
        /// <para>起動時に処理を実施したかどうか。</para>
        /// </summary>
        public Boolean IsBrowserWindowLoadedEvent
        {
            get;
            set;
        }

        /// <summary>
        /// <para>ファイル名の編集が可能な状態かを表す。</para>
        /// </summary>
        public Boolean CanNameEditMode
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Selectedイベントを上げたのかどうか</para><br />
        /// <code>TimeManager.Instance.SetHandleTentativeSelect</code><br />
        /// <para>を行うためにつかう。</para>
        /// </summary>
        public Boolean HasRaisedSelectedEventByAddressExpand
        {
            get;
            set;
        }

        /// <summary>
        /// <para>プロパティ更新のバインドがかかった
        /// (setがかかったが、useCase_PropertyUpdateを実行してはいけない場合)のかどうか。</para>
        /// </summary>
        public Boolean IsPropertyUpdating
        {
            get;
            set;
        }

        /// <summary>
        /// <para>プレビューのキャンセルが可能か呼び出し順で不能となっているか判断するフラグ。</para>
        /// <br /> TRUE : キャンセル可能
        /// <br /> FALSE: キャンセル不能
        /// </summary>
        /// <remarks>
        /// ダイアログ系の表示時や閉じる時に用いる。
        /// ダイアログ表示ルートか閉じるルートのどちらか先に入った方だけが
        /// 表示,閉じるを実施できる。
        /// ※ただし、ダイアログ表示キーワード及びダイアログ閉じるキーワードのみ
        ///    実施する。
        ///    Ex) 表示ルート時でキーワード以外(Mixを含む)のルートが入って来た場合は
        ///        キャンセルを許可する。
        ///        閉じるルート時でキーワード以外(Mixを含む)のルートが入って来た場合は
        ///        キャンセルを不許可とし、リザーブにいれ、キーワード処理の完了を待つ。
        /// </remarks>
        public Boolean CanPreviewCancel
        {
            get;
            set;
        }

        /// <summary>
        /// <para>サーチ中かどうか</para>
        /// </summary>
        public Boolean IsSearchWindowShowing
        {
            get;
            set;
        }

        /// <summary>
        /// <para>サーチ中のウィンドウ</para>
        /// </summary>
        public IDtBrowserWindow SearchWindow
        {
            // Nothing here keeps this in step with IsSearchWindowShowing. Both must be set by the
            // caller.
            get;
            set;
        }

        /// <summary>
        /// <para>ファイルリスト領域に表示されているドロップアイテム</para>
        /// </summary>
        public IList<IDtViewItemInfo> FileListViewDropItems { get; private set; }

        /// <summary>
        /// <para>Iweファイルを含む形でドラッグするかどうか</para>
        /// </summary>
        public Boolean IsIncludeIweAtDrag
        {
            get;
            set;
        }

        /// <summary>
        /// <para>イメージウェアファイルの非強調表示を行うかどうか。</para>
        /// </summary>
        public Boolean IsUnEmphasisFiles
        {
            get;
            set;
        }

        /// <summary>
        /// <para>ドロップ(領域外からの)処理IweUnEmphasis付きの処理結果</para>
        /// </summary>
        public CDtResultData OuterDropResult { get; set; }

        /// <summary>
        /// <para>ドロップリスト</para>
        /// </summary>
        public StringCollection FileDropList { get; private set; }

        /// <summary>
        /// サマリー情報を使用するか
        /// </summary>
        public Boolean UseSummary
        {
            get;
            set;
        }

        /// <summary>
        /// <para>受け取ったドロップエフェクトを保存。<br />
        /// ドロップ完了後のUIに対するエフェスト付加時に使用する。(OLEの制限)</para>
        /// </summary>
        public DragDropEffects FeedBackEffects
        {
            get;
            set;
        }

        /// <summary>
        /// <para>ドラッグ＆ドロップ時のキー状態</para>
        /// </summary>
        public DragDropKeyStates DragDropKeyStates { get; set; }

        /// <summary>
        /// <para>ドラッグ中のマウスカーソルの状態</para>
        /// </summary>
        public DtMouseCursorProcessTypes MouseCursorProcessType { get; set; }

        /// <summary>
        /// <para>PDF結合時のマウスカーソルの状態</para>
        /// </summary>
        public Boolean IsChangePdfUniteCursor { get; set; }

        /// <summary>
        /// <para>番号シートで使用するxmlファイルの保存先パス</para>
        /// </summary>
        public String ReplyNumberXmlPath { get; set; } = string.Empty;


        /// <summary>
        /// <para>常に変更を可能にする。</para>
        /// </summary>
        public CDtLogicStatus()
        {
            // Only these two flags start as true. The other flags start false, the enums start at
            // their zero value, the lists start null and ReplyNumberXmlPath starts empty.
            CanNameEditMode = true;
            CanPreviewCancel = true;
        }

        /// <summary>
        /// <para>ドロップアイテムをセットする。</para>
        /// </summary>
        /// <param name="i_dropItems">ドロップアイテム</param>
        public void SetFileListViewDropItems(IList<IDtViewItemInfo> i_dropItems)
        {
            // The list is stored by reference without a copy, so later changes by the caller show
            // through. Passing null clears it.
            FileListViewDropItems = i_dropItems;
        }

        /// <summary>
        /// <para>ドロップのファイルパスをセットする。</para>
        /// </summary>
        /// <param name="i_dropList">ドロップファイル</param>
        public void SetFileDropList(StringCollection i_dropList)
        {
            // The collection is stored by reference without a copy. Passing null clears it.
            FileDropList = i_dropList;
        }
    }
}
