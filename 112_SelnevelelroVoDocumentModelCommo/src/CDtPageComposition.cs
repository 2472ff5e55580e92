/*
 * Holds one page-layout part's ID, its page number in the document and its size, and serializes
 * them through ISerializable with named entries rather than default field serialization.
 * GetObjectData writes four entries. One of them repeats the size as a Rectangle at the origin
 * under the trim key. The protected constructor rebuilds an instance from whichever of those
 * entries are present. Copy and the copy constructor produce independent instances, since every
 * field is a value type. GetObjectData and Copy are virtual, so derived classes that add fields
 * can extend both paths.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
	/// <summary>
	///		頁レイアウトパーツ
	/// </summary>
	[System.Serializable()]
	public class CDtPageComposition : ISerializable
	{
        #region シリアライズ用のキー

        /// <summary>
        ///		IDのシリアライズ用キー
        /// </summary>
        protected const string SERIALIZABLE_ID_KEY = "_ID";

		/// <summary>
        ///		サイズのシリアライズ用キー
        /// </summary>
        protected const string SERIALIZABLE_SIZE_KEY = "_size";

        /// <summary>
        ///		トリムサイズのシリアライズ用キー
        /// </summary>
		protected const string SERIALIZABLE_TRIMED_SIZE_KEY = "_trimedSize";

		/// <summary>
        ///		ドキュメント上のページ番号のシリアライズ用キー
        /// </summary>
        protected const string SERIALIZABLE_DOCUMENT_PAGE_NO_KEY = "_documentPageNo";

        #endregion


        /// <summary>
        ///		ID
        /// </summary>
        [System.CLSCompliant(false)]
		protected uint _ID;

        /// <summary>
        ///		別ファイル出力ページのドキュメント上のページ番号（-1：設定対象外）
        /// </summary>
        [System.CLSCompliant(false)]
		protected int _documentPageNo = -1;

        /// <summary>
        ///		サイズ
        /// </summary>
        [System.CLSCompliant(false)]
		protected Size _size;

        /// <summary>
        ///		コンストラクタ
        /// </summary>
        public CDtPageComposition()
		{
			// The try/finally pairs the start and end log entries, so the end entry is written
			// even when a step throws.
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                _ID = 0;
				_documentPageNo = -1;
				_size = new Size();
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		///		コピーコンストラクタ
		/// </summary>
		/// <param name="i_pageComposition">コピー元のCDtPageCompositionのインスタンス</param>
		public CDtPageComposition(CDtPageComposition i_pageComposition)
		{
			// Unlike the other constructors this one writes no log entries; the three fields are
			// value types, so the new instance shares nothing with the source.
			if (i_pageComposition == null)
				throw new System.ArgumentNullException("i_pageComposition");
			this._ID = i_pageComposition._ID;
			this._documentPageNo = i_pageComposition._documentPageNo;
			this._size = i_pageComposition._size;
		}

		/// <summary>
		///		逆シリアライズ用のコンストラクタ
		/// </summary>
		/// <param name="i_serialzationInfo">シリアライズ情報を格納している SerializationInfo</param>
		/// <param name="i_context">シリアライズストリームに対して関連付けられているソースと宛先</param>
		protected CDtPageComposition(SerializationInfo i_serialzationInfo, StreamingContext i_context)
		{
			if (i_serialzationInfo == null)
				throw new System.ArgumentNullException("i_serialzationInfo");

			// Entries are enumerated rather than fetched by key because SerializationInfo.GetValue
			// throws when a name is absent. A stream lacking any of the four keys still loads, and
			// a missing field keeps its default: ID 0, page number -1 from the field initializer,
			// and an empty size.
			foreach (SerializationEntry entry in i_serialzationInfo)
			{
				switch (entry.Name)
				{
					// Only the rectangle's width and height are kept, so a stored Rectangle(10,
					// 20, 300, 400) becomes Size(300, 400). This key and the size key both write
					// _size, so the one enumerated later wins. Entries written by GetObjectData
					// carry the same width and height in both.
					case SERIALIZABLE_TRIMED_SIZE_KEY:
						Rectangle trimedSize = (Rectangle)i_serialzationInfo.GetValue(SERIALIZABLE_TRIMED_SIZE_KEY, typeof(Rectangle));
						_size = new Size(trimedSize.Width, trimedSize.Height);
						break;

					case SERIALIZABLE_SIZE_KEY:
						_size = (Size)i_serialzationInfo.GetValue(SERIALIZABLE_SIZE_KEY, typeof(Size));
						break;

					// GetUInt32 matches the uint that GetObjectData stores under this key.
					case SERIALIZABLE_ID_KEY:
						_ID = (uint)i_serialzationInfo.GetUInt32(SERIALIZABLE_ID_KEY);
						break;

					case SERIALIZABLE_DOCUMENT_PAGE_NO_KEY:
						_documentPageNo = (int)i_serialzationInfo.GetInt32(SERIALIZABLE_DOCUMENT_PAGE_NO_KEY);
						break;

					// Unknown entry names are ignored, so extra entries in the stream do not stop
					// loading.
					default:
						break;
				}
			}
		}

		/// <summary>
		///		シリアライズ情報を格納する為の<see cref="SerializationInfo"/>を設定する。
		///		GetObjectDataは、このオブジェクトのシリアライズ情報を設定するため、
		///		ISerializableインターフェースで必須です。
		///		このメソッドは、セキュリティ リンク要求が発生します。
		/// </summary>
		/// <param name="info"><see cref="SerializationInfo"/>シリアライズ情報を格納する為の<see cref="SerializationInfo"/>。</param>
		/// <param name="context"><see cref="StreamingContext"/>指定されたストリームのシリアライズとデシリアライズのバインド情報を提供するための<see cref="StreamingContext"/>。</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			try
			{
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                    "Argument1 = {0} : Argument2 = {1}", "SerializationInfo", "StreamingContext");

                if (info == null)
					throw new System.ArgumentNullException("info");

				// The ID is written as a uint, which the deserializing constructor reads back with
				// GetUInt32.
				info.AddValue(SERIALIZABLE_ID_KEY, _ID);
				info.AddValue(SERIALIZABLE_SIZE_KEY, this._size, typeof(Size));

                // OffLine Forms で Trim 機能を削除した
                // その為、Trim 用に使用していた情報は消したが上位バージョンの
                // iWDTで逆シリアライズが出来ない為以下を追加した。
                Rectangle trimedSize = new Rectangle(0, 0, this._size.Width, this._size.Height);
                // The rectangle is always placed at (0, 0), so its width and height equal the size
                // entry. For example, a size of 595×842 is written as Rectangle(0, 0, 595, 842).
                info.AddValue(SERIALIZABLE_TRIMED_SIZE_KEY, trimedSize);

                // A value of -1 is written as is, so a page without a document page number reads
                // back as -1.
                info.AddValue(SERIALIZABLE_DOCUMENT_PAGE_NO_KEY, this._documentPageNo);
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
        ///		ID
        /// </summary>
        [System.CLSCompliant(false)]
        public uint ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        ///		ドキュメント上のページ番号
        /// </summary>
        protected int DocumentPageNo
        {
            // Protected, so only derived classes read or change the document page number; ToString
            // also reports it.
            get { return _documentPageNo; }
            set { _documentPageNo = value; }
        }

        /// <summary>
        ///		サイズを取得／設定します。
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

		/// <summary>
		///		インスタンスをコピーして新たにインスタンスを作成します。
		/// </summary>
		/// <returns>作成されたインスタンス</returns>
		public virtual CDtPageComposition Copy()
		{
			CDtPageComposition newComposition = null;

			try
			{
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // This always builds a plain CDtPageComposition, so a derived class gets an
                // instance of its own type only by overriding Copy.
                newComposition = new CDtPageComposition(this);
			}
			finally
			{
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", newComposition);
			}
			return newComposition;
		}


        /// <summary>
        ///     このインスタンスのデバック表示를행합니다。
        /// </summary>
        /// 
        /// <returns>
        ///     시스팀으로서의 String 표현식입니다.
        /// </returns>
        public override string ToString()
        {
			string result = string.Empty;

			try
			{
				StringBuilder hint = new StringBuilder();
				// base.ToString yields the type's full name, so the text starts with it, followed
				// by the three field values.
				hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
				hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ID: {0}", ID);
				hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DocumentPageNo: {0}", DocumentPageNo);
				hint.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Size: {0}", Size);
				result = hint.ToString();
			}
			catch (System.Exception)
			{
				result = string.Empty;
				throw;
			}
			return result;
		}
    }
}
