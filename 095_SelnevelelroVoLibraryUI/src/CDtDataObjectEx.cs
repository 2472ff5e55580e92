using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// CDtDataObjectExのファイルドラッグ情報
	/// </summary>
	public struct DtDataObjectExFileData
	{
		/// <summary>
		/// ファイルパス
		/// </summary>
		private string m_filePath;

		/// <summary>
		/// ファイルパス
		/// </summary>
		public string FilePath
		{
			get { return m_filePath; }
			set { m_filePath = value; }
		}

		/// <summary>
		/// 等価性を判断
		/// </summary>
		/// <param name="obj">判断したいインスタンス</param>
		/// <returns>true == インスタンスが等価 false == インスタンスが等価でない</returns>
		public override bool Equals(object obj)
		{
			// ValueType equality compares fields, so entries with the same FilePath (ordinal,
			// case-sensitive) are equal.
			return base.Equals(obj);
		}

		/// <summary>
		/// ハッシュ値取得
		/// </summary>
		/// <returns>このインスタンスのハッシュ値</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// 2つのデータが等価であるかどうか判断
		/// </summary>
		/// <param name="i_size1">1つ目のデータ</param>
		/// <param name="i_size2">2つ目のデータ</param>
		/// <returns>true == 等価 false == 等価でない</returns>
		public static bool operator ==(DtDataObjectExFileData i_size1, DtDataObjectExFileData i_size2)
		{
			// Both operators delegate to Equals so they always agree with it.
			return (i_size1.Equals(i_size2));
		}

		/// <summary>
		/// 2つのデータが等価でないかどうかを判断
		/// </summary>
		/// <param name="i_size1">1つ目のデータ</param>
		/// <param name="i_size2">2つ目のデータ</param>
		/// <returns>true == 等価でない false == 等価</returns>
		public static bool operator !=(DtDataObjectExFileData i_size1, DtDataObjectExFileData i_size2)
		{
			return !(i_size1.Equals(i_size2));
		}
	}

	/// <summary>
	/// ドラッグ＆ドロップの拡張
	/// </summary>
	public class CDtDataObjectEx : DataObject, System.Runtime.InteropServices.ComTypes.IDataObject, System.Windows.IDataObject
	{
		/// <summary>
		/// Cached after the first non-null result. A null result makes the next FileDrop request
		/// call the function again.
		/// </summary>
		private DtDataObjectExFileData[] m_fileDataList;
	        private Func<DtDataObjectExFileData[]> m_fileDataListGetFunc;
	        public Func<DtDataObjectExFileData[]> FileDataListGetFunc
	        {
            get { return m_fileDataListGetFunc; }
            set { m_fileDataListGetFunc = value; }
	        }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtDataObjectEx()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="m_fileDataListGetFunc">ドラッグするファイルのリストを取得する関数</param>
	        public CDtDataObjectEx(Func<DtDataObjectExFileData[]> m_fileDataListGetFunc)
		{
            FileDataListGetFunc = m_fileDataListGetFunc;
		}

		/// <summary>
		/// デフォルトの GetData の上書き
		/// </summary>
		/// <param name="format">DataObject形式の文字列</param>
		/// <param name="autoConvert">trueの場合、データを要求された形式に変換</param>
		/// <returns>指定された形式の形式であるデータ</returns>
		public override object GetData(string format, bool autoConvert)
		{
			// Format names match case-insensitively here.
			if (string.Compare(format, DataFormats.FileDrop, StringComparison.OrdinalIgnoreCase) == 0)
			{
        if (m_fileDataList == null && FileDataListGetFunc != null)
        {
          m_fileDataList = FileDataListGetFunc();
        }

				if (m_fileDataList != null)
				{
					StringCollection dropFileList = new StringCollection();
					foreach (DtDataObjectExFileData data in m_fileDataList)
					{
						dropFileList.Add(data.FilePath);
					}
					// Rebuilt and stored on every FileDrop request so that base.GetData below
					// returns it. Other formats pass straight through.
					this.SetFileDropList(dropFileList);
				}
			}

			return base.GetData(format, autoConvert);
		}

		/// <summary>
		/// デフォルトの SetData の上書き
		/// </summary>
		/// <param name="format">DataObject形式の文字列</param>
		/// <param name="data">フォーマットされるデータ</param>
		/// <param name="autoConvert">trueの場合、データを要求された形式に変換</param>
		public void SetData(string format, object data, bool autoConvert)
		{
			// Forwards to the base overload, whose parameter order puts autoConvert before data.
			base.SetData(format, autoConvert, data);
		}
	}
}
