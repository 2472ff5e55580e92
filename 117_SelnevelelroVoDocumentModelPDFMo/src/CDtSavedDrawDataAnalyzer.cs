/*
 * Turns saved graphic-annotation data held in a MemoryStream into a string through
 * CDtConvertDrawData, and removes the temporary image folder afterwards. Callers set DrawData, and
 * optionally CompatibleVersion and IsImageDevelopment, then call GetDrawDataString. That call
 * creates a temporary folder, records its path and has the converter write into it. Reset later
 * deletes that folder's files, the folder itself, and its parent if nothing else is left there.
 * ConvertAnnotationPosition stands apart and only records the converter's vanished-image flag.
 * Each conversion call makes and disposes its own converter.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Security.Permissions;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// <para> Description: Load object and analyze object from MemoryStream which
    /// has data that is Graphic annotations information. </para>
    /// </summary>
    public class CDtSavedDrawDataAnalyzer
	{
		private MemoryStream m_drawData = null;
		private const string s_pathSuffix = "elroVo\\Editor\\Annotation";

		/// <summary>
		/// Defaults to true, which selects Convert. When false, only the XAML from GetXaml is
		/// returned.
		/// </summary>
		private bool m_isImageDevelopment = true;
		private string m_temporaryPath;
		private bool m_imagePathVanished;

		public CDtSavedDrawDataAnalyzer()
		{
			this.m_drawData = null;
		}

		/// <summary>
		/// MemoryStream Data
		/// </summary>
		public MemoryStream DrawData
		{
			get { return this.m_drawData; }
			set { this.m_drawData = value; }
		}

		/// <summary>
		/// Draw Data's Version
		/// </summary>
		public string CompatibleVersion { get; set; }

		/// <summary>
		/// Flag of image saving
		/// </summary>
		public bool IsImageDevelopment
		{
			get { return this.m_isImageDevelopment; }
			set { this.m_isImageDevelopment = value; }
		}

		/// <summary>
		/// 利用者が図形をWord文書に貼った際に、画像名に利用者が指定した空白文字列が含まれていると
		/// PDFの外部参照ファイル読み込み時のファイル名取得時に問題が発生する（GetFileNameで文字列
		/// が切取られてしまう）ため、画像名のスペースは「_」に置換して一時画像ファイルを作成する。
		/// </summary>
		public bool IsImagePathVanishedOnPage
		{
			get { return this.m_imagePathVanished; }
		}

		/// <summary>
		/// 画像吐出しフォルダ名
		/// </summary>
		public string TemporaryImagePath
		{
			get { return this.m_temporaryPath; }
		}

		/// <summary>
		/// MemoryStream 注釈情報記録画面の表示バッファを取得するメソッド
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public string GetDrawDataString()
		{
			// Throws InvalidOperationException when DrawData has not been set.
			if (m_drawData == null)
			{
				throw new InvalidOperationException();
			}

			CDtConvertDrawData convert = null;

			try
			{
				convert = new CDtConvertDrawData();

				// DrawData取得
				convert.DrawData = m_drawData;
				convert.CompatibleVersion = this.CompatibleVersion;
				// Each call creates a new folder and overwrites the recorded path, so Reset
				// removes only the most recent one.
				this.m_temporaryPath = CDtDataConvertCommon.MakeTemporaryFolder();
				convert.ImageSavePath = this.m_temporaryPath;

				if(!this.m_isImageDevelopment)
				{
					return convert.GetXaml();
				}else
				{
					return convert.Convert();
				}
			}
			finally
			{
				// The converter is disposed whether the conversion returns or throws. Anything
				// written to the temporary folder stays until Reset.
				convert.Dispose();
			}
		}


		/// <summary>
		/// Convert POS
		/// </summary>
		/// <param name="xamlData"></param>
		/// <param name="mediaBoxArea"></param>
		/// <returns></returns>
		public string ConvertAnnotationPosition(string xamlData, Rect mediaBoxArea, Rect cropBoxArea)
		{
			CDtConvertDrawData convert = null;
			string stbBuffer = null;

			try
			{
			    convert = new CDtConvertDrawData();
			    stbBuffer = convert.ConvertAnnotationPosition(xamlData, mediaBoxArea, cropBoxArea);
			    // Set only when the conversion returns; if it throws, the previous flag value is
			    // kept.
			    this.m_imagePathVanished = convert.IsImagePathVanishedOnPage;
			}
			finally
			{
				convert.Dispose();
			}
		    return stbBuffer;
		}

		/// <summary> Reset the Attribute. </summary>
		public void Reset()
		{
			// An IOException from any step ends cleanup silently, leaving whatever was not yet
			// deleted on disk.
			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(this.m_temporaryPath);
				foreach (FileInfo fi in dirInfo.GetFiles())
				{
					// Clearing read-only lets Delete remove the file. Setting Normal also drops
					// any other attributes the file had.
					if (FileAttributes.ReadOnly == (fi.Attributes & FileAttributes.ReadOnly))
					{
						// ReadOnly属性を除去
						fi.Attributes = FileAttributes.Normal;
					}
					// A file that cannot be deleted is skipped. The folder delete below then
					// throws IOException because the folder is not empty, and the outer catch
					// absorbs it.
					try
					{
					    fi.Delete();
					}
					catch (System.IO.IOException)
					{}
				}
				// This delete is not recursive, so any subfolder makes it fail. The parent folder
				// is removed only when it holds no files or folders at all, so other temporary
				// folders beside this one keep it in place.
				dirInfo.Delete();

				// 削除対象フォルダの親を確認
				if (0 == dirInfo.Parent.GetFileSystemInfos().Length)
				{
					// 親フォルダが空なら削除
					dirInfo.Parent.Delete();
				}
			}
			catch (System.IO.IOException)
			{}
		}
    }
}
