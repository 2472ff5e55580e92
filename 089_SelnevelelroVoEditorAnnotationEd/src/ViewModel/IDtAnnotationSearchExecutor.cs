using System;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// IDtAnnotationSearchExecutor
	/// </summary>
	internal interface IDtAnnotationSearchExecutor
	{
		/// <summary>
		/// 検索開始した際に発生するイベント
		/// </summary>
		event SearchStartedHandler SearchStarted;

		/// <summary>
		/// 完了した際に発生するイベント
		/// </summary>
		event SearchFinishedHandler SearchFinished;

		/// <summary>
		/// 検索進捗を更新する場合に発生するイベント
		/// </summary>
		event SearchProgressChangedHandler SearchProgressChanged;

		/// <summary>
		/// 検索対象が見つかった際に発生するイベント
		/// </summary>
		event SearchFoundHandler SearchFound;

		/// <summary>
		/// 原稿抽出対象が見つかったときに発生するイベント
		/// </summary>
		event EventHandler SearchFoundManuscriptEvent;

		/// <summary>
		/// 検索エンジンに渡す検索条件
		/// </summary>
		CDtSearchData SearchData { get; set; }

		/// <summary>
		/// 検索文字履歴データ
		/// </summary>
		ObservableCollection<string> SearchWordHistoryDataCollection { get; }

		/// <summary>
		/// 検索対象ワード検索実行
		/// </summary>
		void SearchWord();

		/// <summary>
		/// 検索対象ワード検索キャンセル
		/// </summary>
		/// <returns>キャンセルの可否</returns>
		bool SearchWordCancel();

		/// <summary>
		/// 検索指示可能かどうかを取得する
		/// </summary>
		/// <returns>検索指示できるかどうか</returns>
		bool CanSearchWord();

		/// <summary>
		/// 原稿検索のイベントを発生させる
		/// </summary>
		void CallSearchFoundManuscript();
	}
}
