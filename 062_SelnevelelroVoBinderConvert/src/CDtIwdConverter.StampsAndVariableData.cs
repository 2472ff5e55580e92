/*
 * Converts stamp, font, colour-mode, variable-data and unit values read from an IWD file into the
 * binder's own model types. createTextStamp and createImageStamp build stamp objects, calling
 * small enum-mapping helpers and convertFontSettings for each IWD field. convertVariableData
 * extracts the embedded variable-data files and, when the data carries an embedded database, asks
 * the caller through event callbacks where to export it. It then gathers per-page field IDs, runs
 * the conversion, and writes the IDs back to the pages. The folder helpers share
 * m_variableIwdConvertFolder, so extraction must happen before export and before files are moved
 * out of it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Collections.ObjectModel;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert;

namespace Selnevel.elroVo.Binder.Convert {
    /// <summary>
    /// iwdファイルと相互に変換を行うクラスです。
    /// </summary>
    public partial class CDtIwdConverter {
		#region スタンプ情報変換関連メソッド

		/// <summary>
		/// テキストスタンプ情報の作成
		/// </summary>
		/// <param name="i_iwdTextStampObject">IWDテキストスタンプ情報</param>
		/// <returns>テキストスタンプ情報</returns>
		private CDtStampDataText createTextStamp(CDtPMWaterMarkText i_iwdTextStampObject)
		{
			// Stays null until construction, so the finally block logs null if anything before it
			// throws.
			CDtStampDataText returnValue = null;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}",new object[] { i_iwdTextStampObject});
				returnValue = new CDtStampDataText();

                // String.Copy throws on a null source, so the IWD stamp must carry a non-null Name
                // and Text.
                returnValue.Name = String.Copy(i_iwdTextStampObject.Name);
                returnValue.PositionX = i_iwdTextStampObject.Offset.X;
                returnValue.PositionY = i_iwdTextStampObject.Offset.Y;
                returnValue.Text = String.Copy(i_iwdTextStampObject.Text);
                // Kept only when the mapped angle type is Free; the switch below overwrites it for
                // the two fixed rotations.
                returnValue.Angle = i_iwdTextStampObject.FreeAngle;		//0～359

                // IWDスタンプ情報の回転状態がフリーアングル以外の場合は、フリーアングルと回転角度を差替える
                returnValue.AngleType = convertAnnotationObjectAngleType(i_iwdTextStampObject.AngleType);
                // IWD Right maps to RightUp and is rewritten to Free at 45, and IWD Left maps to
                // RightDown and becomes Free at 315. None and Free keep the IWD FreeAngle value as
                // read.
                switch (returnValue.AngleType) {
                    // 左に90°回転 ⇒ フリーアングル45°
                    case DtStampAngleType.RightUp:
                        returnValue.AngleType = DtStampAngleType.Free;
                        returnValue.Angle = 45;
                        break;
                    // 右に90°回転 ⇒ フリーアングル315°
                    case DtStampAngleType.RightDown:
                        returnValue.AngleType = DtStampAngleType.Free;
                        returnValue.Angle = 315;
                        break;
                    default:
                        break;
                }

                // Set by convertFontSettings when the stored font name began with '@', which marks
                // a vertical font whose layout the stamp cannot keep.
                bool lostVerticalFont = false;
				CDtFontSettings tmpStampFont = convertFontSettings(i_iwdTextStampObject.PMFont, out lostVerticalFont);
				/* 縦組みの場合ワーニング情報としてクライアントに渡す */
				if (lostVerticalFont) {
					// The raw name, with its '@', is what gets recorded, and it is recorded once
					// per distinct name so repeated stamps with the same font add one warning
					// entry. This branch is reached only when PMFont is non-null, because
					// convertFontSettings leaves the flag false for a null font.
					if (!m_iwdUnSupportedInformation.LostTextStampVerticalFontName.Contains(i_iwdTextStampObject.PMFont.FontName)) {
						m_iwdUnSupportedInformation.LostTextStampVerticalFontName.Add(String.Copy(i_iwdTextStampObject.PMFont.FontName));
					}
				}

				// A null result means the IWD stamp had no font object; the stamp then keeps its
				// default font fields.
				if (tmpStampFont != null) {
					returnValue.FontName = tmpStampFont.Font;
					returnValue.FontSize = tmpStampFont.Size;
					returnValue.FontStyle = tmpStampFont.Style;
					returnValue.FontColor = tmpStampFont.Color;
				}

				// Uses the same mapping as image stamps: None and Trans give 0, Inverse gives 50.
				returnValue.Transparent = convertAnnotationObjectEffect(i_iwdTextStampObject.Effect);
				returnValue.EncircleType = convertAnnotationObjectFrameStyle(i_iwdTextStampObject.FrameStyle);
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue});
			}
			return returnValue;
		}

		/// <summary>
		/// イメージスタンプ情報の作成
		/// </summary>
		/// <param name="i_iwdImageStampObject">IWDイメージスタンプ情報</param>
		/// <returns>イメージスタンプ情報</returns>
		private CDtStampDataImage createImageStamp(CDtPMWaterMarkImage i_iwdImageStampObject)
		{
			// Starts as null so the catch block knows whether there is a partly filled object to
			// dispose.
			CDtStampDataImage returnValue = null;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}", new object[] { i_iwdImageStampObject});
				returnValue = new CDtStampDataImage();

                // String.Copy requires non-null Name and SourceFilePath; a null throws and goes
                // through the catch below.
                returnValue.Name = String.Copy(i_iwdImageStampObject.Name);
                returnValue.PositionX = i_iwdImageStampObject.Offset.X;
                returnValue.PositionY = i_iwdImageStampObject.Offset.Y;
                returnValue.ImageFile = String.Copy(i_iwdImageStampObject.SourceFilePath);
                returnValue.ImageScaling = convertAnnotationObjectImageSizeType(
					i_iwdImageStampObject.ImageSizeType);
				// The zoom rate is copied whatever scaling type was chosen; only the Zoom type
				// maps to Free scaling.
				returnValue.Zoom = i_iwdImageStampObject.ImageZoomRate;

				returnValue.Transparent = convertAnnotationObjectEffect(
					i_iwdImageStampObject.Effect);
			} catch (Exception ex) {
				// Disposes the half-built stamp so that a failure partway through does not leave
				// it alive, then rethrows so the caller still sees the error.
				if (returnValue != null) {
					returnValue.Dispose();
					returnValue = null;
				}
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { returnValue});
			}
			return returnValue;
		}

		/// <summary>
		/// IWDの回転種類
		/// </summary>
		/// <param name="i_annotationObjectAngleType">IWD回転種類</param>
		/// <returns>回転種類</returns>
		private DtStampAngleType convertAnnotationObjectAngleType(DtPMAngleType i_annotationObjectAngleType)
		{
			// Returned unchanged for an unknown IWD value, after the default branch logs it.
			DtStampAngleType returnValue = DtStampAngleType.None;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}",new object[] { i_annotationObjectAngleType});

				// Right and Left are not passed through by name: Right becomes RightUp and Left
				// becomes RightDown. createTextStamp then turns both into free angles.
				switch (i_annotationObjectAngleType) {
					case DtPMAngleType.None:
						returnValue = DtStampAngleType.None;
						break;
					case DtPMAngleType.Free:
						returnValue = DtStampAngleType.Free;
						break;
					case DtPMAngleType.Right:
						returnValue = DtStampAngleType.RightUp;
						break;
					case DtPMAngleType.Left:
						returnValue = DtStampAngleType.RightDown;
						break;
					default:
						CDtDefines.LOGGER.LogComment(1U, "IWD内のスタンプ回転種類{0}が不正です",
							new object[] { i_annotationObjectAngleType });
						break;
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue});
			}
			return returnValue;

		}

		/// <summary>
		/// フォントスタイルの判別
		/// </summary>
		/// <param name="i_annotationObjectFontStyle">フォントスタイル</param>
		/// <returns>フォントスタイル</returns>
		private DtFontStyle convertAnnotationObjectFontStyle(DtPMFontStyle i_annotationObjectFontStyle)
		{
			// Unknown values fall back to Normal after being logged.
			DtFontStyle returnValue = DtFontStyle.Normal;

			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}",new object[] { i_annotationObjectFontStyle});

				switch (i_annotationObjectFontStyle) {
					case DtPMFontStyle.Normal:
						returnValue = DtFontStyle.Normal;
						break;
					case DtPMFontStyle.Bold:
						returnValue = DtFontStyle.Bold;
						break;
					case DtPMFontStyle.Italic:
						returnValue = DtFontStyle.Italic;
						break;
					// DtFontStyle is combined with bitwise OR here, so BoldItalic is expressed as
					// the two flags together rather than as a value of its own.
					case DtPMFontStyle.BoldItalic:
						returnValue = DtFontStyle.Bold;
						returnValue |= DtFontStyle.Italic;
						break;
					default:
						CDtDefines.LOGGER.LogComment(1U, "IWD内のフォントスタイル{0}が不正です",
							new object[] { i_annotationObjectFontStyle });
						break;
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue});
			}
			return returnValue;
		}

		/// <summary>
		/// 描画方法の判別
		/// </summary>
		/// <param name="i_annotationObjectEffect">スタンプの描画方法</param>
		/// <returns>透明度(0～100)</returns>
		private int convertAnnotationObjectEffect(DtPMEffect i_annotationObjectEffect)
		{
			// Unknown effects log and fall back to 0.
			int returnValue = 0;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}",new object[] { i_annotationObjectEffect});

				// The result is a transparency from 0 to 100. Both None and Trans give 0, so they
				// cannot be told apart after conversion; only Inverse yields a non-zero value.
				switch (i_annotationObjectEffect) {
					case DtPMEffect.None:
						returnValue = 0;
						break;
					case DtPMEffect.Trans:
						returnValue = 0;
						break;
					case DtPMEffect.Inverse:
						returnValue = 50;
						break;
					default:
						CDtDefines.LOGGER.LogComment(1U, "IWD内のスタンプの描画方法{0}が不正です",
							new object[] { i_annotationObjectEffect });
						break;
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue});
			}
			return returnValue;
		}

		/// <summary>
		/// 囲み種類の判別
		/// </summary>
		/// <param name="i_annotationObjectFrameStyle">囲み種類</param>
		/// <returns>囲み種類列挙子</returns>
		private DtStampEncircleType convertAnnotationObjectFrameStyle(DtPMFrameStyle i_annotationObjectFrameStyle)
		{
			// Unknown frame styles log and leave the stamp without a surround.
			DtStampEncircleType returnValue = DtStampEncircleType.None;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}",new object[] { i_annotationObjectFrameStyle});
				switch (i_annotationObjectFrameStyle) {
					case DtPMFrameStyle.None:
						returnValue = DtStampEncircleType.None;
						break;
					case DtPMFrameStyle.Rect:
						returnValue = DtStampEncircleType.Rectangle;
						break;
					case DtPMFrameStyle.Circle:
						returnValue = DtStampEncircleType.Circle;
						break;
					default:
						CDtDefines.LOGGER.LogComment(1U, "IWD内のスタンプの囲み種類{0}が不正です",
							new object[] { i_annotationObjectFrameStyle });
						break;
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue});
			}
			return returnValue;
		}

		/// <summary>
		/// 拡縮方法の判別
		/// </summary>
		/// <param name="i_annotationObjectImageSizeType">拡縮方法</param>
		/// <returns>拡縮方法列挙子</returns>
		private DtStampImageScaling convertAnnotationObjectImageSizeType(DtPMImageSizeType i_annotationObjectImageSizeType)
		{
			// FitPaper is both the Paper mapping and the fallback for unknown values.
			DtStampImageScaling returnValue = DtStampImageScaling.FitPaper;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0}",new object[] { i_annotationObjectImageSizeType});
				// Each IWD sizing mode maps one-to-one; Zoom becomes Free, which is the mode where
				// the ImageZoomRate copied by createImageStamp applies.
				switch (i_annotationObjectImageSizeType) {
					//ページに合わせて貼付
					case DtPMImageSizeType.Paper:
						returnValue = DtStampImageScaling.FitPaper;
						break;
					//実寸で貼付
					case DtPMImageSizeType.Actual:
						returnValue = DtStampImageScaling.Original;
						break;
					//タイリングして貼付
					case DtPMImageSizeType.Tiling:
						returnValue = DtStampImageScaling.CDtTiling;
						break;
					//ズーム率で貼付
					case DtPMImageSizeType.Zoom:
						returnValue = DtStampImageScaling.Free;
						break;
					default:
						CDtDefines.LOGGER.LogComment(1U, "IWD内のスタンプの拡縮方法{0}が不正です",
							new object[] { i_annotationObjectImageSizeType });
						break;
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue});
			}
			return returnValue;
		}

		/// <summary>
		/// フォント情報の取得(GetStampDataTextからフォント部分を抜き出してきた感じ)
		/// </summary>
		/// <param name="i_iwdFontSettings">An IWD font setting object.(PMStampInfoから見たときのiWDT「CDtPMFont」に相当)</param>
		/// <param name="o_lostVerticalFont">縦組みフォントの情報が失われた場合にtrueになる</param>
		/// <returns>フォント情報</returns>
		private CDtFontSettings convertFontSettings(CDtPMFont i_iwdFontSettings, out bool o_lostVerticalFont)
		{
			// Stays null when the IWD font object is null; callers treat that as "no font
			// settings".
			CDtFontSettings returnValueStampFont = null;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0} : Argument2 = {1}",new object[] { i_iwdFontSettings,"out Boolean io_lostVerticalFont"});

				// Assigned before the null check so the out parameter is set on every path,
				// including a null font.
				o_lostVerticalFont = false;
				if (i_iwdFontSettings != null) {
					// An empty name stays empty; lookup in the font manager is skipped for null or
					// empty names.
					string getFontName = "";
					if (!String.IsNullOrEmpty(i_iwdFontSettings.FontName)) {
						getFontName = String.Copy(i_iwdFontSettings.FontName);
						//縦フォントの先頭には@をつけて格納してあるので、
						//縦フォントの場合は@を取り除いて返す
						if (getFontName.IndexOf('@', 0) == 0) {
							// TrimStart removes every leading '@', not just one. For example,
							// "@Gothic" becomes "Gothic" and raises the lost-vertical flag.
							getFontName = getFontName.TrimStart('@');
							o_lostVerticalFont = true; /*縦組みは情報をなくす*/

						}

						/* フォント名を共通フォント管理DB上の英字表記に置き換える。
						 * 置き換えられない場合は変更せずスタンプ情報として返す。 */
						if (!CDtFontManager.IsInvariantCultureFontName(getFontName)) {
							// A CDtInvalidFontException from the lookup is swallowed, leaving the
							// IWD name as it was; any other exception type still propagates.
							try {
								getFontName = CDtFontManager.GetInvariantCultureFontName(getFontName);
							} catch (CDtInvalidFontException) {
								// 置き換えに失敗した場合は iwd 側の値を採用する。
							}
						}
					}

					// Colour is rebuilt channel by channel with alpha first. Color.FromArgb throws
					// if any channel falls outside 0 to 255.
					returnValueStampFont = new CDtFontSettings(
						getFontName,
						i_iwdFontSettings.FontSize,
						System.Drawing.Color.FromArgb((int)i_iwdFontSettings.FontColor.A,
						(int)i_iwdFontSettings.FontColor.R, (int)i_iwdFontSettings.FontColor.G,
						(int)i_iwdFontSettings.FontColor.B),
						convertAnnotationObjectFontStyle(i_iwdFontSettings.FontStyle));
				}
				
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValueStampFont});
			}
			return returnValueStampFont;
		}
		#endregion スタンプ情報変換関連メソッド

		#region 共通メソッド
		/// <summary>
		/// カラーモード変換
		/// </summary>
		/// <param name="i_iwdColorMode">IWDカラーモード</param>
		/// <returns>カラーモード</returns>
		private DtColorMode convertColorMode(byte i_iwdColorMode) {
			// Every byte other than 1 and 2 ends here as CDtDocument, including 3, and unlike the
			// stamp helpers this method does not log unknown values.
			DtColorMode returnValue = DtColorMode.CDtDocument;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0}", new object[] { i_iwdColorMode });
				switch (i_iwdColorMode){
					case 1:
						// カラー⇒カラー
						returnValue = DtColorMode.Color;
						break;
					case 2:
						// カラー⇒モノクロ
						returnValue = DtColorMode.Monochrome;
						break;
					case 3:
						// Auto(処理加工で利用されない指定のため「ドキュメントグループ設定に従う」として処理する)
						returnValue = DtColorMode.CDtDocument;
						break;
					default:
						break;
				}
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",
				new object[] { returnValue });
			}
			return returnValue;
		}
		#endregion 共通メソッド

		#region 可変情報
        #region フィールドIDが可変判定を行う場合にのみ利用

        /// <summary>
        /// 可変情報変換処理
        /// iWDファイルに含まれる可変情報ファイルを取り出し、iWD変換情報の可変情報変換処理を行う。
        /// </summary>
        /// <param name="i_eDocFile">iWDファイル情報</param>
        /// <param name="i_openIwdEventHandler">ファイルオープンのイベント用デリゲート</param>
        private void convertVariableData(CDtEDocFile i_eDocFile, EventHandler<CDtOpenIwdEventArgs> i_openIwdEventHandler) {
			// Together with convertExecuteSucceced, decides in the finally block whether the
			// export folder is deleted; both must be true for the folder to survive.
			bool execResult = false;
			bool convertExecuteSucceced = false;
			// Stays empty unless a folder was created; the cleanup then finds nothing to delete.
			string workExportFolder = String.Empty;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", new object[] { i_eDocFile, i_openIwdEventHandler });
				bool isOutputDBEnabled = false;
				CDtOpenIwdEventArgs openIwdEventArgs = null;
				// iWDファイルに可変情報が含まれる場合のみ変換処理を行う。
				if (m_binderFile.IsAvailableVariable) {
                    // 変換処理実行中のみ利用するフォルダに解凍する。
                    CDtVariableDataFile eDocVariableInfo = i_eDocFile.ExtractVariableDataFile(m_variableIwdConvertFolder);

                    // Only the first control file in the list is used to obtain the conversion
                    // object; without one, nothing else runs and execResult stays false.
                    if (eDocVariableInfo.ControlFileList.Count > 0) {
                        execResult = true;
                        // 可変情報有りの場合
                        string controlFile = Path.Combine(m_variableIwdConvertFolder, eDocVariableInfo.ControlFileList[0]);
                        CDtConvertExecute convertExeute = m_binderFile.GetVariableManagerInstance().
                            GetConvertExecute(controlFile);
                        bool isSupported = convertExeute.IsSupportedDB();
                        if (isSupported) {
            				// The database is exported only when the data is embedded. Otherwise
            				// isOutputDBEnabled stays false and only the field IDs are converted.
            				isOutputDBEnabled = convertExeute.IsDataEmbeded();

							if (isOutputDBEnabled) {
								bool isExportFolderCreated = false;
								openIwdEventArgs = new CDtOpenIwdEventArgs();
								openIwdEventArgs.EventType = DtOpenIwdEventType.CDtSelectFolder;
								// The handler answers through openIwdEventArgs: Result says
								// whether the user chose a folder, and ExportFolder holds it.
								i_openIwdEventHandler(this, openIwdEventArgs);
								// Loops until a folder is created or the user cancels. Each
								// PathTooLongException raises a fresh event, and that new args
								// object's Result decides whether another attempt is made.
								while (openIwdEventArgs.Result == true &&
									isExportFolderCreated == false) {
									try {
										workExportFolder = createExportVariableDBFolder(
											openIwdEventArgs.ExportFolder, eDocVariableInfo);
										isExportFolderCreated = true;
                                    } catch (PathTooLongException pe) {
                                        // パス長がエラーとなった場合、再度フォルダ選択を行わせる
                                        CDtDefines.LOGGER.LogErrorException(pe);
                                        openIwdEventArgs = new CDtOpenIwdEventArgs();
                                        openIwdEventArgs.EventType = DtOpenIwdEventType.CDtPathTooLoong;
                                        i_openIwdEventHandler(this, openIwdEventArgs);
                                    } catch (Exception var_ex) {
										CDtDefines.LOGGER.LogErrorException(var_ex);
										// Any other failure ends the whole conversion: with
										// execResult false, field-ID collection and conversion are
										// skipped, and the loop is left at once.
										execResult = false;
										// 作業用ディレクトリへのアクセスに失敗した旨のメッセージを表示する
										openIwdEventArgs = new CDtOpenIwdEventArgs();
										openIwdEventArgs.EventType = DtOpenIwdEventType.CDtBeDeniedExceptionOccur;
										i_openIwdEventHandler(this, openIwdEventArgs);
										break;
									}
								}
								// A cancelled folder choice only disables the export; the field-ID
								// conversion below still runs when execResult is true.
								if (!openIwdEventArgs.Result) {
									isOutputDBEnabled = false;
								}
							}
						} else {
							// データベースエンジンがインストールされていないため、エラーメッセージを出力する。
							openIwdEventArgs = new CDtOpenIwdEventArgs();
							// An unsupported database only disables the export. execResult stays
							// true, so the field IDs are still converted.
							openIwdEventArgs.EventType = DtOpenIwdEventType.CDtNotSupportedDB;
							i_openIwdEventHandler(this, openIwdEventArgs);
							// データベースは出力しない
							isOutputDBEnabled = false;
						}

						// 文書の取得
						if (execResult) {
							/* ページごとのフィールドIDを集める */
							int chaptersCount = ((CDtDocumentCompositionEditor)m_binderFile.EditDocument).GetChapterCount();
							// Keys are page numbers counted across all chapters. For chapters of 2
							// and 3 pages the keys run 0 to 4, and chapter 1, page 0 is key 2.
							Dictionary<int, Collection<string>> setFieldIds = 
								new Dictionary<int, Collection<string>>();
							int currentPageNumber = 0;
							for (int i = 0; i < chaptersCount; i++) {
								for (int j = 0;  j < ((CDtDocumentCompositionEditor)m_binderFile.EditDocument).GetPageCountInChapter(i); j++) {
									Collection<string> tmpPagePosToFieldID = new Collection<string>();
									IList<int> workVariableFieldIDs = i_eDocFile.GetVariableFieldIDList(i, j);
									foreach (int workFieldID in workVariableFieldIDs) {
										tmpPagePosToFieldID.Add(
											workFieldID.ToString(CultureInfo.InvariantCulture));
									}
									setFieldIds.Add(currentPageNumber, 
										new Collection<string>(tmpPagePosToFieldID));
									currentPageNumber++;
								}
							}
							// Set before the conversion runs; failure is signalled by clearing
							// execResult, which is what triggers folder deletion.
							convertExecuteSucceced = true;
							bool isControlFileConverted = false;
							try {
								if (isOutputDBEnabled) {
									/* 可変情報を変換し、データベースファイルとイメージを出力フォルダに出力する */
									convertExeute.ConvertData(setFieldIds, m_variableIwdConvertFolder,
										m_variableIwdConvertFolder, workExportFolder,
										Path.Combine(workExportFolder, VARIABLE_IWD_CONVERT_IMAGE_FOLDERNAME));
									// Set right after ConvertData returns, so Clear below is
									// called only when conversion output exists and a later step
									// failed.
									isControlFileConverted = true;
									// Moves the database and image files out of the work folder
									// before the completion event reports the folder to the
									// handler.
									exportVariableDBFile(workExportFolder, eDocVariableInfo);
									openIwdEventArgs = new CDtOpenIwdEventArgs();
									openIwdEventArgs.ExportFolder = workExportFolder;
									openIwdEventArgs.EventType = DtOpenIwdEventType.CDtExportVariableDBComplete;
									i_openIwdEventHandler(this, openIwdEventArgs);
								} else {
									// 可変情報の変換のみ行う
									convertExeute.ConvertData(setFieldIds);
								}
							} catch (OutOfMemoryException var_om) {
								CDtDefines.LOGGER.LogErrorException(var_om);
								// Out-of-memory is rethrown rather than turned into an event;
								// execResult is left unchanged on this path.
								throw;
							} catch (CDtAccessDBEngineNotFoundException var_ac) {
								CDtDefines.LOGGER.LogErrorException(var_ac);
								// データベース出力にエンジンが必要な場合、エンジン不足の情報を提示する。
								openIwdEventArgs = new CDtOpenIwdEventArgs();
								openIwdEventArgs.ExportFolder = workExportFolder;
								openIwdEventArgs.EventType = DtOpenIwdEventType.CDtAccessDBEngineNotFoundExceptionOccur;
								i_openIwdEventHandler(this, openIwdEventArgs);
								// フォルダを作成直後の場合、フォルダを掃除する。
								if (isControlFileConverted) {
									convertExeute.Clear();
								}
								// Clearing execResult skips the page update below and makes the
								// finally block delete the export folder.
								execResult = false;
							} catch (Exception var_ex) {
								CDtDefines.LOGGER.LogErrorException(var_ex);
								// 変換エラーの場合はiwd変換完了失敗のイベントを発行する
								openIwdEventArgs = new CDtOpenIwdEventArgs();
								openIwdEventArgs.ExportFolder = workExportFolder;
								openIwdEventArgs.EventType = DtOpenIwdEventType.CDtBeDeniedExceptionOccur;
								i_openIwdEventHandler(this, openIwdEventArgs);
								// フォルダを作成直後の場合、フォルダを掃除する。
								if (isControlFileConverted) {
									convertExeute.Clear();
								}
								execResult = false;
							}
							// 変換後の可変情報取得
							if (execResult) {

								// Pages are walked in the same chapter-then-page order used to
								// build the keys, so each counter value lands on the page it was
								// collected from. The dictionary handed to ConvertData is the one
								// read back here.
								currentPageNumber = 0;
								for (int i = 0; i < chaptersCount; i++) {
									for (int j = 0; j < ((CDtDocumentCompositionEditor)m_binderFile.EditDocument).GetPageCountInChapter(i); j++) {
										CDtPage workPage = ((CDtDocumentCompositionEditor)m_binderFile.EditDocument).GetPage(
											new CDtTreePosition(i, j)) as CDtPage;
										workPage.UpdateVariableFieldIDList(setFieldIds[currentPageNumber]);
										currentPageNumber++;
									}
								}
							}
						}
					}
				}
			} finally {
				// Runs on every exit, including early ones where the file had no variable data.
				if (!execResult || !convertExecuteSucceced) {
					// 出力フォルダを削除する。
					// (削除しきれない場合があるため再試行する)
					for (int i = 0; i < 2; ++i) {
						try {
							if(Directory.Exists(workExportFolder)) {
								Directory.Delete(workExportFolder, true);
								break;
							}
						} catch(Exception){
						}
						System.Threading.Thread.Sleep(50);
					}
				}
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}


		/// <summary>
		/// 可変情報のDBファイル関連を指定フォルダに移動する。
		/// </summary>
		/// <param name="i_exportFolder">変換先フォルダ</param>
		/// <param name="i_variableDataFile">可変情報データファイル</param>
		private void exportVariableDBFile(string i_exportFolder, CDtVariableDataFile i_variableDataFile) {
			// Requires the image subfolder to exist already; createExportVariableDBFolder makes
			// it.
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0} : Argument2 = {1}",new object[] { i_exportFolder, i_variableDataFile });

				// データベースファイルを出力フォルダに移動
				foreach (string workDBFile in i_variableDataFile.DataBaseFileList) {
					// Database files go first so that the directory listing below no longer sees
					// them and they are not moved again into the image folder. File.Move throws if
					// the target already exists.
					File.Move(
						Path.Combine(m_variableIwdConvertFolder, workDBFile),
						Path.Combine(i_exportFolder, workDBFile));
				}

				// イメージ情報を出力フォルダに移動
				string imageFolder = Path.Combine(i_exportFolder, VARIABLE_IWD_CONVERT_IMAGE_FOLDERNAME);
				// Everything left in the work folder except control files is treated as an image,
				// whether or not it appears in ImageFileList.
				string[] tmpworkFileNames = Directory.GetFiles(m_variableIwdConvertFolder);
				// 制御ファイル以外の、可変情報変換先フォルダに残っているファイルを
				// イメージフォルダに移動する。
				foreach (string workFileName in tmpworkFileNames) {
					string workStreamFileName = Path.GetFileName(workFileName);
					if (!i_variableDataFile.ControlFileList.Contains(workStreamFileName)) {
						File.Move(
							Path.Combine(m_variableIwdConvertFolder, workStreamFileName),
							Path.Combine(imageFolder, workStreamFileName));
					}
				}
			} catch (Exception var_ex) {
				CDtDefines.LOGGER.LogErrorException(var_ex);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

        /// <summary>
		/// マスク変換指定先のフォルダ作成
		/// </summary>
		/// <param name="i_exportRootFolder">出力先フォルダ</param>
		/// <param name="i_variableDataFile">可変情報データファイル</param>
		/// <returns>作成したフォルダのパス</returns>
		private string createExportVariableDBFolder(string i_exportRootFolder, CDtVariableDataFile i_variableDataFile) {
			// Logged by the finally block even when an exception is thrown, showing the last name
			// tried.
			string exportFolder = string.Empty;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, 
				"Argument1 = {0} : Argument2 = {1}",new object[] { i_exportRootFolder, i_variableDataFile });
				string exportBaseFolder = Path.Combine(i_exportRootFolder, VARIABLE_IWD_CONVERT_DATABASE_FOLDERNAME);
				// 取り出し先が存在している場合は取り出し先名を変える(存在しない名前が見つかるまで試行)
				bool isUnusedFolderFound = false;
				// Begins at 1 and is raised before first use, so the first alternative name is
				// suffixed (2). If "X" and "X(2)" exist, the result is "X(3)".
				ulong loops = 1;
				exportFolder = exportBaseFolder;
				while (!isUnusedFolderFound) {
					if (!Directory.Exists(exportFolder)) {
						isUnusedFolderFound = true;
					} else {
						loops++;
						exportFolder = string.Format(
							CultureInfo.InvariantCulture,
							"{0}({1})", exportBaseFolder,
							loops.ToString(CultureInfo.InvariantCulture));
					}
				}
				// 作成しようとしている図版フォルダのパスが247文字を超過する場合、エラー
				string testImageFolder = Path.Combine(exportFolder, VARIABLE_IWD_CONVERT_IMAGE_FOLDERNAME);
				// All length checks run before anything is created, so a PathTooLongException
				// leaves no folder behind and the caller can ask for another location.
				if (testImageFolder.Length > VARIABLE_IWD_MAX_FOLDER) {
					PathTooLongException ioe = new PathTooLongException();
					// The exception is logged here and again by the catch below before it is
					// rethrown.
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[2] { ioe.Message, ioe.InnerException });
					throw ioe;
				}
				// 制御ファイル/図版情報ファイルに含まれるファイルのパスが255文字を超過する場合はエラー
				foreach (string dbfile in i_variableDataFile.DataBaseFileList) {
					string testExportFile = Path.Combine(exportFolder, dbfile);
					if (testExportFile.Length > VARIABLE_IWD_MAX_PATH) {
						PathTooLongException ioe = new PathTooLongException();
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[2] { ioe.Message, ioe.InnerException });
						throw ioe;
					}
				}
				foreach (string imgFile in i_variableDataFile.ImageFileList) {
					string testExportFile = Path.Combine(testImageFolder, imgFile);
					// Leaves VARIABLE_IWD_MAX_IMAGE_EXTENSION characters of room beyond the listed
					// image name when comparing against VARIABLE_IWD_MAX_PATH.
					if ((testExportFile.Length + VARIABLE_IWD_MAX_IMAGE_EXTENSION) > VARIABLE_IWD_MAX_PATH) {
						PathTooLongException ioe = new PathTooLongException();
						CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[2] { ioe.Message, ioe.InnerException });
						throw ioe;
					}
				}
				// 変換先フォルダを作成する。
				Directory.CreateDirectory(exportFolder);
				// The image subfolder has to exist before ConvertData and exportVariableDBFile
				// write or move files into it.
				Directory.CreateDirectory(testImageFolder);
			} catch (Exception var_ex) {
				CDtDefines.LOGGER.LogErrorException(var_ex);
				throw;
			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { exportFolder });
			}
			return exportFolder;
		}
		#endregion フィールドIDが可変判定を行う場合にのみ利用
		#endregion 可変情報
		#region Unit変換
		/// <summary>
		/// iWD向けの値からFixedに変換する
		/// </summary>
		/// <param name="i_iwdAttributeValue">iWD値(1/100mm単位の値)</param>
		/// <returns>Ptに変換した値</returns>
		private static IW_DALVINIA_FIXED convertIwdAttributeValeToFixed(int i_iwdAttributeValue)
		{
			IW_DALVINIA_FIXED returnValue = (IW_DALVINIA_FIXED)0;
			try {
				// Static, so the type name comes from the reflected method instead of GetType().
				CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0}", new object[] { i_iwdAttributeValue }); 

				// The input is in hundredths of a millimetre and is divided by 100 as a double
				// first. For example, 2540 becomes 25.4 mm before MmToPt turns it into points.
				returnValue =
					(IW_DALVINIA_FIXED)CIwUnitConverter.MmToPt(
						((double)i_iwdAttributeValue) / 100);

			} finally {
				CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}",new object[] { returnValue });
			}
			return returnValue;
		}
		#endregion Unit変換
	}
}
