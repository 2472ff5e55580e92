using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker
{
	/// <summary>
	/// IDtAddAnnotationTracker
	/// </summary>
	internal interface IDtAddAnnotationTracker
	{
		/// <summary>
		/// AddAnnotaionType
		/// </summary>
		AnnotationTypes AddAnnotaionType { get; }

		/// <summary>
		/// 表示倍率
		/// </summary>
		double ViewScale
		{
			// Display magnification of the page view, the value the Japanese summary names.
			get;
			// Writable through the interface, so every implementer must accept a new scale from
			// callers holding only this contract.
			set;
		}

		/// <summary>
		/// Suppressプレビュー
		/// </summary>
		bool IsSuppressPreview { get; }

		/// <summary>
		/// 注釈設定を設定する
		/// </summary>
		/// <param name="i_settings">注釈設定</param>
		void SetDrawerSettings(CDtAbstractAnnotationSettings i_settings);

		/// <summary>
		/// 挿入ポイント取得
		/// </summary>
		PointCollection GetInsertionPoints();
	}
}
