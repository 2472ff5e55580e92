using System.Windows;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
	/// <summary>
	/// IDtSignatureEditExecutor
	/// </summary>
	internal interface IDtSignatureEditExecutor
	{
		/// <summary>
		/// SettledSignatureWhenInsert
		/// </summary>
		bool IsSettledSignatureWhenInsert { get; set; }

		/// <summary>
		/// 仮置き電子印影を生成する
		/// </summary>
		/// <param name="i_startPoint">始点(ドキュメントビューの座標系)</param>
		/// <param name="i_endPoint">終点(ドキュメントビューの座標系)</param>
		void CreateTemporarySignature( Point i_startPoint, Point i_endPoint );

		/// <summary>
		/// 仮置き電子印影を確定する
		/// </summary>
		DtSettledSignatureResult SettledTemporarySignature();

		/// <summary>
		/// 仮置き電子印影を削除する
		/// </summary>
		void DeleteTemporaryESeal();
	}
}
