/*
 * Renders one PDF page to a raster image file. CreateFile checks its arguments and resolution,
 * turns AutoColor into a concrete mode by asking the PDF accessor for the page's color type, then
 * asks DrawPdfPage for an image stream from the PDF library. A Monochrome page is converted to
 * 1-bit through WPF in CreateBitmapFrame and written with a BMP encoder; the other modes write the
 * stream's bytes unchanged. ColorFormat is shared state between these methods: CreateFile may
 * overwrite it for one call and restores it in finally, and the drawing and conversion steps read
 * it to choose grayscale drawing or black-and-white conversion. A static table, built lazily under
 * a lock, maps DtImageColorMode values to ColorMode.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;

using Selnevel.iW.Wrapper.CPDFL.Common;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// PDFからビットマップファイルを作成する動作クラス
	/// </summary>
	public class CDtBitmapCreator
	{
        #region メンバ定数

        /// <summary>
        /// 同期オブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        #endregion

        #region メンバ変数

        /// <summary>
        /// 出力画像の色数を設定する
        /// </summary>
        public enum ColorMode
		{
            /// <summary>
            /// カラー
            /// </summary>
            Color,

            /// <summary>
            /// グレースケール
            /// </summary>
			GrayScale,

            /// <summary>
            /// モノクロ
            /// </summary>
			Monochrome,

            /// <summary>
            /// 自動カラー（原稿判定でカラーモードを決める）
            /// </summary>
            AutoColor
		}

		/// <summary>
		/// 色数のデフォルト値を取得・設定する
		/// </summary>
		public ColorMode ColorFormat
		{
			// Read by DrawPdfPage and CreateBitmapFrame to choose how to draw and convert; during
			// AutoColor, CreateFile holds a detected mode here for the length of the call.
			get;
			set;
		}

		/// <summary>
		/// 解像度(X)のデフォルト値を取得・設定する
		/// </summary>
		public double DpiX
		{
			// CreateFile rejects values below 1 with InvalidOperationException; DrawPdfPage passes
			// the value to the renderer as a fixed-point resolution.
			get;
			set;
		}

		/// <summary>
		/// 解像度(Y)のデフォルト値を取得・設定する
		/// </summary>
		public double DpiY
		{
			get;
			set;
		}

		/// <summary>
		/// アノテーション描画有無を取得・設定する
		/// </summary>
		public bool IsAnnotationDrawing
		{
			// When false, both color detection and drawing add the flag that disables annotations,
			// so detection examines the same content that is drawn.
			get;
			set;
		}

        #endregion

		/// <summary>
		/// クラスの初期化を行う
		/// </summary>
		public CDtBitmapCreator()
		{
			try{

				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// Defaults: color output at 96 dpi on both axes, with annotations drawn.
				this.ColorFormat = ColorMode.Color;
				this.DpiX = 96.0;
				this.DpiY = 96.0;
				this.IsAnnotationDrawing = true;
			}
			finally{
				
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 現在のプロパティの値を文字列にして返します。
		/// </summary>
		/// <returns>プロパティの値をまとめた文字列</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}"				, base.ToString()); 
			builder.AppendFormat(CultureInfo.CurrentCulture, ", ColorFormat: {0}"		, this.ColorFormat); 	
			builder.AppendFormat(CultureInfo.CurrentCulture, ", DpiX: {0}"				, this.DpiX); 			
			builder.AppendFormat(CultureInfo.CurrentCulture, ", DpiY: {0}"				, this.DpiY);   
			builder.AppendFormat(CultureInfo.CurrentCulture, ", IsAnnotationDrawing: {0}"	, this.IsAnnotationDrawing); 
				
			return builder.ToString();
		}
		
		/// <summary>
		/// PDFからビットマップファイルを作成します
		/// </summary>
		/// <param name="i_bmpFilePath">ビットマップ(出力先)</param>
		/// <param name="i_pdfDocument">PDF(変換元)</param>
		/// <param name="i_targetPageNo">対象ページNo.</param>
		[SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
		public void CreateFile(string i_bmpFilePath, IDtPdfAccessor i_pdfDocument, int i_targetPageNo)
		{
			// Set only when an exception arrives after writing has started; finally uses it to
			// delete the possibly broken file.
			bool isErrorOccured = false;
			bool isWriteExecuted = false;
			// Saved so that a mode picked by AutoColor detection does not outlive this call.
			ColorMode originalColorMode = this.ColorFormat;
			
			try {

				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_bmpFilePath, i_pdfDocument, i_targetPageNo);		

				if (null == i_pdfDocument) {

					throw new ArgumentNullException("i_pdfDocument", "変換元PDFの指定がありません");
				}

				if (string.IsNullOrEmpty(i_bmpFilePath)) {

					throw new ArgumentException("TIFF出力先のパスが不正です", "i_bmpFilePath");
				}

				// Checked before any drawing: 0 or 0.5 fails, while 1 or 300 passes.
				if (this.DpiX < 1 || this.DpiY < 1) {

					throw new System.InvalidOperationException("解像度が不正です");
				}

				//カラーモードがAutoColorの場合は原稿を解析し、カラー種別を判定する
				if (ColorMode.AutoColor == this.ColorFormat) {
					//アノテーションを描画しないオプション
					IwControlFlags drawOptionFlags = IwControlFlags.DalviniaCFNone;
					if (!this.IsAnnotationDrawing) {
						drawOptionFlags |= IwControlFlags.DalviniaCFDisableDrawAnnotation;
					}
					// Black-and-white gives Monochrome and grayscale gives GrayScale; every other
					// color type, including ones not listed here, falls to Color.
					IwColorType colorType = i_pdfDocument.GetColorType(i_targetPageNo, drawOptionFlags);
					switch (colorType) {
						case IwColorType.ColorTypeBlackAndWhite:
							{
								//モノクロ
								this.ColorFormat = ColorMode.Monochrome;
							}
							break;
						case IwColorType.ColorTypeGrayscale:
							{
								//グレースケール
								this.ColorFormat = ColorMode.GrayScale;
							}
							break;
						default:
							{
								//カラー
								this.ColorFormat = ColorMode.Color;
							}
							break;
					}
				}

				// AutoColor must already be resolved, because DrawPdfPage reads ColorFormat to
				// decide whether to ask the library for grayscale drawing.
				using (MemoryStream bitMapImageMemoryStream = this.DrawPdfPage(i_pdfDocument, i_targetPageNo)) {

					// 描画がスキップされたページは出力しない
					if (null == bitMapImageMemoryStream) {

						// A null stream means DrawPdfPage suppressed library error 232; no file is
						// written, no error is reported, and finally still restores the color
						// mode.
						return;
					}

					// Only Monochrome is re-encoded; GrayScale was already drawn in gray by the
					// library, and Color needs no conversion.
					if (ColorMode.Monochrome == this.ColorFormat) {
						
						//二値化処理は出力サイズが大きくなる要因となるのでWPFを使用しています。
						BitmapFrame bitMapImageFrame = this.CreateBitmapFrame(bitMapImageMemoryStream);

						BmpBitmapEncoder bitMapEncoder = new BmpBitmapEncoder();
						bitMapEncoder.Frames.Add(bitMapImageFrame);

						//出力処理中に書き込み禁止になる事を防ぐ為、内容をクリアしながら出力処理を行っている
						using (FileStream bitmapFileStream = new FileStream(i_bmpFilePath, FileMode.Create, FileAccess.Write)) {
							
							//以下が実行された場合、長さ0の不正なデータが出力されている可能性がある
							isWriteExecuted = true;
							
							// The frame reads pixels from bitMapImageMemoryStream, which is still
							// open here inside the outer using block.
							bitMapEncoder.Save(bitmapFileStream);
						}
					}
					else {

						//要求されたフォーマットでの保存
						File.WriteAllBytes(i_bmpFilePath, bitMapImageMemoryStream.ToArray());
					
						// In this branch the flag is set only after WriteAllBytes returns, so an
						// exception thrown inside WriteAllBytes does not lead to deletion.
						isWriteExecuted = true;
					}
				}
			}
			catch (Exception ex) {
				
				CDtDefines.LOGGER.LogErrorException(ex);

				//ファイルの書き込みが行われていた場合、長さ0の不正なデータが出力されている可能性がある
				//発生した例外に労力を使うのはユーザー側に立った時に無駄なので、削除出来た場合は綺麗に処理する
				if (isWriteExecuted) {
					
					// Deletion is deferred to finally so that it also follows the color-mode
					// restore.
					isErrorOccured = true;
				}

				// Rethrows the original exception with its stack trace; finally still runs before
				// the caller sees it.
				throw;
			}
			finally {

				//戻り値用に一時的なモードに変更していた場合
				if (originalColorMode != this.ColorFormat) {

					// Example: ColorFormat is AutoColor, the page is detected as grayscale, it
					// becomes GrayScale for the drawing, and here it returns to AutoColor so the
					// next page is detected again.
					this.ColorFormat = originalColorMode;
				}

				if (isErrorOccured) {

					try {

						// Failures here are ignored so that the exception rethrown from catch is
						// the one that propagates.
						File.Delete(i_bmpFilePath);

					}
					catch (Exception) {

						//削除できない場合は諦める
					}
				}

				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);	
			}
			
		}

		/// <summary>
		/// PDFページをビットマップファイルへ変換する
		/// </summary>
		/// <param name="i_bitmapStream">PDFファイル</param>
		/// <returns>二値化されたイメージ情報</returns>
		public BitmapFrame CreateBitmapFrame(MemoryStream i_bitmapStream)
		{
			BitmapFrame newBitmap = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_bitmapStream);

				if (null == i_bitmapStream) {
					
					throw new ArgumentNullException("i_bitmapStream", "BITMAPメモリストリームの指定がありません");
				}

				// Decodes the drawn image; for every mode except Monochrome, this frame is
				// returned unchanged.
				newBitmap = BitmapFrame.Create(i_bitmapStream, BitmapCreateOptions.None, BitmapCacheOption.Default);

				//二値化形式へ変換
				if (this.ColorFormat == ColorMode.Monochrome)
				{
					FormatConvertedBitmap convertedBitmap = new FormatConvertedBitmap();
					convertedBitmap.BeginInit();
					convertedBitmap.Source = newBitmap;
					// BlackWhite is a 1-bit-per-pixel format, so each pixel ends up either black
					// or white.
					convertedBitmap.DestinationFormat = System.Windows.Media.PixelFormats.BlackWhite;
					convertedBitmap.EndInit();

					// Wraps the converted source in a new frame so it can be added to an encoder's
					// Frames collection.
					newBitmap = BitmapFrame.Create(convertedBitmap);
				}
			}
			catch (Exception ex)
			{ 
				CDtDefines.LOGGER.LogErrorException(ex);
				
				throw; 
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", newBitmap);
			}

			return newBitmap;
		}

		/// <summary>
		/// PDFページをビットマップイメージへ変換する
		/// </summary>
		/// <param name="i_pdfDocument">PDFファイル</param>
		/// <param name="i_targetPageNo">対象ページNo.</param>
		/// <returns>ビットマップメモリストリーム</returns>
		public MemoryStream DrawPdfPage(CDtPDFModelAccessor i_pdfDocument, int i_targetPageNo)
		{
			// Overload taking CDtPDFModelAccessor; its drawing setup and error handling match the
			// IDtPdfAccessor overload below.
			MemoryStream newBitmap = null;
			
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_pdfDocument, i_targetPageNo);
				
				if (null == i_pdfDocument) {
					
					throw new ArgumentNullException("i_pdfDocument", "描画するPDFの指定がありません");
				}

				CIwDrawingInfo drawingInfo = new CIwDrawingInfo();
				drawingInfo.TargetDC = IntPtr.Zero;
				drawingInfo.PageLeft = 0;
				drawingInfo.PageTop = 0;
				// Zoom is fixed at 1 and rotation at 0, so DpiX and DpiY are the only size inputs
				// set here.
				drawingInfo.Zoom = (IW_DALVINIA_FIXED)CIwTypeConverter.Int32ToFixed(1);
				drawingInfo.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(this.DpiX);
				drawingInfo.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(this.DpiY);
				drawingInfo.PageRotateAngle = CIwTypeConverter.Int32ToFixed(0);
				drawingInfo.ColorSettings = new CIwColorConversionSettings();
				drawingInfo.DrawingAreaCoordinate = IwCoordinateType.PdfUserCoordinate;
				drawingInfo.CallBackInfo = new CIwCallBackFuncInfo();
				drawingInfo.CancelEvent = null;
				drawingInfo.ControlFlags = IwControlFlags.DalviniaCFNone;

                //グレースケール画像保存
                if (this.ColorFormat == ColorMode.GrayScale)
				{
					// Monochrome sets no flag here; the page is drawn normally and reduced to
					// black and white afterwards in CreateBitmapFrame.
					drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDrawGrayScale;
				}
				//アノテーションを描画しないオプション
				if (!this.IsAnnotationDrawing)
				{
					drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDisableDrawAnnotation;
				}

				//描画を行う
				newBitmap = i_pdfDocument.GetPageImage(i_targetPageNo, drawingInfo);
			}
			catch (CIwAPIException apiExcep)
			{ 
				// Library out-of-memory failures become a standard OutOfMemoryException, with the
				// library exception kept as the inner exception.
				if (CDtPdflUtility.IsOutOfMemoryException(apiExcep))
                {
                    throw new OutOfMemoryException("メモリ不足が発生しました", apiExcep);                    
                }

				//エラーコード 232 は描画クラスが歪んだPDFファイルを無視して作成した時に発生する
				const int ERROR_DRAW_SKIP = 232;

				bool isSuppressedError = false;
				
				// Error 232 is logged and swallowed, leaving newBitmap null, which CreateFile
				// reads as a page to skip.
				if ((int)apiExcep.ErrorCode == ERROR_DRAW_SKIP)
				{
					//例外スキップする
					CDtDefines.LOGGER.LogErrorException(apiExcep);

					isSuppressedError = true;
				}
				
				//前文で生成をスキップしていない場合は引き続き処理を行わせる
				//致命的なエラーが発生していたかもしれないので、戻り値はnullにしている
				if (!isSuppressedError)
				{
					// Any other library error code is rethrown unchanged.
					throw;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", newBitmap);
			}

			return newBitmap;
		}

		/// <summary>
		/// PDFページをビットマップイメージへ変換する
		/// </summary>
		/// <param name="i_pdfDocument">PDFファイル</param>
		/// <param name="i_targetPageNo">対象ページNo.</param>
		/// <returns>ビットマップメモリストリーム</returns>
		public MemoryStream DrawPdfPage(IDtPdfAccessor i_pdfDocument, int i_targetPageNo)
		{
			// Overload used by CreateFile, since the static type of CreateFile's argument is
			// IDtPdfAccessor.
			MemoryStream newBitmap = null;
			
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_pdfDocument, i_targetPageNo);
				
				if (null == i_pdfDocument) {
					
					throw new ArgumentNullException("i_pdfDocument", "描画するPDFの指定がありません");
				}

				CIwDrawingInfo drawingInfo = new CIwDrawingInfo();
				drawingInfo.TargetDC = IntPtr.Zero;
				drawingInfo.PageLeft = 0;
				drawingInfo.PageTop = 0;
				drawingInfo.Zoom = (IW_DALVINIA_FIXED)CIwTypeConverter.Int32ToFixed(1);
				drawingInfo.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(this.DpiX);
				drawingInfo.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(this.DpiY);
				drawingInfo.PageRotateAngle = CIwTypeConverter.Int32ToFixed(0);
				drawingInfo.ColorSettings = new CIwColorConversionSettings();
				drawingInfo.DrawingAreaCoordinate = IwCoordinateType.PdfUserCoordinate;
				drawingInfo.CallBackInfo = new CIwCallBackFuncInfo();
				drawingInfo.CancelEvent = null;
				drawingInfo.ControlFlags = IwControlFlags.DalviniaCFNone;

				//グレースケール画像保存
				if (this.ColorFormat == ColorMode.GrayScale)
				{
					drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDrawGrayScale;
				}
				//アノテーションを描画しないオプション
				if (!this.IsAnnotationDrawing)
				{
					drawingInfo.ControlFlags |= IwControlFlags.DalviniaCFDisableDrawAnnotation;
				}

				//描画を行う
				newBitmap = i_pdfDocument.GetPageImage(i_targetPageNo, drawingInfo);
			}
			catch (CIwAPIException apiExcep)
			{ 
				if (CDtPdflUtility.IsOutOfMemoryException(apiExcep))
				{
					throw new OutOfMemoryException("メモリ不足が発生しました", apiExcep);
				}
				
				//エラーコード 232 は描画クラスが歪んだPDFファイルを無視して作成した時に発生する
				const int ERROR_DRAW_SKIP = 232;

				bool isSuppressedError = false;
				
				if ((int)apiExcep.ErrorCode == ERROR_DRAW_SKIP)
				{
					//例外スキップする
					CDtDefines.LOGGER.LogErrorException(apiExcep);

					isSuppressedError = true;
				}
				
				//前文で生成をスキップしていない場合は引き続き処理を行わせる
				//致命的なエラーが発生していたかもしれないので、戻り値はnullにしている
				if (!isSuppressedError)
				{
					throw;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", newBitmap);
			}

			return newBitmap;
		}

		/// <summary>
		/// ビットマップ出力設定のカラーモードをBitmapCreator.ColorModeに変換する
		/// </summary>
		/// <param name="i_myMode">ビットマップ出力設定のカラーモード</param>
		/// <returns>変換後のカラーモード</returns>
		public static CDtBitmapCreator.ColorMode ConvertToBitmapCreatorColorMode(DtImageColorMode i_myMode)
		{
			// Builds the table if needed, then looks the value up under the same lock; a value
			// missing from the table is logged as a warning and gives Color.
			ColorMode cnvMode = ColorMode.Color;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_myMode);

				initalizeBitmapColorModeMappingTable();

				// Shares s_lockObject with the table builder, so a lookup never runs while the
				// table is being filled.
				lock (s_lockObject)
				{
					if (false == s_tableImageColorModeToBitmapColorMode.TryGetValue(i_myMode, out cnvMode))
					{
						//未知の色数です
						CDtDefines.LOGGER.LogWarning("[{0}] does not exit in s_tableImageColorModeToBitmapColorMode.", i_myMode);
						// A failed TryGetValue sets cnvMode to default(ColorMode), which is Color
						// as the first member; the explicit assignment keeps the fallback visible.
						cnvMode = ColorMode.Color;
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", cnvMode);
			}

			return cnvMode;
		}

		#region プライベートメンバ関数
		
		/// <summary>
		/// イメージカラーモードからビットマップカラーモードへの変換テーブルを作成する
		/// </summary>
		private static void initalizeBitmapColorModeMappingTable()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				lock (s_lockObject)
				{
					// Checked under the lock, so only the first caller builds the table; it holds
					// four entries, one per DtImageColorMode value listed here.
					if (null == s_tableImageColorModeToBitmapColorMode)
					{
						s_tableImageColorModeToBitmapColorMode = new Dictionary<DtImageColorMode, ColorMode>();
						s_tableImageColorModeToBitmapColorMode.Add(DtImageColorMode.AutoColor, CDtBitmapCreator.ColorMode.AutoColor);
						s_tableImageColorModeToBitmapColorMode.Add(DtImageColorMode.Color, CDtBitmapCreator.ColorMode.Color);
						s_tableImageColorModeToBitmapColorMode.Add(DtImageColorMode.Monochrome, CDtBitmapCreator.ColorMode.Monochrome);
						s_tableImageColorModeToBitmapColorMode.Add(DtImageColorMode.GrayScale, CDtBitmapCreator.ColorMode.GrayScale);
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);

				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// BitmapOutputSettings::ColorModeからBitmapCreator::ColorMode
		/// </summary>
		private static Dictionary<DtImageColorMode, CDtBitmapCreator.ColorMode> s_tableImageColorModeToBitmapColorMode = null;

		#endregion
	}
}
