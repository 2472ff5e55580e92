/*
 * Returns the image file extensions reported by the native codec library as a de-duplicated
 * collection, built on the first call and cached in a static field for later calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Selnevel.iW.Common.Library.Image
{
	/// <summary>
	/// 画像の情報を取得するクラス
	/// </summary>
	public static class CDtCodecInfo
	{
		#region プライベート変数
		private static Collection<string> s_Extensions;		//拡張子リスト
		#endregion

		#region 拡張子情報取得
		/// <summary>
		/// 拡張子情報取得
		/// </summary>
		/// <returns>拡張子リスト</returns>
		public static Collection<string> GetExtentions()
		{
			if (s_Extensions == null)
			{
				Collection<string> temp = new Collection<string>();

				//使用可能な拡張子を取得。
				uint pcExt = 4096;
				StringBuilder ext = new StringBuilder(checked((int)pcExt));
				uint pcSize = pcExt;
				NativeMethods.IwLib_GetCodecExtentions(ext, ref pcSize);
				// When the reported size differs from the 4096-character buffer, the buffer is
				// reallocated to that size and the call repeated.
				if (pcSize != pcExt)
				{
					ext = new StringBuilder(checked((int)pcSize));
					NativeMethods.IwLib_GetCodecExtentions(ext, ref pcSize);
				}

				//取得後、リスト化
				char[] splitChar = new char[] { ',' };
				// Split on commas; an empty entry is kept once like any other.
				string[] ss = ext.ToString().Split(splitChar);
				foreach (string s in ss)
				{
					if (!temp.Contains(s))
					{
						temp.Add(s);
					}
				}
				s_Extensions = temp;
			}
			return (s_Extensions);
		}
		#endregion
	}
}
