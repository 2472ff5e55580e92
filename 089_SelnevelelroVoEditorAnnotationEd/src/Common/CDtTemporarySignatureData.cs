/*
 * Holds the state of one provisional seal placed on a page: its page index, stamp and annotation
 * identifiers, placement time, whether it was written at once, the image path, a copy of the seal
 * settings, the field rectangle and a certificate. The class only stores these values and dumps
 * them in ToString, with no checks between fields. It is marked not CLS-compliant because it
 * exposes uint identifiers.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
	/// <summary>
	/// 仮印影情報を保持する用データ用クラス
	/// </summary>
	[CLSCompliant(false)]
	public class CDtTemporarySignatureData
	{
		#region プロパティ
		/// <summary>
		/// 仮印影を置いたページ のページIndex情報
		/// </summary>
		public int PageIndex {get; set;}
		/// <summary>
		/// 仮印影を置いたページ に置いた 確定で書込みなしで書き戻すのに使用する書き戻し用TemporaryStampID
		/// </summary>
		public uint TemporaryStampID {get; set;}
		/// <summary>
		/// 仮印影番号
		/// </summary>
		public int ProvisionalSignatureID { get; set; }
		/// <summary>
		/// 確定で書込みの準備で使用する描画SettledAnnotationID
		/// </summary>
		public uint SettledAnnotationID { get; set; }
		/// <summary>
		/// 貼り付け日時
		/// </summary>
		public DateTime InsertTemporaryDateTime { get; set; }
		/// <summary>
		/// 仮印影を配置後即時に書き込まれたかどうか
		/// </summary>
		public bool IsSettledImmediately { get; set; }
		/// <summary>
		/// 画像ファイルの保存場所
		/// </summary>
		public string ESealImagePath { get; set; }
		/// <summary>
		///  仮印影に親の情報コピーを保持させておく接続用
		/// </summary>
		public CDtESealData ESealData { get; set; }
		/// <summary>
		/// 仮押印欄矩形情報
		/// </summary>
		public Rect FieldRect { get; set; }
		/// <summary>
		/// 電子署名時の文書証明用情報
		/// </summary>
		public X509Certificate2 X509Certificate { get; set; }
		#endregion プロパティ

		#region 公開メソッド
		/// <summary>
		/// 内容を出力する
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Prints every property in declaration order; ESealData and X509Certificate use their
			// own ToString, a null reference appends nothing, and the date is formatted with the
			// current culture.
			StringBuilder sb = new StringBuilder();
			sb.Append("PageIndex : ").Append(this.PageIndex);
			sb.Append(", TemporaryStampID : ").Append(this.TemporaryStampID);
			sb.Append(", ProvisionalSignatureID : ").Append(this.ProvisionalSignatureID);
			sb.Append(", SettledAnnotationID : ").Append(this.SettledAnnotationID);
			sb.Append(", InsertTemporaryDateTime : ").Append(this.InsertTemporaryDateTime);
			sb.Append(", IsSettledImmediately : ").Append(this.IsSettledImmediately);
			sb.Append(", ESealImagePath : ").Append(this.ESealImagePath);
			sb.Append(", ESealData : ").Append(this.ESealData);
			sb.Append(", FieldRect : ").Append(this.FieldRect);
			sb.Append(", X509Certificate : ").Append(this.X509Certificate);
			return sb.ToString();
		}
		#endregion 公開メソッド
	}
}
