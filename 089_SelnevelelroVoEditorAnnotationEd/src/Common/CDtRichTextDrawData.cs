using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
	/// <summary>
	/// テキストの可変観測情報を保持する描画データ保持用のクラスです
	/// </summary>
	/// <remarks>リッチテキストの描画状態を保持するデータセットの生成を含んでいます</remarks>
	public class CDtRichTextDrawData
	{
		#region プロパティ

		/// <summary> 描画の前処理に使用する内部の行の描画クラスへの情報 </summary>
		public IList<DrawingVisual> LineVisualList
		{
			get
			{
				return m_lineVisualList;
			}
			private set
			{
				m_lineVisualList = value;
			}
		}

		/// <summary> 作用させる外接するRectを取得設定するプロパティです </summary>
		public Rect AnnotationRect
		{
			get
			{
				return m_annotationRect;
			}

			set
			{
				m_annotationRect = value;
			}
		}
		#endregion

		#region

		private IList<DrawingVisual> m_lineVisualList;
		#endregion

		#region 構築

		/// <summary>
		/// 既定のインスタンスを初期化します
		/// </summary>
		public CDtRichTextDrawData()
		{
		}

		/// <summary>
		/// 入力で指定された値を使用してインスタンスを初期化します
		/// </summary>
		/// <param name="i_lineVisualList"> Visual形式の各行情報 </param>
		/// <param name="i_rotateAngle">回転角度</param>
		/// <param name="i_opacity">描画の不透明度</param>
		/// <param name="i_annotationRect"> 注釈の外接するRect </param>
		public CDtRichTextDrawData(IList<DrawingVisual> i_lineVisualList, double i_rotateAngle, double i_opacity,
									Rect i_annotationRect)
		{
			LineVisualList = i_lineVisualList;
			m_rotateAngle = i_rotateAngle;
			m_opacity = i_opacity;
			m_annotationRect = i_annotationRect;
		}
		#endregion

		#region

		/// <summary>
		/// PDFの存在するテキスト出力用の情報リストを取得します
		/// </summary>
		/// <returns> <see cref="CDtPDFTextInfo"/>コレクションを返します </returns>
		public IList<CDtPDFTextInfo> GetTextInfoList()
		{
			// Both output lists are built together by a single analysis pass. Whichever getter
			// runs first fills both lists, and the results are cached from then on. Setting
			// AnnotationRect after the first call does not rebuild them.
			if (m_textDrawInfo == null) {
				AnalyzeLineVisual();
			}
			return m_textDrawInfo;
		}

		/// <summary>
		/// PDFの存在するテキスト下線線の描画用情報リストを取得します
		/// </summary>
		/// <returns><see cref="CDtTextOptionalLineInfo"/>のリストを返します</returns>
		public IList<CDtTextOptionalLineInfo> GetTextOptionalLineInfoList()
		{
			if (m_textOptionalLineInfoList == null) {
				AnalyzeLineVisual();
			}
			return m_textOptionalLineInfoList;
		}

		/// <summary>
		/// 文字列形式に変換
		/// </summary>
		/// <returns>オブジェクトを表わすstring</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "LineVisualList: {0}", LineVisualList);
		}
		#endregion

		#region プライベートメソッド

		/// <summary>
		/// 生成時に生成されている行ごとビジュアルを解析する
		/// </summary>
		private void AnalyzeLineVisual()
		{
			// テキスト情報用出力リスト初期化
			m_textDrawInfo = new List<CDtPDFTextInfo>();
			// テキスト下線(等)情報用出力リスト初期化
			m_textOptionalLineInfoList = new List<CDtTextOptionalLineInfo>();
			// 不透明度から透明度情報を生成
			double transparency = CDtDataConvertCommon.ConvertToTransparency(m_opacity);
            // The analyzer receives transparency, not opacity, so the conversion must happen
            // first. The rotation angle and bounding rect are the values held at the moment of the
            // first getter call. With the default constructor these are a null line list, 0
            // degrees, opacity 0 and Rect.Empty.
            CDtPDFRichTextInfoAnalyzer.AnalyzeLineVisual(m_lineVisualList, m_rotateAngle, transparency, m_annotationRect,
                             m_textDrawInfo, m_textOptionalLineInfoList);
		}
		#endregion

		#region プライベート変数
		/// <summary> テキスト下線(等)情報用出力リスト </summary>
		private IList<CDtTextOptionalLineInfo> m_textOptionalLineInfoList = null;
		/// <summary> テキスト情報用出力リスト </summary>
		private IList<CDtPDFTextInfo> m_textDrawInfo = null;

		/// <summary> 外接するRect </summary>
		private Rect m_annotationRect = Rect.Empty;

		/// <summary> 回転角度 </summary>
		private double m_rotateAngle = 0.0f;

		/// <summary> 描画の不透明度 </summary>
		private double m_opacity;

		#endregion
	}
}
