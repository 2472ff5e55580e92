/*
 * Work pane redraw information that extends the image update information with three flags: whether
 * the zoom must be recalculated, whether the composition changed, and whether the print settings
 * changed. One constructor copies an existing update record and adds the zoom flag, and ToString
 * appends the flags to the base text.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// ワークペインのView描画更新用情報
	/// </summary>
	internal class CDtWorkPaneUpdateInformation : CDtImageUpdateInformation
	{
		#region 公開プロパティ

		/// <summary>
		/// ズーム設定の再計算が必要か
		/// </summary>
		internal Boolean IsZoomCalculationNecessary { get; set; }

		/// <summary>
		/// Compositionが変更されたか
		/// </summary>
		internal Boolean IsCompositionChanged { get; set; }

		/// <summary>
		/// 印刷設定が変更されたか
		/// </summary>
		internal Boolean IsDocumentPrintSettingsChanged { get; set; }

		#endregion

		#region 公開メソッド - コンストラクタ/デストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CDtWorkPaneUpdateInformation()
			: base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_imageUpdateInformation">サムネイル更新情報</param>
		/// <param name="i_isZoomCalculationNecessary">ズーム設定の再計算が必要か</param>
		internal CDtWorkPaneUpdateInformation(CDtImageUpdateInformation i_imageUpdateInformation, Boolean i_isZoomCalculationNecessary)
			: base()
		{
			//プロパティのコピー
			this.CutoffImageNo = i_imageUpdateInformation.CutoffImageNo;
			// Copies the cutoff, effect and place values from the source record, so the source
			// must not be null.
			this.Effect = i_imageUpdateInformation.Effect;
			this.FirstPlace = i_imageUpdateInformation.FirstPlace;
			this.LastPlace = i_imageUpdateInformation.LastPlace;
			// The information list goes through SetInformationList rather than a property setter.
			this.SetInformationList(i_imageUpdateInformation.InformationList);

			// ズーム設定の再計算が必要か
			this.IsZoomCalculationNecessary = i_isZoomCalculationNecessary;

			// The composition and print-settings flags always start false here; callers set them
			// afterwards if needed.
			this.IsCompositionChanged = false;
			this.IsDocumentPrintSettingsChanged = false;
		}
		#endregion


		/// <summary>
		/// Builds the base description followed by the three flags, formatted with the current
		/// culture, for example "Base: ... IsZoomCalculationNecessary: True IsCompositionChanged:
		/// False ...".
		/// </summary>
		public override string ToString()
		{
			return
				 String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()) +
				 String.Format(CultureInfo.CurrentCulture, " IsZoomCalculationNecessary: {0}", this.IsZoomCalculationNecessary) +
				 String.Format(CultureInfo.CurrentCulture, " IsCompositionChanged: {0}", this.IsCompositionChanged) +
				 String.Format(CultureInfo.CurrentCulture, " IsDocumentPrintSettingsChanged: {0}", this.IsDocumentPrintSettingsChanged);
		}
	}
}
