using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// IDtAnnotationEditExecutor
	/// </summary>
	internal interface IDtAnnotationEditExecutor
	{
		/// <summary>
		/// IPropertyChangedNotify.PropertyChanged
		/// </summary>
		event PropertyChangedEventHandler PropertyChanged;

		#region シーケンス

		/// <summary>
		/// 連続挿入中かどうか
		/// </summary>
		bool IsInsertSequence { get; set; }

		/// <summary>
		/// 挿入中かどうか
		/// </summary>
		bool IsInsertTracking { get; set; }
		#endregion

		/// <summary>
		/// 注釈生成する
		/// </summary>
		/// <param name="i_points">注釈挿入位置</param>
		CDtAbstractAnnotationDrawingInfo CreateAnnotation( IList<Point> i_points );

		/// <summary>
		/// 原稿注釈生成
		/// </summary>
		/// <param name="i_addType">addAnnotationType</param>
		/// <param name="i_textSelection">テキスト選択情報</param>
		void CreateManuscriptAnnotation( AnnotationTypes i_addType, CDtTextSelectionPropertySettings i_textSelection );

		/// <summary>
		/// お気に入り注釈生成
		/// </summary>
		/// <param name="i_points">挿入位置</param>
		void CreateFavoriteAnnotation( IList<Point> i_points );

		#region 削除

		/// <summary>
		/// 注釈削除コマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanDeleteAnnotation();

		/// <summary>
		/// 注釈削除する
		/// </summary>
		void DeleteAnnotation();
		#endregion

		#region コピー・カット

		/// <summary>
		/// 注釈コピーコマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanCopyAnnotation();

		/// <summary>
		/// 注釈コピーする
		/// </summary>
		void CopyAnnotation();

		/// <summary>
		/// 注釈カットコマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanCutAnnotation();

		/// <summary>
		/// 注釈カットする
		/// </summary>
		void CutAnnotation();
		#endregion

		#region 貼り付け

		/// <summary>
		/// 注釈貼付けコマンドが実行できるかどうか
		/// </summary>
		/// <param name="i_dataFormat">クリップボードフォーマット</param>
		/// <returns>実行できるかどうか</returns>
		bool CanPasteAnnotation( DtHandlingDataFormats? i_dataFormat );

		/// <summary>
		/// 注釈貼付けする
		/// </summary>
		/// <param name="i_dataFormat">クリップボードフォーマット</param>
		void PasteAnnotation( DtHandlingDataFormats? i_dataFormat );

		/// <summary>
		/// 後続ページ貼付けコマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanSubsequentPagesPaste();

		/// <summary>
		/// 後続ページ貼付けする
		/// </summary>
		void SubsequentPagesPasteAnnotation();

		#endregion

		/// <summary>
		/// 注釈を複製する
		/// </summary>
		/// <param name="i_annotationViewModelList">アノテーションViewModelList</param>
		/// <param name="i_groupViewModelList">グループViewModelList</param>
		/// <param name="i_movedPosition">移動先位置</param>
		/// <param name="i_isSelect">複製した注釈を選択するかどうか</param>
		/// <param name="i_targetAnnotationID">対象注釈のID</param>
		void DuplicateAnnotation( IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, IList<CDtAnnotationGroupViewModel> i_groupViewModelList, Point i_movedPosition, bool i_isSelect, uint i_targetAnnotationID );

		#region 位置変更

		/// <summary>
		/// 注釈を複製する
		/// </summary>
		/// <param name="i_annotationViewModelList">アノテーションViewModelList</param>
		/// <param name="i_groupViewModelList">グループViewModelList</param>
		/// <param name="i_resizeHandleType">リサイズハンドルタイプ</param>
		/// <param name="i_resizedPosition">リサイズ先ポジション</param>
		/// <param name="i_ptCalloutPosition">コールアウト位置</param>
		/// <param name="i_isSelect">複製した注釈を選択するかどうか</param>
		/// <param name="i_targetAnnotationID">対象注釈のID</param>
		void DuplicateAnnotation( IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, IList<CDtAnnotationGroupViewModel> i_groupViewModelList, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition, List<Point> i_ptCalloutPosition, bool i_isSelect, uint i_targetAnnotationID );

		/// <summary>
		/// 注釈を移動する
		/// </summary>
		/// <param name="i_annotationViewModelList">移動対象アノテーションViewModelList</param>
		/// <param name="i_groupViewModelList">移動対象グループViewModelList</param> 
		/// <param name="i_movedPosition">移動先座標</param>
		/// <param name="i_isSelect">移動した注釈を選択するかどうか</param>
		/// <param name="i_targetAnnotationID">対象注釈のID</param>
		void MoveAnnotation( IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList, IList<CDtAnnotationGroupViewModel> i_groupViewModelList, Point i_movedPosition, bool i_isSelect, uint i_targetAnnotationID );

		/// <summary>
		/// ポップアップを移動する
		/// </summary>
		/// <param name="i_movedPopupID">移動対象ポップアップID</param>
		/// <param name="i_movedPosition">移動先座標</param>
		/// <param name="i_isSelect">移動したポップアップを選択するかどうか</param>
		void MovePopup( uint i_movedPopupID, Point i_movedPosition, bool i_isSelect );

		/// <summary>
		/// 注釈をリサイズ登録する
		/// </summary>
		/// <param name="i_targetViewModel">移動対象注釈</param>
		/// <param name="i_resizeHandleType">リサイズハンドルタイプ</param>
		/// <param name="i_resizedPosition">リサイズ先ポジション</param>
		void ResizeAnnotation( CDtAbstractAnnotationViewModel i_targetViewModel, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition );

		/// <summary>
		/// テキスト注釈をリサイズ登録する
		/// </summary>
		/// <param name="i_targetViewModel">移動対象注釈</param>
		/// <param name="i_resizeHandleType">リサイズハンドルタイプ</param>
		/// <param name="i_resizedPosition">リサイズ先ポジション</param>
		void ResizeTextAnnotation( CDtAbstractAnnotationViewModel i_targetViewModel, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition );

		/// <summary>
		/// コールアウト注釈をリサイズ登録する
		/// </summary>
		/// <param name="i_targetViewModel">移動対象注釈</param>
		/// <param name="i_resizeHandleType">リサイズハンドルタイプ</param>
		/// <param name="i_resizedPosition">リサイズ先ポジション</param>
		/// <param name="i_ptCalloutPosition">コールアウト位置</param> 
		void ResizeAnnotation( CDtAbstractAnnotationViewModel i_targetViewModel, DtResizeHandleType i_resizeHandleType, Point i_resizedPosition, List<Point> i_ptCalloutPosition );

		/// <summary>
		/// 注釈をリサイズ登録する
		/// </summary>
		/// <param name="i_targetViewModel">移動対象注釈</param>
		/// <param name="i_resizedVerteces">リサイズ先ポジション</param> 
		void ResizeAnnotation( CDtAbstractAnnotationViewModel i_targetViewModel, IList<Point> i_resizedVerteces );

		/// <summary>
		/// ポップアップをリサイズ登録する
		/// </summary>
		/// <param name="i_targetViewModel">移動対象注釈</param>
		/// <param name="i_resizedArea">リサイズ先 サイズ</param> 
		void ResizePopup( CDtAbstractAnnotationViewModel i_targetViewModel, Rect i_resizedArea );
		#endregion

		/// <summary>
		/// タグ配置を変更する
		/// </summary>
		/// <param name="i_targetAnnotationID">対象ID</param>
		/// <param name="i_changeAlignmentType">変更種別</param>
		void ChangeAnnotationAlignment( uint i_targetAnnotationID, DtAnnotationAlignment i_changeAlignmentType );

		/// <summary>
		/// タグ配置を変更することができるかどうか
		/// </summary>
		/// <returns>変更できるか</returns>
		bool CanChangeAnnotationAlignment();

		/// <summary>
		/// 表示順（最前面・最背面移動）変更
		/// </summary>
		/// <param name="i_targetAnnotationID">対象ID</param>
		/// <param name="i_changeOrderType">変更タイプ</param>
		/// <param name="i_errorCode">例外のエラーコード</param>
		void ChangeAnnotationOrder( uint i_targetAnnotationID, OrderType i_changeOrderType, string i_errorCode );

		/// <summary>
		/// 表示順変更要求コマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanChangeAnnotationOrder();

		#region グループ

		/// <summary>
		/// 注釈グループ化する
		/// </summary>
		void CreateAnnotationGroup();

		/// <summary>
		/// 注釈グループ化コマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanCreateAnnotationGroupExecute();

		/// <summary>
		/// 注釈グループ解除する
		/// </summary>
		void CancelAnnotationGroupExecute();

		/// <summary>
		/// 注釈グループ解除コマンドが実行できるかどうか
		/// </summary>
		/// <returns>実行できるかどうか</returns>
		bool CanCancelAnnotationGroupExecute();
		#endregion

		/// <summary>
		/// 注釈プロパティを設定する
		/// </summary>
		/// <param name="i_setProperty">設定するプロパティ</param>
		/// <param name="i_propertyType">注釈プロパティタイプ</param>
		void SetAnnotationPropertyData( object i_setProperty, DtAnnotationPropertyTypes i_propertyType );

		#region テキスト編集

		/// <summary>
		/// 注釈テキスト編集をする
		/// </summary>
		/// <param name="i_annotationID">注釈ID</param>
		/// <param name="i_isActive">アクティブかどうか</param>
		/// <param name="i_isUndo">Undo・Redoする操作かどうか</param>
		void SetAnnotationTextEdit( uint i_annotationID, bool i_isActive, bool i_isUndo );

		/// <summary>
		/// 選択された注釈のテキスト編集をする
		/// </summary>
		void SetSelectedAnnotationsTextEdit();

		/// <summary>
		/// ポップアップテキスト編集をする
		/// </summary>
		/// <param name="i_annotationID">注釈ID</param>
		/// <param name="i_isAnnotationActive">注釈がアクティブかどうか</param>
		/// <param name="i_isUndo">Undo・Redoする操作かどうか</param>
		void SetPopupTextEdit( uint i_annotationID, bool i_isAnnotationActive, bool i_isUndo );

		/// <summary>
		/// テキスト編集を開始する
		/// </summary>
		/// <param name="i_annotationID">編集を開始する注釈ID</param>
		/// <param name="i_caretIndex">キャレットの位置</param>
		bool StartTextEdit( uint i_annotationID, int i_caretIndex );

		/// <summary>
		/// テキスト編集を開始する
		/// </summary>
		/// <param name="i_annotationID">編集を開始する注釈ID</param>
		/// <param name="i_caretIndex">キャレットの位置</param>
		/// <param name="i_selectionStartIndex">選択開始インデックス</param>
		bool StartTextEdit( uint i_annotationID, int i_caretIndex, int i_selectionStartIndex );

		/// <summary>
		/// テキスト編集を終了する
		/// </summary>
		void DecideEditingText();
		#endregion

		/// <summary>
		/// 著者名を変更する
		/// </summary>
		void EditAuthorNameExecute();

		/// <summary>
		/// 著者名変更が実行できるか
		/// </summary>
		/// <returns>可否</returns>
		bool CanEditAuthorNameExecute();
	}
}
