/*
 * Records the outcome of one correction run for an image known only by its key: a status, the
 * correction method, an orientation angle and, when correction produced one, the output image. The
 * constructors chain so every instance starts from the private defaults (None status, None method,
 * angle 0, no output). The cancel form then sets key and status, and the result form also forces
 * Corrected status and stores the method and output. ClearOutputMemory releases that output, after
 * which HasImage is false and GetOutputMemory returns null.
 */
namespace Selnevel.elroVo.DocumentModel.ImageEdit {
	/// <summary>補正処理の結果、対象となった画像情報を保持するクラス.</summary>
	/// <remarks> いろんな画像情報を取り回すには複雑なので画像以外は画像Keyだけ持たせてImageSetから引っ張ってくる.</remarks>
	public class CDtCorrectResultData {
		private CDtCorrectImageData m_outputMemory;

		/// <summary>デフォルトコンストラクタ.</summary>
		private  CDtCorrectResultData() {
			ImageKey = null;
			this.Status = DtCorrectStatus.None;
			this.CorrectMethod = DtCorrectMethod.None;
			this.OrientationRotateAngle = 0;
			this.m_outputMemory = null;
		}

		/// <summary>補正キャンセル用コンストラクタ.</summary>
		/// <param name="i_imageKey">画像key</param>
		/// <param name="i_status">補正処理結果.</param>
		public  CDtCorrectResultData( object i_imageKey , DtCorrectStatus i_status )
			: this() {
			this.ImageKey = i_imageKey;
			this.Status = i_status;
		}

		/// <summary>補正結果用コンストラクタ.</summary>
		/// <param name="i_imageKey">画像key</param>
		/// <param name="i_executed">補正処理が行われたかどうか.</param>
		public  CDtCorrectResultData( object i_imageKey , DtCorrectMethod i_executed , CDtCorrectImageData i_outputMemory )
			: this( i_imageKey , DtCorrectStatus.Corrected ) {
			this.CorrectMethod = i_executed;
			this.m_outputMemory = i_outputMemory;
		}

		/// <summary>画像Key</summary>
		public object ImageKey { get; private set; }

		/// <summary>補正ステータス</summary>
		/// <remarks>補正対象外の時(一応)、キャンセルの時、Nativeの画像展開Thunderで画像展開失敗した時、
		/// 一画面(現在はTB2のみ)目の用紙方向補正が失敗した時、Nativeエラー時以外はCorrectedを設定する.</remarks>
		public DtCorrectStatus Status { get; private set; }

		/// <summary>補正方法.</summary>
		/// <remarks>補正処理中の各補正(現在は用紙方向補正のみ)で使用したアルゴリズムを格納する(補正処理が呼ばれた後に値が設定される).</remarks>
		public DtCorrectMethod CorrectMethod { get; private set; }

		/// <summary>GUIからの画像回転指示に加算する角度.</summary>
		/// <remarks>
		/// <para>補正処理中の各補正(現在は用紙方向補正のみ)で用紙方向の補正に使用した角度を格納する.</para>
		/// <para>画像のDPI補正をTB2の用紙方向補正のアルゴリズムを再利用して行っているがDPI補正時は0が入る(見られることを想定していないNativeの仕様ぽ).</para>
		/// </remarks>
		public int OrientationRotateAngle { get; set; }

		/// <summary>補正処理結果.</summary>
		/// <remarks>本クラスの使用者が補正結果を利用したかどうか知りたい時に使用する.</remarks>
		public bool HasImage {// Nativeの補正処理などで補正後画像の作成が失敗している状態ではfalseを返却.
			get {
				bool hasImage = false;
				// Both checks matter: a missing output object and an output object whose image is
				// empty both yield false.
				if ( null != this.m_outputMemory && this.m_outputMemory.HasImage ) hasImage = true;
				return hasImage;
			}
		}

		/// <summary>補正処理の結果、出力された生成画像を取得.</summary>
		public CDtCorrectImageData GetOutputMemory() {
			return this.m_outputMemory;
		}

		/// <summary>補正処理の結果、出力された生成画像を解放.</summary>
		public void ClearOutputMemory() {
			// Expects m_outputMemory to be non-null, which holds only after the result constructor
			// and before any earlier clear.
			this.m_outputMemory.ClearImage();
			this.m_outputMemory = null;
		}
	}
}
