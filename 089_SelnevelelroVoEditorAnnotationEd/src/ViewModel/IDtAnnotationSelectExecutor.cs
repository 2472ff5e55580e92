using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// IDtAnnotationSelectExecutor
	/// </summary>
	internal interface IDtAnnotationSelectExecutor
	{
		/// <summary>
		/// AnnotationSelectionCompleted
		/// </summary>
		event EventHandler<CDtAnnotationSelectionCompletedEventArgs> AnnotationSelectionCompleted;

		/// <summary>
		/// SelectedAnnotationChanged
		/// </summary>
		event EventHandler<CDtSelectedAnnotationChangedEventArgs> SelectedAnnotationChanged;

		/// <summary>
		/// 注釈選択BringIntoView
		/// </summary>
		event EventHandler<CDtBringIntoViewRequestedEventArgs> BringIntoViewRequested;

		#region 注釈選択

		/// <summary>
		/// 指定した注釈情報リストを選択する
		/// </summary>
		/// <param name="i_drawingInfoList">選択対象注釈リスト</param>
		/// <param name="i_groupMode">グループ注釈選択方法</param>
		/// <param name="i_raiseCompletedEvent">注釈選択完了イベントを発生させるかどうか</param>
		/// <param name="i_isAnnotationActive">注釈ON/OFF状態</param>
		/// <returns>注釈編集モードに変更できたかどうか</returns>
		bool Select( IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, DtGroupDrawingMode i_groupMode, bool i_raiseCompletedEvent, bool i_isAnnotationActive );

		/// <summary>
		/// 表示中のすべての注釈を選択する
		/// </summary>
		void SelectAll();

		/// <summary>
		/// 指定した矩形と重なる注釈を選択する
		/// </summary>
		/// <param name="i_rect">矩形</param>
		void SelectRect( Rect i_rect );

		/// <summary>
		/// クリックした位置にある注釈を選択する
		/// </summary>
		/// <param name="i_drawingInfoList">選択対象注釈リスト</param>
		/// <param name="i_modifierKeys">押されているキー情報</param>
		/// <param name="i_isDirectSelection">落下順選択全フラグ</param>
		/// <param name="i_isImmediately">即時選択するか</param>
		/// <returns>選択結果リスト</returns>
		IList<CDtSelectionResult> SelectWithMouseClick( IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, ModifierKeys i_modifierKeys, bool i_isDirectSelection, bool i_isImmediately );

		/// <summary>
		/// 選択予約状態になっている注釈のうち実際に選択可能な注釈を選択する
		/// </summary>
		/// <param name="i_isAnnotationActive">注釈ON/OFF状態</param>
		/// <param name="i_raisePageListUpdateEvent">PageList更新イベント発生させるかどうか</param>
		/// <returns>選択予約からの選択のときtrue</returns>
		bool ExecuteSelectionReservation( bool i_isAnnotationActive, bool i_raisePageListUpdateEvent );

		/// <summary>
		/// 表示中のすべての注釈の選択を解除する
		/// </summary>
		/// <param name="i_isCallRequest">注釈のON/OFFを操作要求するかどうか</param>
		void UnSelectAll( bool i_isCallRequest );

		/// <summary>
		/// 表示中の指定IDの注釈の選択を解除する
		/// </summary>
		/// <param name="i_id">注釈ID</param>
		void UnSelectAnnotation( uint i_id );

		/// <summary>
		/// 指定のグループを選択解除する
		/// </summary>
		/// <param name="i_groupID">グループID</param>
		/// <param name="i_isReserveOnly">選択予約解除のみかどうか</param>
		/// <returns>選択解除結果</returns>
		CDtSelectionResult UnSelectGroup( uint i_groupID, bool i_isReserveOnly );

		/// <summary>
		/// 選択済み注釈を更新する
		/// </summary>
		/// <param name="i_updateKey">更新区分</param>
		void UpdateSelectedAnnotation( DtUpdateSelecionKey i_updateKey );

		/// <summary>
		/// 注釈リサイズ終了時のBringIntoView
		/// </summary>
		/// <param name="i_searchMethod">ビュー表示方法</param>
		/// <param name="i_targetType">対象の種類</param>
		/// <param name="i_id">検索する注釈のID(0は無効)</param>
		/// <param name="i_trigger">トリガー</param>
		void BringIntoView( DtBringIntoViewSearchMethod i_searchMethod, DtTargetType i_targetType, uint i_id, DtBringIntoViewTrigger i_trigger );

		/// <summary>
		/// Bring into view at resized end
		/// </summary>
		/// <param name="i_searchMethod">ビュー表示方法</param>
		/// <param name="i_targetType">対象の種類</param>
		/// <param name="i_id">検索する注釈のID(0は無効)</param>
		/// <param name="i_trigger">トリガー</param>
		/// <param name="i_isExplicitDelay">明示的遅延処理オプションフラグ</param>
		void BringIntoView( DtBringIntoViewSearchMethod i_searchMethod, DtBringIntoViewTargets i_targetType, uint i_id, DtBringIntoViewTrigger i_trigger, bool i_isExplicitDelay );

		/// <summary>
		/// 選択中の指定IDの注釈のViewModelを返す
		/// </summary>
		/// <param name="i_annotationID">注釈ID</param>
		/// <returns>対象注釈</returns>
		CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModelFromID( uint i_annotationID );

		/// <summary>
		/// 選択中の指定IDのグループのViewModelを返す
		/// </summary>
		/// <param name="i_groupID">グループID</param>
		/// <returns>対象グループ</returns>
		CDtAnnotationGroupViewModel GetSelectedGroupViewModelFromID( uint i_groupID );

		/// <summary>
		/// 選択中の指定IDの注釈が所属するグループのViewModelを返す
		/// </summary>
		/// <param name="i_annotationID">注釈ID</param>
		/// <returns>対象グループ</returns>
		CDtAnnotationGroupViewModel GetSelectedGroupViewModelFromChildID( uint i_annotationID );

		/// <summary>
		/// 選択中のグループのViewModelListを返す
		/// </summary>
		/// <param name="i_exceptInnerSelect">グループ内の注釈選択を除外するかどうか</param>
		/// <returns>グループリスト</returns>
		IList<CDtAnnotationGroupViewModel> GetSelectedGroups( bool i_exceptInnerSelect );

		/// <summary>
		/// 最後に選択した注釈IDを保持する
		/// </summary>
		/// <param name="i_id">ID</param>
		void SetLastSelectedAnnotationID( uint i_id );

		/// <summary>
		/// 最後に選択した注釈ID取得
		/// </summary>
		/// <returns>ID</returns>
		uint GetLastSelectedAnnotationID();

		/// <summary>
		/// 選択中アイテムにグループ内注釈が含まれているかどうか
		/// </summary>
		/// <returns>含まれているかどうか</returns>
		bool IsGroupInnerSelect();

		/// <summary>
		/// 選択アイテムのタイプが全て同じかどうか
		/// 引数にグループの判定をするかどうかを指定できる
		/// </summary>
		/// <param name="i_includesGroup">グループの判定をするかどうか</param>
		/// <returns>全て同じタイプかどうか</returns>
		bool IsSameTypeSelected( bool i_includesGroup );

		/// <summary>
		/// 指定したタイプの注釈設定を取得する
		/// </summary>
		/// <param name="i_type">注釈のタイプ</param>
		CDtAbstractAnnotationSettings GetAnnotationSettings( AnnotationTypes i_type );

		/// <summary>
		/// 選択された注釈情報を返す
		/// </summary>
		/// <param name="i_includesGroup">グループの展開をするかどうか</param>
		/// <returns>注釈viewModelリスト</returns>
		IList<CDtAbstractAnnotationViewModel> GetSelectedAnnotations( bool i_includesGroup );

		/// <summary>
		/// 選択中の指定IDの注釈のViewModelを返す
		/// </summary>
		/// <param name="i_annotationID">注釈ID</param>
		/// <param name="i_includesGroup">グループに所属している注釈をグループの外側から取得するかどうか</param>
		/// <returns>対象注釈</returns>
		CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModel( uint i_annotationID, bool i_includesGroup );

		/// <summary>
		/// 選択中の指定IDの注釈が存在するかどうか
		/// </summary>
		/// <param name="i_id">注釈ID(Group,Popupも可)</param>
		/// <param name="i_includesGroup">グループに所属している注釈をグループの外側から取得するかどうか</param>
		/// <returns>存在するかどうか</returns>
		bool IsAnnotationSelected( uint i_id, bool i_includesGroup );

		/// <summary>
		/// 指定のグループが選択されているかどうかを取得する
		/// </summary>
		/// <param name="i_id">グループID</param>
		/// <returns>選択されているかどうか</returns>
		bool IsGroupSelected( uint i_id );
		#endregion

		#region タブインデックス
		/// <summary>
		/// タブインデックス順一般と最小タブインデックス保持を取得する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <returns>ViewModel</returns>
		CDtAbstractViewModel GetFirstTabIndexObject( int i_pageNumber );

		/// <summary>
		/// タブフォーカスで次に選択される注釈IDを返す
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_currentAnnotationID">現在の注釈ID</param>
		/// <param name="i_isForward">順方向かどうか</param>
		/// <returns>次タブインデックスのID</returns>
		uint GetNextTabFocusAnnotationID( int i_pageNumber, uint i_currentAnnotationID, bool i_isForward );

		/// <summary>
		/// タブフォーカスで次に選択される注釈IDを返す
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_currentGroupID">現在のグループID</param>
		/// <param name="i_isForward">順方向かどうか</param>
		/// <returns>次タブインデックスのID</returns>
		uint GetNextTabFocusAnnotationIDFromGroupID( int i_pageNumber, uint i_currentGroupID, bool i_isForward );
		#endregion
	}
}
