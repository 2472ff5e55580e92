/*
 * Keeps the editor's settings in one XML document held in memory and writes it to Annotation.xml
 * in the neutral local application data folder. The SettingDataFile property loads that document
 * on first use; if the local file cannot be read it falls back to a shared default copy, or else
 * to a bare SettingData root. Each public method holds the same lock, reads or edits the document
 * and sets m_isEdited when it may have changed it. Palette entries are stored as one element per
 * annotation type under AnnotationPalette, and pane layout per editing mode under UIStatus.
 * Nothing is written to disk until SaveFile runs while m_isEdited is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
	/// <summary>環境情報設定クラス。</summary>
	[CLSCompliant(false)]
	public class CDtSettingData : IDtSettingData
	{
		/// <summary>環境情報ファイル名。</summary>
		private const string s_settingDataFileName = "Annotation.xml";

		/// <summary>環境情報ファイルフルパス。</summary>
		private readonly string m_settingDataFileFullPath;

		/// <summary>外部ファイルに情報を保存しているか否か。</summary>
		private bool m_isEdited;

		/// <summary>色コードテキスト書式コンバータ。</summary>
		private BrushConverter m_brushConverter;

		/// <summary>注釈情報XMLファイルデータ。</summary>
		private XmlDocument _settingDataFile;

		/// <summary>
		/// Guards the shared XmlDocument, m_isEdited and m_brushConverter. Each public method holds
		/// this lock for its whole body. The private helpers are reached only from inside those
		/// locked calls, so they take no lock of their own.
		/// </summary>
		private readonly object m_accessLockObject = new object();

		/// <summary>コンストラクタ。</summary>
		public CDtSettingData()
		{
			// Only the path is worked out here; the settings file itself is not opened until
			// SettingDataFile is first read.
			var settingsFolder = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
			this.m_settingDataFileFullPath = Path.Combine(settingsFolder, s_settingDataFileName);
		}

		/// <summary>ファイルへデータを保存します。</summary>
		/// <exception cref="Exception">ファイル保存処理に失敗した場合の例外。</exception>
		public void SaveFile()
		{
			lock (this.m_accessLockObject)
			{
				try
				{
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

					// Saving is skipped when nothing has changed since the document was loaded or
					// last saved. The flag is cleared only after CIwFile.Save returns, so if
					// saving throws the flag stays set and a later SaveFile call tries again.
					if (this.m_isEdited)
					{
						CIwFile.Save(this.SettingDataFile, this.m_settingDataFileFullPath);
						this.m_isEdited = false;
					}
				}
				catch (Exception e)
				{
					// The exception is logged and rethrown unchanged, so callers still see the
					// failure, and the finally block logs the method end either way.
					CDtDefines.LOGGER.LogErrorException(e);
					throw;
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>環境情報を読み込みます。</summary>
		/// <param name="tagInquiry">読み込み対象のタグ名。</param>
		/// <returns>読み込んだ文字列。見つからない場合はnull。</returns>
		public string Read(SettingDatas tagInquiry)
		{
			lock (this.m_accessLockObject)
			{
				string settingData = null;

				try
				{
					// GetElementsByTagName searches every descendant, so the first element with
					// the enum's name anywhere in the document is used, including one nested under
					// AnnotationPalette or UIStatus. When there is no such element the method
					// returns null.
					var elementList = this.SettingDataFile.GetElementsByTagName(tagInquiry.ToString());
					if (0 < elementList.Count)
					{
						settingData = elementList[0].InnerText;
					}
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				return settingData;
			}
		}

		/// <summary>環境情報を書き込みます。</summary>
		/// <param name="tagInquiry">書き込み対象のタグ名。</param>
		/// <param name="writeData">書き込むデータ。</param>
		public void Write(SettingDatas tagInquiry, string writeData)
		{
			lock (this.m_accessLockObject)
			{
				try
				{
					var elementList = this.SettingDataFile.GetElementsByTagName(tagInquiry.ToString());
					XmlNode targetNode;
					// A missing element is created directly under the document root, so a later
					// Read of the same tag finds it.
					if (elementList.Count == 0)
					{
						targetNode = this.SettingDataFile.CreateNode(XmlNodeType.Element, tagInquiry.ToString(), null);
						this.SettingDataFile.DocumentElement.AppendChild(targetNode);
					}
					else
					{
						targetNode = elementList[0];
					}

					// Empty or whitespace-only data is stored inside a CDATA section instead of as
					// plain text. Other text goes through InnerText, which escapes markup
					// characters such as < and &.
					if (string.IsNullOrWhiteSpace(writeData))
					{
						var cdata2Node = this.SettingDataFile.CreateCDataSection(writeData);
						targetNode.InnerXml = cdata2Node.OuterXml;
					}
					else
					{
						targetNode.InnerText = writeData;
					}
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					// The flag is set in finally, so even a write that threw marks the document as
					// edited for the next SaveFile.
					this.m_isEdited = true;
				}
			}
		}

		/// <summary>環境情報を削除します。</summary>
		/// <param name="tagInquiry">削除対象のタグ名。</param>
		public void RemoveData(SettingDatas tagInquiry)
		{
			lock (this.m_accessLockObject)
			{
				try
				{
					var elementList = this.SettingDataFile.GetElementsByTagName(tagInquiry.ToString());
					// Only the first matching element is removed, and any later duplicates with
					// the same tag stay. Nothing is thrown when the tag is absent.
					if (0 < elementList.Count)
					{
						var elementNode = elementList.Item(0);
						elementNode.ParentNode.RemoveChild(elementNode);
					}
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					// The document is marked as edited even when no element matched, so the next
					// SaveFile still writes the file.
					this.m_isEdited = true;
				}
			}
		}
		#region  注釈設定情報書き込み

		/// <summary>注釈情報設定ファイルにデータを書き込みます。</summary>
		/// <param name="i_type">設定対象の注釈タイプ。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		/// <exception cref="ArgumentNullException">i_annotationDataに設定されているnull。</exception>
		/// <exception cref="Exception">XMLへの書き込みに失敗した場合の例外。</exception>
		public void WriteAnnotationData(AnnotationTypes i_type, CDtAbstractAnnotationSettings i_annotationData)
		{
			lock (this.m_accessLockObject)
			{
				try
				{
					// Both arguments are logged before validation, so a null settings object still
					// shows up in the start log.
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_type, i_annotationData);

					if (i_annotationData == null)
					{
						throw new ArgumentNullException("i_annotationData");
					}

					// A type that differs from the settings object's own AnnotationType is ignored
					// without an error. The return still runs the finally block, so the document
					// is flagged as edited although nothing in it changed.
					if (i_type != i_annotationData.AnnotationType) return; // △注釈以外はスキップする

					var annotationPalettes = this.SettingDataFile.GetElementsByTagName(SettingDatas.AnnotationPalette.ToString());
					// The AnnotationPalette container is created under the root on first use. The
					// list is then fetched again so that Item(0) below returns the new element.
					if (annotationPalettes.Count == 0)
					{
						var anotationPaletteMakeNode = this.SettingDataFile.CreateElement(SettingDatas.AnnotationPalette.ToString());
						this.SettingDataFile.DocumentElement.AppendChild(anotationPaletteMakeNode);
						annotationPalettes = this.SettingDataFile.GetElementsByTagName(SettingDatas.AnnotationPalette.ToString());
					}

					var annotationPalette = annotationPalettes.Item(0) as XmlElement;

					// Every existing entry for this type is removed before the new one is added,
					// so repeated writes replace the entry instead of piling up copies that
					// ReadAnnotationData would never look past.
					eraseLastData(annotationPalette, i_type);

					// The new element is filled while still detached and is appended only after
					// its writer returns.
					var element = this.SettingDataFile.CreateElement(i_type.ToString());

					// Each writer casts the settings to the subclass it expects and returns
					// without writing anything if the cast fails. In that case, and for any type
					// not listed here, an empty element is still appended, and the read helpers
					// return null for it.
					switch (i_type)
					{
						case AnnotationTypes.TextBox:
						case AnnotationTypes.StickyNoteM:
						case AnnotationTypes.StickyNoteL: // △準備情報欄はテキストボックスと同じ仕様
							writeTextBoxData(element, i_annotationData);
							break;
						case AnnotationTypes.Ellipse:
							writeEllipseData(element, i_annotationData);
							break;
						case AnnotationTypes.MaskEllipse:
							writeMaskEllipseData(element, i_annotationData);
							break;
						case AnnotationTypes.RectAngle:
							writeRectangleData(element, i_annotationData);
							break;
						case AnnotationTypes.MaskRectAngle:
							writeMaskRectangleData(element, i_annotationData);
							break;
						case AnnotationTypes.Marker:
							writeMarkerData(element, i_annotationData);
							break;
						case AnnotationTypes.Polygon:
							writePolygonData(element, i_annotationData);
							break;
						case AnnotationTypes.Text:
							writeTextData(element, i_annotationData);
							break;
						case AnnotationTypes.Line: // △折れ線の仕様を採用
							writeLineData(element, i_annotationData);
							break;
						case AnnotationTypes.Polyline:
							writePolylineData(element, i_annotationData);
							break;
						case AnnotationTypes.Ink:
							writeInkData(element, i_annotationData);
							break;
						case AnnotationTypes.DateStamp:
							writeDateStampData(element, i_annotationData);
							break;
						case AnnotationTypes.TextMemo:
							writeTextMemoData(element, i_annotationData);
							break;
						case AnnotationTypes.Highlight:
							writeHighlightData(element, i_annotationData);
							break;
						case AnnotationTypes.Underline:
							writeUnderlineData(element, i_annotationData);
							break;
						case AnnotationTypes.Strikethrough:
							writeStrikethroughData(element, i_annotationData);
							break;
						case AnnotationTypes.TextNote:
							writeTextNoteData(element, i_annotationData);
							break;
						default:
							break;
					}

					// The entry goes at the end of the palette, after the old entries for this
					// type were erased.
					annotationPalette.AppendChild(element);
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					this.m_isEdited = true;
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}
		#endregion

		#region  UIステータスデータ書き込み

		/// <summary>UIステータス情報を設定ファイルに書き込みます。</summary>
		/// <param name="i_paneData">ペインの表示状態情報。</param>
		/// <exception cref="ArgumentNullException">i_paneDataに設定されているnull。</exception>
		/// <exception cref="Exception">XMLへの書き込みに失敗した場合の例外。</exception>
		public void WriteUIStatusData(IEnumerable<CDtAnnotationPaneData> i_paneData)
		{
			lock (this.m_accessLockObject)
			{
				try
				{
					CDtDefines.LOGGER.LogFunctionStart("CDtSettingData.WriteUIStatusData", "Argument1 = {0}", i_paneData);

					// A null sequence is logged and rejected before anything is created, but the
					// finally block still marks the document as edited.
					if (i_paneData == null)
					{
						CDtDefines.LOGGER.LogError("i_paneDataにnullは渡せません", i_paneData);
						throw new ArgumentNullException("i_paneData");
					}

					// The UIStatus container is created on first use in the same way as the
					// palette container.
					var uiStatuses = this.SettingDataFile.GetElementsByTagName(SettingDatas.UIStatus.ToString());
					if (uiStatuses.Count == 0)
					{
						var uiStatus = this.SettingDataFile.CreateElement(SettingDatas.UIStatus.ToString());
						this.SettingDataFile.DocumentElement.AppendChild(uiStatus);
						uiStatuses = this.SettingDataFile.GetElementsByTagName(SettingDatas.UIStatus.ToString());
					}

					var uiStatusNode = uiStatuses.Item(0) as XmlElement;

					foreach (var paneData in i_paneData)
					{
						var editingMode = paneData.EditingMode;
						// Only the annotation and signature editing modes are stored, and pane
						// data for any other mode in the sequence is skipped.
						// writeEditingModePaneData repeats this check.
						if (editingMode != SettingDatas.AnnotationEditMode && editingMode != SettingDatas.SignatureEditMode) continue; // △フォームエディットは情報を保持しない

						// Each stored mode replaces its previous node contents. Modes missing from
						// the sequence keep whatever was stored for them before.
						writeEditingModePaneData(uiStatusNode, paneData.EditingMode, paneData);
					}
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					this.m_isEdited = true;
					CDtDefines.LOGGER.LogFunctionEnd("CDtSettingData.WriteUIStatusData");
				}
			}
		}
		#endregion

		#region  注釈設定情報読み込み

		/// <summary>注釈情報設定ファイルからデータを取得する。</summary>
		/// <param name="i_type">取得対象の注釈タイプ。</param>
		/// <param name="i_baseData">基準となる注釈データ。</param>
		/// <returns>取得した注釈データ。指定した注釈タイプの設定情報がない場合はnullを返す。</returns>
		public CDtAbstractAnnotationSettings ReadAnnotationData(AnnotationTypes i_type, CDtAbstractAnnotationSettings i_baseData)
		{
			lock (this.m_accessLockObject)
			{
				CDtAbstractAnnotationSettings annotationData = null;

				try
				{
					// Logged before validation, the same way as in WriteAnnotationData.
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_type, i_baseData);

					if (i_baseData == null)
					{
						throw new ArgumentNullException("i_baseData");
					}

					// A mismatched type returns null without reading anything, where
					// WriteAnnotationData returns without a value.
					if (i_type != i_baseData.AnnotationType) return null; // △引数以外はスキップ

					var annotationPalettes = this.SettingDataFile.GetElementsByTagName(SettingDatas.AnnotationPalette.ToString());
					// When there is no palette, or no entry for the type, the result is null, so
					// callers have to keep their own defaults in that case.
					if (annotationPalettes.Count == 0) return null;

					var annotationData_Nodes = (annotationPalettes.Item(0) as XmlElement).GetElementsByTagName(i_type.ToString());
					if (annotationData_Nodes.Count == 0) return null;

					// ブラシ変換
					this.m_brushConverter = new BrushConverter();

					// palletSettingReadData uses m_brushConverter for every colour tag, so the
					// converter created above has to exist before any read helper runs. The result
					// starts as the caller's own object, and that object itself is returned for a
					// type not listed in the switch.
					annotationData = i_baseData;

					// Only the first entry for the type is read.
					var annotationDataNode = annotationData_Nodes.Item(0) as XmlElement;

					// Each read helper works on a clone of i_baseData, so the caller's object is
					// not changed. It returns null when the entry has no inner XML or the base is
					// not the subclass it expects. Otherwise, values that are missing or cannot be
					// parsed keep the base's value.
					switch (i_type)
					{
						case AnnotationTypes.TextBox:
						case AnnotationTypes.StickyNoteM:
						case AnnotationTypes.StickyNoteL: // △準備情報欄はテキストボックスと同じ仕様
							annotationData = readTextBoxData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Ellipse:
							annotationData = readEllipseData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.MaskEllipse:
							annotationData = readMaskEllipseData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.RectAngle:
							annotationData = readRectangleData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.MaskRectAngle:
							annotationData = readMaskRectangleData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Marker:
							annotationData = readMarkerData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Polygon:
							annotationData = readPolygonData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Text:
							annotationData = readTextData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Line: // △折れ線の仕様を採用
							annotationData = readLineData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Polyline:
							annotationData = readPolylineData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Ink:
							annotationData = readInkData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.DateStamp:
							annotationData = readDateStampData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.TextMemo:
							annotationData = readTextMemoTextBoxData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Highlight:
							annotationData = readHighlightData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Underline:
							annotationData = readUnderlineData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.Strikethrough:
							annotationData = readStrikethroughData(annotationDataNode, i_baseData);
							break;
						case AnnotationTypes.TextNote:
							annotationData = readTextNoteData(annotationDataNode, i_baseData);
							break;
						default:
							break;
					}
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					// The returned object is logged in finally, so a null result is visible in the
					// end log as well.
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", annotationData);
				}

				return annotationData;
			}
		}
		#endregion

		#region  UIステータスデータ読み込み

		/// <summary>UIステータス情報を設定ファイルから取得します。</summary>
		/// <returns>ペインの表示状態情報。ステータス情報が見つからない場合は空のリストを返す。</returns>
		public IList<CDtAnnotationPaneData> ReadUIStatusData()
		{
			lock (this.m_accessLockObject)
			{
				// The list is created before reading, so an absent UIStatus element gives an empty
				// list and never null.
				IList<CDtAnnotationPaneData> paneDatas = new List<CDtAnnotationPaneData>();

				try
				{
					CDtDefines.LOGGER.LogFunctionStart("CDtSettingData.ReadUIStatusData");

					var uiStatuses = this.SettingDataFile.GetElementsByTagName(SettingDatas.UIStatus.ToString());
					if (0 < uiStatuses.Count)
					{
						// △取得したステータスノード内の各値を自動生成して返す
						foreach (XmlElement item in (uiStatuses.Item(0) as XmlElement).ChildNodes)
						{
							// This initial value is only there for the out argument and TryParse
							// overwrites it.
							var editingMode = SettingDatas.AnnotationEditMode;
							// The child element's name selects the editing mode. A name that is
							// not a SettingDatas member fails to parse, and that child is skipped.
							var parseResult = Enum.TryParse(item.Name, out editingMode);

							// A name that does parse but is not one of the two stored modes, such
							// as a pane setting name, is skipped as well.
							if (parseResult && editingMode != SettingDatas.AnnotationEditMode && editingMode != SettingDatas.SignatureEditMode)
							{
								parseResult = false; // △解析したが、取得対象としたSettingDatasではなかった
							}

							if (parseResult)
							{
								bool? isNavigationPaneVisible = null;
								bool? isPropertyPaneVisible = null;
								double? navigationPaneWidth = null;

								bool isVisible = false;
								// readPaneData returns an empty string for a missing child, which
								// bool.TryParse rejects, so the value stays null. The writer
								// stores bool.ToString() text, for example True, and that parses
								// back to true.
								if (bool.TryParse(readPaneData(item, SettingDatas.IsNavigationPaneVisible), out isVisible))
								{
									isNavigationPaneVisible = isVisible;
								}

								if (bool.TryParse(readPaneData(item, SettingDatas.IsPropertyPaneVisible), out isVisible))
								{
									isPropertyPaneVisible = isVisible;
								}

								double width = 0;
								// Parsed with the invariant culture, which matches how
								// writeEditingModePaneData writes the width. For example 250.5
								// reads back as 250.5 in any locale, and the empty text written
								// for NaN fails to parse, so the width stays null. AllowThousands
								// also accepts 1,250 as 1250.
								if (double.TryParse(readPaneData(item, SettingDatas.NavigationPaneWidth), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out width))
								{
									navigationPaneWidth = width;
								}

								// Kept as text with no parsing, so a missing child gives an empty
								// string rather than null.
								var selectedNavigationTabID = readPaneData(item, SettingDatas.SelectedNavigationTabID);

								// Pane entries are added in the order their mode elements appear
								// under UIStatus.
								paneDatas.Add(new CDtAnnotationPaneData(editingMode, isNavigationPaneVisible, isPropertyPaneVisible, navigationPaneWidth, selectedNavigationTabID));
							}
						}
					}
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					CDtDefines.LOGGER.LogFunctionEnd("CDtSettingData.ReadUIStatuisData", "Return = {0}", paneDatas);
				}

				return paneDatas;
			}
		}
		#endregion

		#region 注釈設定情報削除

		/// <summary>設定ファイル内の注釈設定を削除します。</summary>
		/// <param name="type">削除対象の注釈タイプ。</param>
		public void RemoveAnnotationData(AnnotationTypes type)
		{
			lock (this.m_accessLockObject)
			{
				try
				{
					CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", type);

					// The palette container is created when it is missing, so a removal on a
					// document without one still adds an empty AnnotationPalette and marks the
					// file edited.
					var pletteNodes = this.SettingDataFile.GetElementsByTagName(SettingDatas.AnnotationPalette.ToString());
					if (pletteNodes.Count == 0)
					{
						var pletteMakeNode = this.SettingDataFile.CreateElement(SettingDatas.AnnotationPalette.ToString());
						this.SettingDataFile.DocumentElement.AppendChild(pletteMakeNode);
						pletteNodes = this.SettingDataFile.GetElementsByTagName(SettingDatas.AnnotationPalette.ToString());
					}

					var pletteNode = pletteNodes.Item(0) as XmlElement;

					// The same erase step used by WriteAnnotationData, here without adding a new
					// entry afterwards.
					eraseLastData(pletteNode, type);
				}
				catch (Exception cDtAbstractAnnotationEditorHandlerE)
				{
					CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
					throw;
				}
				finally
				{
					this.m_isEdited = true;
					CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				}
			}
		}
		#endregion

		#region 汎用

		/// <summary>外部ファイルから注釈情報パレット設定タグの値を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_tag">注釈情報パレット設定タグ。</param>
		/// <param name="i_defaultData">値の読み込みに失敗した場合の既定値。</param>
		/// <returns>外部ファイルから取得した値。読み込みに失敗した場合は既定値。</returns>
		private object palletSettingReadData(XmlElement i_annotationDataNode, AnnotationPaletteSettingTags i_tag, object i_defaultData)
		{
			// Starts as the fallback, so every path that fails or finds nothing returns the
			// caller's default unchanged.
			object readData = i_defaultData;

			try
			{
				// Searches the descendants of the type's element and takes the first one with the
				// tag name. Item(0) returns null when there is none.
				var value = i_annotationDataNode.GetElementsByTagName(i_tag.ToString()).Item(0);

				if (value == null)
				{
					// The Win32 font name is the one tag whose absence gives null instead of the
					// supplied default.
					if (i_tag == AnnotationPaletteSettingTags.Win32FontName)
					{
						// △Win32フォント名は、値が存在しない場合はnullを適用させる。
						readData = null;
					}

					return readData;
				}

				switch (i_tag)
				{
					case AnnotationPaletteSettingTags.FontFamily:
						// The family is built from the stored Source text, the same property
						// palletSettingWriteData writes.
						readData = new System.Windows.Media.FontFamily(value.InnerText);
						break;
					case AnnotationPaletteSettingTags.Win32FontName:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.FontStretch:
						readData = makeFontStretchFromString(value.InnerText);
						break;
					case AnnotationPaletteSettingTags.PtFontSize:
						// Numbers are parsed with the invariant culture to match the invariant
						// ToString used by the writer, so 10.5 stays 10.5 whatever the user's
						// locale. Text that is not a number throws FormatException, which is
						// caught below.
						readData = Convert.ToDouble(value.InnerText, CultureInfo.InvariantCulture);
						break;
					case AnnotationPaletteSettingTags.FontWeight:
						readData = makeFontWeightFromString(value.InnerText);
						break;
					case AnnotationPaletteSettingTags.FontStyle:
						// Exact, case-sensitive comparison with the names of the library's
						// FontStyles. Anything else, including an empty element, becomes Normal
						// rather than the default.
						if (value.InnerText.Equals(FontStyles.Italic.ToString()))
						{
							readData = FontStyles.Italic;
						}
						else if (value.InnerText.Equals(FontStyles.Oblique.ToString()))
						{
							readData = FontStyles.Oblique;
						}
						else
						{
							readData = FontStyles.Normal;
						}

						break;
					case AnnotationPaletteSettingTags.TextDecorations:
						// The stored name is compared exactly with each AnnotationTextDecollations
						// name, and at most one of the three branches can match. None, or any
						// unknown text, gives an empty collection instead of the default.
						var textDecollations = new TextDecorationCollection();
						if (value.InnerText.Equals(AnnotationTextDecollations.Underline.ToString()))
						{
							textDecollations.Add(TextDecorations.Underline);
						}

						if (value.InnerText.Equals(AnnotationTextDecollations.Strikethrough.ToString()))
						{
							textDecollations.Add(TextDecorations.Strikethrough);
						}

						if (value.InnerText.Equals(AnnotationTextDecollations.UnderlineStrikethrough.ToString()))
						{
							textDecollations.Add(TextDecorations.Underline);
							textDecollations.Add(TextDecorations.Strikethrough);
						}

						readData = textDecollations;
						break;
					case AnnotationPaletteSettingTags.Foreground:
						// Needs m_brushConverter, which ReadAnnotationData creates before any read
						// helper runs. Foreground, Stroke, Fill and FontColor all go through the
						// same conversion.
						readData = this.m_brushConverter.ConvertFromString(value.InnerText);
						break;
					case AnnotationPaletteSettingTags.Stroke:
						readData = this.m_brushConverter.ConvertFromString(value.InnerText);
						break;
					case AnnotationPaletteSettingTags.LineType:
						// Enum.Parse matches member names case-sensitively. An unknown name throws
						// ArgumentException, which is caught below, and the default is kept.
						readData = (LineTypes)Enum.Parse(typeof(LineTypes), value.InnerText);
						break;
					case AnnotationPaletteSettingTags.LineStrokeThickness:
						// The stored enum name is converted to its underlying number, which
						// indexes the table of thicknesses. For example, a member with value 1
						// gives 0.75 and a member with value 2 gives 3.
						var dict = (LineStrokeThicknesses)Enum.Parse(typeof(LineStrokeThicknesses), value.InnerText);
						double[] valueArray = { 0, 0.75, 3, 6 };
						readData = valueArray[Convert.ToInt32(dict, CultureInfo.InvariantCulture)];
						break;
					case AnnotationPaletteSettingTags.StrokeThickness:
						readData = Convert.ToDouble(value.InnerText, CultureInfo.InvariantCulture);
						break;
					case AnnotationPaletteSettingTags.Fill:
						readData = this.m_brushConverter.ConvertFromString(value.InnerText);
						break;
					case AnnotationPaletteSettingTags.LineStartType:
						readData = (LineEndTypes)Enum.Parse(typeof(LineEndTypes), value.InnerText);
						break;
					case AnnotationPaletteSettingTags.LineEndType:
						readData = (LineEndTypes)Enum.Parse(typeof(LineEndTypes), value.InnerText);
						break;
					case AnnotationPaletteSettingTags.Transparent:
						// Parsed as an integer with the invariant culture.
						readData = int.Parse(value.InnerText, CultureInfo.InvariantCulture);
						break;
					case AnnotationPaletteSettingTags.CalendarName:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.CalendarType:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.Culture:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.AMDesignator:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.PMDesignator:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.DateTimeFormat:
						readData = value.InnerText;
						break;
					case AnnotationPaletteSettingTags.TextAlignment:
						// The WPF TextAlignment enum, parsed by member name.
						readData = (TextAlignment)Enum.Parse(typeof(TextAlignment), value.InnerText);
						break;
					case AnnotationPaletteSettingTags.TextLineHeight:
						readData = Convert.ToDouble(value.InnerText, CultureInfo.InvariantCulture);
						break;
					case AnnotationPaletteSettingTags.FontColor:
						readData = this.m_brushConverter.ConvertFromString(value.InnerText);
						break;
					default:
						break;
				}
			}
			catch (ArgumentNullException cDtAbstractAnnotationEditorHandlerE)
			{
				// Only these parse and conversion failures are caught. Each one is logged and the
				// default is returned, so one bad tag does not stop the other tags from being
				// read. Any other exception type reaches the public caller's handler.
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
			catch (ArgumentException cDtAbstractAnnotationEditorHandlerE)
			{
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
			catch (OverflowException cDtAbstractAnnotationEditorHandlerE)
			{
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
			catch (FormatException cDtAbstractAnnotationEditorHandlerE)
			{
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
			catch (NotSupportedException cDtAbstractAnnotationEditorHandlerE)
			{
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}

			return readData;
		}

		/// <summary>外部ファイルから注釈情報パレット設定タグの値を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="io_textData">テキスト情報属性。</param>
		private void palletSettingReadTextData(XmlElement i_annotationDataNode, CDtTextPropertySettings io_textData)
		{
			// The object's current culture is saved here and restored in finally, so the object
			// leaves this method with the culture it came in with even when a read throws.
			CultureInfo defaultInfo = null;
			try
			{
				object data_Field = null;

				defaultInfo = io_textData.CultureInfo;

				var defaultData = new CDtTextPropertySettings();
				// While reading, the object's culture is switched to the one a freshly constructed
				// CDtTextPropertySettings has.
				io_textData.CultureInfo = defaultData.CultureInfo;

				// The font name is read first because CheckCollisionFontName chooses which branch
				// below sets up the font. A missing tag sets FontName to null.
				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Win32FontName, io_textData.FontName);
				string fontNameTmp = data_Field as string;
				io_textData.FontName = fontNameTmp;

				// When CheckCollisionFontName returns false, only style and weight are read and
				// the font name is kept; the family and stretch tags are ignored.
				if (!io_textData.CheckCollisionFontName())
				{
					// △フォント設定情報を使用する場合
					data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontStyle, io_textData.FontStyle);
					io_textData.FontStyle = (FontStyle)data_Field;

					data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontWeight, io_textData.FontWeight);
					io_textData.FontWeight = (FontWeight)data_Field;
				}
				else
				{
					// Otherwise the WPF family, style, weight and stretch are read, each
					// defaulting to the object's current value.
					data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontFamily, io_textData.FontFamily);
					var fontFamily = data_Field as FontFamily;

					data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontStyle, io_textData.FontStyle);
					var fontStyle = (FontStyle)data_Field;

					data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontWeight, io_textData.FontWeight);
					var fontWeight = (FontWeight)data_Field;

					data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontStretch, io_textData.FontStretch);
					var fontStretch = (FontStretch)data_Field;

					var typeFace = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
					// The four values read above are combined into one Typeface and passed to
					// SetWpfTypeFace.
					io_textData.SetWpfTypeFace(typeFace);

					// If FontName is empty after SetWpfTypeFace, the name read from the file is
					// put back together with the style and weight just parsed.
					if (string.IsNullOrEmpty(io_textData.FontName))
					{
						io_textData.FontName = fontNameTmp;
						io_textData.FontStyle = fontStyle;
						io_textData.FontWeight = fontWeight;
					}
				}

				// Size, decorations and colour are read on both branches, each defaulting to the
				// object's current value.
				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.PtFontSize, io_textData.FontSize);
				io_textData.FontSize = (double)data_Field;

				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextDecorations, io_textData.TextDecoration);
				TextDecorationCollection textDecoCollection = data_Field as TextDecorationCollection;
				io_textData.SetTextDecorationCollection(textDecoCollection);

				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.FontColor, io_textData.FontColor);
				// A brush that is not a SolidColorBrush becomes null through the as cast. The
				// callers then read Foreground, which replaces this value when that tag is
				// present.
				io_textData.FontColor = data_Field as SolidColorBrush;
			}
			finally
			{
				io_textData.CultureInfo = defaultInfo;
			}
		}

		/// <summary>外部ファイルから注釈情報パレット設定（図形情報タグ）を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="io_shapeData">図形属性情報。</param>
		private void palletSettingReadShapeData(XmlElement i_annotationDataNode, CDtShapePropertySettings io_shapeData)
		{
			object data_Field = null;

			// Stroke holds the line colour and Fill the fill colour, and each falls back to the
			// current value when it is absent or cannot be parsed.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, io_shapeData.LineColor);
			io_shapeData.LineColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineType, io_shapeData.LineType);
			io_shapeData.LineType = (LineTypes)data_Field;

			// △新設した線幅の値を優先的に取得し、存在しない場合は旧仕様の線幅データを取得する
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStrokeThickness, null);
			// The null default above makes a missing or unparsable LineStrokeThickness tag
			// detectable. The writers in this class emit only StrokeThickness, which the else
			// branch reads as a plain double.
			if (data_Field != null)
			{
				io_shapeData.LineThickness = (double)data_Field;
			}
			else
			{
				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.StrokeThickness, io_shapeData.LineThickness);
				io_shapeData.LineThickness = (double)data_Field;
			}

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, io_shapeData.FillColor);
			io_shapeData.FillColor = data_Field as SolidColorBrush;
		}

		/// <summary>外部ファイルから注釈情報パレット設定（日付入力情報タグ）を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="io_dateData">日付入力属性情報。</param>
		private void palletSettingReadDateData(XmlElement i_annotationDataNode, CDtDateSettingsData io_dateData)
		{
			object data_Field = null;

			// Each date field defaults to the object's current value.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.DateTimeFormat, io_dateData.DateFormat);
			io_dateData.DateFormat = data_Field as string;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.CalendarName, io_dateData.CalendarName);
			var calendarName = data_Field as string;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.CalendarType, io_dateData.CalendarType);
			var calenderTypeName = data_Field as string;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Culture, io_dateData.Culture);
			var cultureName = data_Field as string;
			// SetCalender is called only when both the calendar name and the culture were found. A
			// null calendar type is passed on as it is.
			if (calendarName != null && cultureName != null)
			{
				io_dateData.SetCalender(calendarName, calenderTypeName, cultureName);
			}

			// The designators are assigned last. Because their writer keeps empty strings, an
			// empty designator reads back as an empty string and not as the default.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.AMDesignator, io_dateData.AMDesignator);
			io_dateData.AMDesignator = data_Field as string;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.PMDesignator, io_dateData.PMDesignator);
			io_dateData.PMDesignator = data_Field as string;
		}

		/// <summary>注釈情報パレット設定タグの値を書き込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_tag">注釈情報パレット設定タグ。</param>
		/// <param name="i_value">書き込む値。</param>
		private static void palletSettingWriteData(XmlElement i_annotationDataNode, AnnotationPaletteSettingTags i_tag, object i_value)
		{
			try
			{
				// writeTags stays empty for a tag with no case below, such as LineStrokeThickness,
				// and writeStringData then writes nothing for it.
				var writeTags = string.Empty;
				var isNullCheck = false;

				switch (i_tag)
				{
					case AnnotationPaletteSettingTags.FontFamily:
						// The family is stored by its Source string, which the reader passes back
						// to the FontFamily constructor.
						writeTags = (i_value as System.Windows.Media.FontFamily).Source;
						break;
					case AnnotationPaletteSettingTags.Win32FontName:
					case AnnotationPaletteSettingTags.CalendarName:
					case AnnotationPaletteSettingTags.CalendarType:
					case AnnotationPaletteSettingTags.Culture:
					case AnnotationPaletteSettingTags.AMDesignator:
					case AnnotationPaletteSettingTags.PMDesignator:
					case AnnotationPaletteSettingTags.DateTimeFormat:
						writeTags = i_value as string;

						// Only the designators set isNullCheck, so an empty designator is still
						// written and only null is skipped.
						if (i_tag == AnnotationPaletteSettingTags.AMDesignator || i_tag == AnnotationPaletteSettingTags.PMDesignator)
						{
							isNullCheck = true;
						}

						break;
					case AnnotationPaletteSettingTags.FontStretch:
						// FontStretch and FontWeight are stored as their ToString text and read
						// back through the name tables in makeFontStretchFromString and
						// makeFontWeightFromString.
						writeTags = ((FontStretch)i_value).ToString();
						break;
					case AnnotationPaletteSettingTags.FontWeight:
						writeTags = ((FontWeight)i_value).ToString();
						break;
					case AnnotationPaletteSettingTags.FontStyle:
						writeTags = ((FontStyle)i_value).ToString();
						break;
					case AnnotationPaletteSettingTags.TextDecorations:
						var textDecolletions = i_value as System.Windows.TextDecorationCollection;
						writeTags = AnnotationTextDecollations.None.ToString();
						// A single decoration is mapped by its location, and a single decoration
						// at any other location stays None. Any two decorations are written as
						// UnderlineStrikethrough whichever two they are, while zero or three or
						// more give None.
						if (textDecolletions.Count == 1)
						{
							switch (textDecolletions[0].Location)
							{
								case TextDecorationLocation.Underline:
									writeTags = AnnotationTextDecollations.Underline.ToString();
									break;
								case TextDecorationLocation.Strikethrough:
									writeTags = AnnotationTextDecollations.Strikethrough.ToString();
									break;
								default:
									break;
							}
						}
						else if (textDecolletions.Count == 2)
						{
							writeTags = AnnotationTextDecollations.UnderlineStrikethrough.ToString();
						}
						break;
					case AnnotationPaletteSettingTags.Foreground:
						// Brush ToString gives the colour text that BrushConverter reads back, for
						// example #FF000000 for opaque black.
						writeTags = (i_value as System.Windows.Media.Brush).ToString();
						break;
					case AnnotationPaletteSettingTags.Stroke:
					case AnnotationPaletteSettingTags.Fill:
					case AnnotationPaletteSettingTags.FontColor:
						writeTags = (i_value as System.Windows.Media.SolidColorBrush).ToString();
						break;
					case AnnotationPaletteSettingTags.LineType:
						writeTags = ((LineTypes)i_value).ToString();
						break;
					case AnnotationPaletteSettingTags.PtFontSize:
					case AnnotationPaletteSettingTags.StrokeThickness:
						// Written with the invariant culture so that the reader's invariant parse
						// accepts the value; 10.5 is written as 10.5 and never as 10,5.
						writeTags = ((double)i_value).ToString(CultureInfo.InvariantCulture);
						break;
					case AnnotationPaletteSettingTags.LineStartType:
					case AnnotationPaletteSettingTags.LineEndType:
						writeTags = ((LineEndTypes)i_value).ToString();
						break;
					case AnnotationPaletteSettingTags.Transparent:
						writeTags = ((int)i_value).ToString(CultureInfo.CurrentCulture);
						break;
					case AnnotationPaletteSettingTags.TextLineHeight:
						writeTags = ((double)i_value).ToString(CultureInfo.InvariantCulture);
						break;
					case AnnotationPaletteSettingTags.TextAlignment:
						writeTags = ((TextAlignment)i_value).ToString();
						break;
					default:
						break;
				}

				// The helper decides whether the value is written at all.
				writeStringData(i_annotationDataNode, i_tag.ToString(), isNullCheck, writeTags);
			}
			catch (ArgumentNullException cDtAbstractAnnotationEditorHandlerE)
			{
				// Conversion failures are logged and not rethrown, so the remaining tags of the
				// same annotation are still written.
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
			catch (ArgumentException cDtAbstractAnnotationEditorHandlerE)
			{
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
			catch (InvalidOperationException cDtAbstractAnnotationEditorHandlerE)
			{
				CDtDefines.LOGGER.LogErrorException(cDtAbstractAnnotationEditorHandlerE);
			}
		}

		/// <summary>文字列データを注釈情報設定ファイルへ書き込む。</summary>
		/// <param name="io_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_tagName">書き込みタグ名。</param>
		/// <param name="i_isNullCheck">NULLチェックをするなら真。</param>
		/// <param name="i_writeValue">書き込む文字列。</param>
		private static void writeStringData(XmlElement io_annotationDataNode, string i_tagName, bool i_isNullCheck, string i_writeValue)
		{
			// A new child element is created on each call and appended only when the value passes
			// the check, so a skipped value leaves no empty tag. Repeated calls for the same tag
			// would add siblings, and the reader takes only the first.
			XmlElement writeNode = io_annotationDataNode.OwnerDocument.CreateElement(i_tagName.ToString());

			if (writeNode == null)
			{
				return;
			}

			// With the check on, only null is skipped; with it off, both null and empty strings
			// are skipped. For example, a null or empty Win32 font name leaves no tag, and the
			// reader then returns null for it.
			if (i_isNullCheck)
			{
				if (i_writeValue != null)
				{
					writeNode.InnerText = i_writeValue;
					io_annotationDataNode.AppendChild(writeNode);
				}
				else
				{
					// △NULLでの書き込みは行わない
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(i_writeValue))
				{
					writeNode.InnerText = i_writeValue;
					io_annotationDataNode.AppendChild(writeNode);
				}
				else
				{
					// △空文字、nullでの書き込みは行わない
				}
			}
		}

		/// <summary>注釈情報パレット設定（テキスト情報タグ）を書き込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_textData">テキスト情報属性。</param>
		private static void palletSettingWriteTextData(XmlElement i_annotationDataNode, CDtTextPropertySettings i_textData)
		{
			// The settings are cloned and switched to the invariant culture before their
			// properties are read, so the caller's object keeps its own culture.
			CDtTextPropertySettings textProperty = i_textData.Clone();
			textProperty.CultureInfo = CultureInfo.InvariantCulture;

			// The tag order follows these calls. The reader looks tags up by name, so the order
			// does not matter when reading.
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.FontFamily, textProperty.FontFamily);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.Win32FontName, textProperty.FontName);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.FontStretch, textProperty.FontStretch);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.PtFontSize, textProperty.FontSize);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.FontStyle, textProperty.FontStyle);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.FontWeight, textProperty.FontWeight);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.TextDecorations, textProperty.TextDecoration);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.FontColor, textProperty.FontColor);
		}

		/// <summary>注釈情報パレット設定（図形情報タグ）を書き込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_shapeData">図形情報属性。</param>
		private static void palletSettingWriteShapeData(XmlElement i_annotationDataNode, CDtShapePropertySettings i_shapeData)
		{
			// Writes line colour, line type, thickness and fill, the same four tags
			// palletSettingReadShapeData reads.
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, i_shapeData.LineColor);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.LineType, i_shapeData.LineType);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.StrokeThickness, i_shapeData.LineThickness);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, i_shapeData.FillColor);
		}

		/// <summary>注釈情報パレット設定（日付入力情報タグ）を書き込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_dateData">日付入力属性情報。</param>
		private static void palletSettingWriteDateData(XmlElement i_annotationDataNode, CDtDateSettingsData i_dateData)
		{
			// All six date fields are written, and the designators are kept even when they are
			// empty.
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.DateTimeFormat, i_dateData.DateFormat);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.CalendarName, i_dateData.CalendarName);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.CalendarType, i_dateData.CalendarType);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.Culture, i_dateData.Culture);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.AMDesignator, i_dateData.AMDesignator);
			palletSettingWriteData(i_annotationDataNode, AnnotationPaletteSettingTags.PMDesignator, i_dateData.PMDesignator);
		}

		/// <summary>背景色指定注釈の情報を書き込む（日付スタンプ）。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeDateStampData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var stampData = i_annotationData as CDtStampAnnotationSettings;
			if (stampData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, stampData.ColorTransparent);

			// Only the first block's text settings are stored, and readDateStampData applies them
			// to every block. With no blocks, no text tags are written and the date tags still
			// are.
			if (stampData.BlockSettingList != null && 0 < stampData.BlockSettingList.Count)
			{
				palletSettingWriteTextData(i_annotationPalletNode, stampData.BlockSettingList[0].TextProperty);
			}

			palletSettingWriteDateData(i_annotationPalletNode, stampData.DateData);
		}

		/// <summary>TextBoxの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeTextBoxData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var textAnnotationData = i_annotationData as CDtTextAnnotationSettings;
			if (textAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, textAnnotationData.ColorTransparent);
			palletSettingWriteTextData(i_annotationPalletNode, textAnnotationData.TextProperty);
			// Foreground repeats the font colour already written as FontColor by
			// palletSettingWriteTextData. On reading, Foreground is read after FontColor, so its
			// value is the one that is kept.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Foreground, textAnnotationData.TextProperty.FontColor);
			// The text box also stores the full shape settings, which readTextBoxData reads
			// through palletSettingReadShapeData.
			palletSettingWriteShapeData(i_annotationPalletNode, textAnnotationData.ShapeSettings);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextLineHeight, textAnnotationData.TextLineHeight);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextAlignment, textAnnotationData.TextAlignment);
		}

		/// <summary>Textの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeTextData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var textAnnotationData = i_annotationData as CDtTextAnnotationSettings;
			if (textAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, textAnnotationData.ColorTransparent);
			palletSettingWriteTextData(i_annotationPalletNode, textAnnotationData.TextProperty);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Foreground, textAnnotationData.TextProperty.FontColor);
			// Same tags as writeTextBoxData except the shape settings, which plain text does not
			// store.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextLineHeight, textAnnotationData.TextLineHeight);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextAlignment, textAnnotationData.TextAlignment);
		}

		/// <summary>TextMemoの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeTextMemoData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var textMemoAnnotationData = i_annotationData as CDtTextMemoAnnotationSettings;
			if (textMemoAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, textMemoAnnotationData.ColorTransparent);
			palletSettingWriteTextData(i_annotationPalletNode, textMemoAnnotationData.TextProperty);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Foreground, textMemoAnnotationData.TextProperty.FontColor);
			palletSettingWriteShapeData(i_annotationPalletNode, textMemoAnnotationData.ShapeSettings);
			// Besides the text box tags, the memo stores its LineStartType, which
			// readTextMemoTextBoxData reads.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineStartType, textMemoAnnotationData.LineStartType);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextLineHeight, textMemoAnnotationData.TextLineHeight);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextAlignment, textMemoAnnotationData.TextAlignment);
		}

		/// <summary>Rectangleの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeRectangleData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// Full shape settings plus transparency, the same tags readRectangleData reads.
			palletSettingWriteShapeData(i_annotationPalletNode, shapeAnnotationData.ShapeSettings);
		}

		/// <summary>MaskRectangleの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeMaskRectangleData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// Masks store only transparency and fill colour, and readMaskRectangleData reads just
			// those two tags.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, shapeAnnotationData.ShapeSettings.FillColor);
		}

		/// <summary>Ellipseの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeEllipseData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// The same tags as the rectangle, read back by readEllipseData.
			palletSettingWriteShapeData(i_annotationPalletNode, shapeAnnotationData.ShapeSettings);
		}

		/// <summary>MaskEllipseの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeMaskEllipseData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// Transparency and fill only, as for the mask rectangle.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, shapeAnnotationData.ShapeSettings.FillColor);
		}

		/// <summary>Markerの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeMarkerData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// Transparency and fill only, matching readMarkerData.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, shapeAnnotationData.ShapeSettings.FillColor);
		}

		/// <summary>Polygonの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writePolygonData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// Full shape settings plus transparency, matching readPolygonData.
			palletSettingWriteShapeData(i_annotationPalletNode, shapeAnnotationData.ShapeSettings);
		}

		/// <summary>Lineの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeLineData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var lineDatum = i_annotationData as CDtLineAnnotationSettings;
			if (lineDatum == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, lineDatum.ColorTransparent);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Stroke, lineDatum.ShapeSettings.LineColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineType, lineDatum.ShapeSettings.LineType);
			// The thickness goes to StrokeThickness, which readLineData reads only when no
			// LineStrokeThickness tag is present.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.StrokeThickness, lineDatum.ShapeSettings.LineThickness);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineStartType, lineDatum.LineStartType);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineEndType, lineDatum.LineEndType);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, lineDatum.ShapeSettings.FillColor);
		}

		/// <summary>Polylineの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writePolylineData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var lineDatum = i_annotationData as CDtLineAnnotationSettings;
			if (lineDatum == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, lineDatum.ColorTransparent);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Stroke, lineDatum.ShapeSettings.LineColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineType, lineDatum.ShapeSettings.LineType);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.StrokeThickness, lineDatum.ShapeSettings.LineThickness);
			// Both line end types are stored, and the reader parses them as LineEndTypes by name.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineStartType, lineDatum.LineStartType);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.LineEndType, lineDatum.LineEndType);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, lineDatum.ShapeSettings.FillColor);
		}

		/// <summary>Inkの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeInkData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var shapeAnnotationData = i_annotationData as CDtShapeAnnotationSettings;
			if (shapeAnnotationData == null) return;

			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, shapeAnnotationData.ColorTransparent);
			// Ink stores line colour, thickness and transparency but no line type or fill.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Stroke, shapeAnnotationData.ShapeSettings.LineColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.StrokeThickness, shapeAnnotationData.ShapeSettings.LineThickness);
		}

		/// <summary>Highlightの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeHighlightData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var manuscriptData = i_annotationData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptData == null) return;

			// Highlight stores the fill colour, while underline and strikethrough store the line
			// colour.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, manuscriptData.ShapeSettings.FillColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, manuscriptData.ColorTransparent);
		}

		/// <summary>Underlineの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeUnderlineData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var manuscriptData = i_annotationData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptData == null) return;

			// Line colour and transparency only, matching readUnderlineData.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Stroke, manuscriptData.ShapeSettings.LineColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, manuscriptData.ColorTransparent);
		}

		/// <summary>Strikethroughの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeStrikethroughData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var manuscriptData = i_annotationData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptData == null) return;

			// Line colour and transparency only, matching readStrikethroughData.
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Stroke, manuscriptData.ShapeSettings.LineColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, manuscriptData.ColorTransparent);
		}

		/// <summary>TextNoteの情報を書き込む。</summary>
		/// <param name="i_annotationPalletNode">パレットノード情報。</param>
		/// <param name="i_annotationData">注釈情報設定。</param>
		private static void writeTextNoteData(XmlElement i_annotationPalletNode, CDtAbstractAnnotationSettings i_annotationData)
		{
			var manuscriptData = i_annotationData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptData == null) return;

			// TextNote stores the popup's text settings rather than a TextProperty, together with
			// fill, transparency and the popup's line height and alignment.
			palletSettingWriteTextData(i_annotationPalletNode, manuscriptData.PopupTextProperty);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Foreground, manuscriptData.PopupTextProperty.FontColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Fill, manuscriptData.ShapeSettings.FillColor);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.Transparent, manuscriptData.ColorTransparent);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextLineHeight, manuscriptData.PopupTextLineHeight);
			palletSettingWriteData(i_annotationPalletNode, AnnotationPaletteSettingTags.TextAlignment, manuscriptData.PopupTextAlignment);
		}
		#endregion

		#region UIステータス

		/// <summary>ペイン表示状態情報を書き込む。</summary>
		/// <param name="i_uiStatusNode">UIステータスデータを格納するノード。</param>
		/// <param name="i_editingMode">注釈編集モード。</param>
		/// <param name="i_paneData">ペイン表示状態データ。</param>
		/// <exception cref="ArgumentNullException">i_paneDataにnullが指定された場合。</exception>
		private void writeEditingModePaneData(XmlElement i_uiStatusNode, SettingDatas i_editingMode, CDtAnnotationPaneData i_paneData)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtSettingData.writeEditingModePaneData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_uiStatusNode, i_editingMode, i_paneData);

				if (i_paneData == null)
				{
					CDtDefines.LOGGER.LogError("i_paneDataにnullは渡せません", i_paneData);
					// A null pane entry is logged and rejected before any node is created or
					// cleared.
					throw new ArgumentNullException("i_paneData");
				}

				// Repeats the caller's mode filter, so this helper never adds nodes for other
				// modes.
				if (i_editingMode != SettingDatas.AnnotationEditMode && i_editingMode != SettingDatas.SignatureEditMode) return; // △フォームエディットは情報を保持しない

				// The search covers the descendants of the UIStatus node, and the mode element is
				// created there on first use.
				var editingModeNodes = i_uiStatusNode.GetElementsByTagName(i_editingMode.ToString());
				if (editingModeNodes.Count == 0)
				{
					var makeEditingModeNode = this.SettingDataFile.CreateElement(i_editingMode.ToString());
					i_uiStatusNode.AppendChild(makeEditingModeNode);
					editingModeNodes = i_uiStatusNode.GetElementsByTagName(i_editingMode.ToString());
				}

				// RemoveAll below drops the node's attributes and children together, so only the
				// values written here remain.
				var editingModeNode = editingModeNodes.Item(0) as XmlElement;

				// △旧データが貯まらないように、ペイン情報は毎回消去して更新する
				editingModeNode.RemoveAll();

				// Only non-null values are written, so a null field leaves no child and
				// ReadUIStatusData reads it back as null. Booleans are stored as True or False.
				if (i_paneData.IsNavigationPaneVisible != null)
				{
					var isNavigationPaneVisibleNode = this.SettingDataFile.CreateElement(SettingDatas.IsNavigationPaneVisible.ToString());
					isNavigationPaneVisibleNode.InnerText = i_paneData.IsNavigationPaneVisible.Value.ToString();
					editingModeNode.AppendChild(isNavigationPaneVisibleNode);
				}

				if (i_paneData.IsPropertyPaneVisible != null)
				{
					var isPropertyPaneVisibleNode = this.SettingDataFile.CreateElement(SettingDatas.IsPropertyPaneVisible.ToString());
					isPropertyPaneVisibleNode.InnerText = i_paneData.IsPropertyPaneVisible.Value.ToString();
					editingModeNode.AppendChild(isPropertyPaneVisibleNode);
				}

				if (i_paneData.NavigationPaneWidth != null)
				{
					// A NaN width still writes the tag but with no text. The reader's double parse
					// fails on it and leaves the width null rather than NaN.
					bool isNan = double.IsNaN(i_paneData.NavigationPaneWidth.Value);

					var navigationPaneWidthNode = this.SettingDataFile.CreateElement(SettingDatas.NavigationPaneWidth.ToString());
					if (!isNan)
					{
						navigationPaneWidthNode.InnerText = i_paneData.NavigationPaneWidth.Value.ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						// △NaNの場合は、タグのみ残して値部分を空とする
					}
					editingModeNode.AppendChild(navigationPaneWidthNode);
				}

				// The tab ID is always written, whatever its value.
				var selectedNavigationTabIDNode = this.SettingDataFile.CreateElement(SettingDatas.SelectedNavigationTabID.ToString());
				selectedNavigationTabIDNode.InnerText = i_paneData.SelectedNavigationTabID;
				editingModeNode.AppendChild(selectedNavigationTabIDNode);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSettingData.writeEditingModePaneData");
			}
		}
		#endregion

		#region 注釈設定情報読み込み

		/// <summary>外部ファイルから日付スタンプの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readDateStampData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtStampAnnotationSettings annotationData = null;

			// An element with no inner XML, such as the one left when a writer's cast failed,
			// gives null instead of a clone.
			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var stampImplementData = i_baseData as CDtStampAnnotationSettings;
			if (stampImplementData == null) return annotationData;

			// △基準データの値を初期値に設定
			annotationData = stampImplementData.Clone();

			// Working on a clone leaves the caller's base object unchanged, and every value not
			// found in the file keeps the clone's value. Stamps skip RoundOffIllegalSettingValue.
			this.palletSettingReadDateData(i_annotationDataNode, annotationData.DateData);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			// The cast back to int works because palletSettingReadData returns either the parsed
			// int or the int default passed in.
			annotationData.ColorTransparent = (int)data_Field;

			// The same stored text tags are applied to each block, because writeDateStampData
			// stored only the first block's settings.
			foreach (var item in annotationData.BlockSettingList)
			{
				this.palletSettingReadTextData(i_annotationDataNode, item.TextProperty);

				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Foreground, item.TextProperty.FontColor);
				// Foreground is read after the FontColor tag inside palletSettingReadTextData, so
				// it replaces that colour when present.
				item.TextProperty.FontColor = data_Field as SolidColorBrush;
			}

			return annotationData;
		}

		/// <summary>外部ファイルからTextBoxの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readTextBoxData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtTextAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var textAnnotationImplementData = i_baseData as CDtTextAnnotationSettings;
			if (textAnnotationImplementData == null) return annotationData;

			annotationData = textAnnotationImplementData.Clone();

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			this.palletSettingReadTextData(i_annotationDataNode, annotationData.TextProperty);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Foreground, annotationData.TextProperty.FontColor);
			// Foreground replaces the FontColor that palletSettingReadTextData just read, when the
			// tag is present.
			annotationData.TextProperty.FontColor = data_Field as SolidColorBrush;

			this.palletSettingReadShapeData(i_annotationDataNode, annotationData.ShapeSettings);

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextAlignment, annotationData.TextAlignment);
			// Alignment and line height keep the clone's values when their tags are absent.
			annotationData.TextAlignment = (TextAlignment)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextLineHeight, annotationData.TextLineHeight);
			annotationData.TextLineHeight = (double)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからTextの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readTextData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtTextAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var textAnnotationImplementData = i_baseData as CDtTextAnnotationSettings;
			if (textAnnotationImplementData == null) return annotationData;

			annotationData = textAnnotationImplementData.Clone();

			// No shape settings are read for plain text, matching writeTextData.
			this.palletSettingReadTextData(i_annotationDataNode, annotationData.TextProperty);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Foreground, annotationData.TextProperty.FontColor);
			annotationData.TextProperty.FontColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextAlignment, annotationData.TextAlignment);
			annotationData.TextAlignment = (TextAlignment)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextLineHeight, annotationData.TextLineHeight);
			annotationData.TextLineHeight = (double)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからEllipseの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readEllipseData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			// Shape settings, then transparency: the same tags writeEllipseData stores.
			this.palletSettingReadShapeData(i_annotationDataNode, annotationData.ShapeSettings);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからMaskEllipseの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readMaskEllipseData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			object data_Field = null;
			// Masks read only fill and transparency and skip RoundOffIllegalSettingValue.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからRectangleの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readRectangleData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			// Same sequence as readEllipseData.
			this.palletSettingReadShapeData(i_annotationDataNode, annotationData.ShapeSettings);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからMaskRectangleの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readMaskRectangleData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			object data_Field = null;
			// Fill and transparency only, as for the mask ellipse.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからMarkerの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readMarkerData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			object data_Field = null;
			// Fill and transparency only, matching writeMarkerData.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからPolygonの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readPolygonData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			// Same sequence as readRectangleData.
			this.palletSettingReadShapeData(i_annotationDataNode, annotationData.ShapeSettings);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからLineの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readLineData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtLineAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var lineAnnotationImplementData = i_baseData as CDtLineAnnotationSettings;
			if (lineAnnotationImplementData == null) return annotationData;

			annotationData = lineAnnotationImplementData.Clone();

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			object data_Field = null;
			// Lines read their shape tags one by one instead of through
			// palletSettingReadShapeData, because they also need the start and end types.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, annotationData.ShapeSettings.LineColor);
			annotationData.ShapeSettings.LineColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineType, annotationData.ShapeSettings.LineType);
			annotationData.ShapeSettings.LineType = (LineTypes)data_Field;

			// △新設した線幅の値を優先的に取得し、存在しない場合は旧仕様の線幅データを取得する
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStrokeThickness, null);
			// A parsed LineStrokeThickness is mapped through the thickness table; otherwise
			// StrokeThickness is read as a plain double, defaulting to the current thickness.
			if (data_Field != null)
			{
				annotationData.ShapeSettings.LineThickness = (double)data_Field;
			}
			else
			{
				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.StrokeThickness, annotationData.ShapeSettings.LineThickness);
				annotationData.ShapeSettings.LineThickness = (double)data_Field;
			}

			// LineStrokeThickness is read once more with the current thickness as its default, so
			// when the tag is absent the value from the branch above is kept.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStrokeThickness, annotationData.ShapeSettings.LineThickness);
			annotationData.ShapeSettings.LineThickness = (double)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStartType, annotationData.LineStartType);
			annotationData.LineStartType = (LineEndTypes)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineEndType, annotationData.LineEndType);
			annotationData.LineEndType = (LineEndTypes)data_Field;

			// Transparency is cast back to int, like in the other helpers.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = (SolidColorBrush)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからPolylineの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readPolylineData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtLineAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var lineAnnotationImplementData = i_baseData as CDtLineAnnotationSettings;
			if (lineAnnotationImplementData == null) return annotationData;

			annotationData = lineAnnotationImplementData.Clone();

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			object data_Field = null;
			// Reads the same tags in the same order as readLineData.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, annotationData.ShapeSettings.LineColor);
			annotationData.ShapeSettings.LineColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineType, annotationData.ShapeSettings.LineType);
			annotationData.ShapeSettings.LineType = (LineTypes)data_Field;

			// △新設した線幅の値を優先的に取得し、存在しない場合は旧仕様の線幅データを取得する
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStrokeThickness, null);
			if (data_Field != null)
			{
				annotationData.ShapeSettings.LineThickness = (double)data_Field;
			}
			else
			{
				data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.StrokeThickness, annotationData.ShapeSettings.LineThickness);
				annotationData.ShapeSettings.LineThickness = (double)data_Field;
			}

			// As in readLineData, a second LineStrokeThickness read keeps the current thickness
			// when the tag is absent.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStrokeThickness, annotationData.ShapeSettings.LineThickness);
			annotationData.ShapeSettings.LineThickness = (double)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStartType, annotationData.LineStartType);
			annotationData.LineStartType = (LineEndTypes)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineEndType, annotationData.LineEndType);
			annotationData.LineEndType = (LineEndTypes)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = (SolidColorBrush)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからInkの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readInkData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtShapeAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var shapeAnnotationImplementData = i_baseData as CDtShapeAnnotationSettings;
			if (shapeAnnotationImplementData == null) return annotationData;

			annotationData = shapeAnnotationImplementData.Clone() as CDtShapeAnnotationSettings;

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, annotationData.ShapeSettings.LineColor);
			annotationData.ShapeSettings.LineColor = data_Field as SolidColorBrush;

			// Ink reads StrokeThickness directly as a plain double and never consults
			// LineStrokeThickness.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.StrokeThickness, annotationData.ShapeSettings.LineThickness);
			annotationData.ShapeSettings.LineThickness = (double)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからTextMemoの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readTextMemoTextBoxData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtTextMemoAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var textMemoImplementData = i_baseData as CDtTextMemoAnnotationSettings;
			if (textMemoImplementData == null) return annotationData;

			annotationData = textMemoImplementData.Clone();

			// △基準データの値を初期値に設定
			annotationData.RoundOffIllegalSettingValue(annotationData.ShapeSettings);

			// Reads the text box tags, then the memo's LineStartType.
			this.palletSettingReadTextData(i_annotationDataNode, annotationData.TextProperty);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Foreground, annotationData.TextProperty.FontColor);
			annotationData.TextProperty.FontColor = data_Field as SolidColorBrush;

			this.palletSettingReadShapeData(i_annotationDataNode, annotationData.ShapeSettings);

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.LineStartType, annotationData.LineStartType);
			annotationData.LineStartType = (LineEndTypes)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextAlignment, annotationData.TextAlignment);
			annotationData.TextAlignment = (TextAlignment)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextLineHeight, annotationData.TextLineHeight);
			annotationData.TextLineHeight = (double)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからHighlightの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readHighlightData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtManuscriptTextAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var manuscriptTextImplementData = i_baseData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptTextImplementData == null) return annotationData;

			annotationData = manuscriptTextImplementData.Clone();

			object data_Field = null;
			// Fill and transparency only, matching writeHighlightData.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからUnderlineの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readUnderlineData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtManuscriptTextAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var manuscriptTextImplementData = i_baseData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptTextImplementData == null) return annotationData;

			annotationData = manuscriptTextImplementData.Clone();

			object data_Field = null;
			// Line colour and transparency only.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, annotationData.ShapeSettings.LineColor);
			annotationData.ShapeSettings.LineColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからStrikethroughの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readStrikethroughData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtManuscriptTextAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var manuscriptTextImplementData = i_baseData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptTextImplementData == null) return annotationData;

			annotationData = manuscriptTextImplementData.Clone();

			object data_Field = null;
			// Line colour and transparency only, matching writeStrikethroughData.
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Stroke, annotationData.ShapeSettings.LineColor);
			annotationData.ShapeSettings.LineColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			return annotationData;
		}

		/// <summary>外部ファイルからTextNoteの情報を読み込む。</summary>
		/// <param name="i_annotationDataNode">注釈情報設定タグ。</param>
		/// <param name="i_baseData">基準となる注釈情報設定。</param>
		/// <returns>外部ファイルから取得した注釈情報設定。</returns>
		private CDtAbstractAnnotationSettings readTextNoteData(XmlElement i_annotationDataNode, CDtAbstractAnnotationSettings i_baseData)
		{
			CDtManuscriptTextAnnotationSettings annotationData = null;

			if (i_annotationDataNode.InnerXml.Length == 0) return annotationData;

			var manuscriptTextImplementData = i_baseData as CDtManuscriptTextAnnotationSettings;
			if (manuscriptTextImplementData == null) return annotationData;

			annotationData = manuscriptTextImplementData.Clone();

			// Reads into the popup's text settings, then Foreground replaces the popup font colour
			// when present.
			this.palletSettingReadTextData(i_annotationDataNode, annotationData.PopupTextProperty);

			object data_Field = null;
			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Foreground, annotationData.PopupTextProperty.FontColor);
			annotationData.PopupTextProperty.FontColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Fill, annotationData.ShapeSettings.FillColor);
			annotationData.ShapeSettings.FillColor = data_Field as SolidColorBrush;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.Transparent, annotationData.ColorTransparent);
			annotationData.ColorTransparent = (int)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextAlignment, annotationData.PopupTextAlignment);
			annotationData.PopupTextAlignment = (TextAlignment)data_Field;

			data_Field = this.palletSettingReadData(i_annotationDataNode, AnnotationPaletteSettingTags.TextLineHeight, annotationData.PopupTextLineHeight);
			annotationData.PopupTextLineHeight = (double)data_Field;

			return annotationData;
		}
		#endregion

		#region UIステータス


		/// <summary>ペイン表示状態情報を読み込む。</summary>
		/// <param name="i_editingModeNode">編集モードノード。</param>
		/// <param name="i_paneSettingType">読み込むノード属性型。</param>
		/// <returns>取得した値。取得できない場合は空文字。</returns>
		/// <exception cref="ArgumentNullException">i_editingModeNodeのArgumentNullException。</exception>
		private static string readPaneData(XmlElement i_editingModeNode, SettingDatas i_paneSettingType)
		{
			// Starts empty so a missing child returns an empty string, which the parsers in
			// ReadUIStatusData treat as no value.
			string readData = string.Empty;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtSettingData.readPaneData", "Argument1 = {0} : Argument2 = {1}", i_editingModeNode, i_paneSettingType);

				// The search covers the descendants of the mode node, and the first match wins.
				var dataNodes = i_editingModeNode.GetElementsByTagName(i_paneSettingType.ToString());
				if (0 < dataNodes.Count)
				{
					readData = dataNodes[0].InnerText;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSettingData.readPaneData", "Return = {0}", readData);
			}

			return readData;
		}
		#endregion

		#region private処理

		/// <summary>文字列からFontStretch型を作成する。</summary>
		/// <param name="fontStretchText">文字列。</param>
		/// <returns>文字列から作成したFontStretch型。</returns>
		private static FontStretch makeFontStretchFromString(string fontStretchText)
		{
			FontStretch stretch = FontStretches.Normal;

			// Text not in this list, including an empty string, gives Normal. The case labels are
			// the names of the FontStretches members, the form palletSettingWriteData stores.
			switch (fontStretchText)
			{
				case "UltraCondensed":
					stretch = FontStretches.UltraCondensed;
					break;
				case "ExtraCondensed":
					stretch = FontStretches.ExtraCondensed;
					break;
				case "Condensed":
					stretch = FontStretches.Condensed;
					break;
				case "SemiCondensed":
					stretch = FontStretches.SemiCondensed;
					break;
				case "Normal":
					stretch = FontStretches.Normal;
					break;
				case "Medium":
					stretch = FontStretches.Medium;
					break;
				case "SemiExpanded":
					stretch = FontStretches.SemiExpanded;
					break;
				case "Expanded":
					stretch = FontStretches.Expanded;
					break;
				case "ExtraExpanded":
					stretch = FontStretches.ExtraExpanded;
					break;
				case "UltraExpanded":
					stretch = FontStretches.UltraExpanded;
					break;
			}

			return stretch;
		}

		/// <summary>文字列からFontWeight型を作成する。</summary>
		/// <param name="fontWeightText">文字列。</param>
		/// <returns>文字列から作成したFontWeight型。</returns>
		private static FontWeight makeFontWeightFromString(string fontWeightText)
		{
			FontWeight weight = FontWeights.Normal;

			// Text not listed gives Normal. The word Normal has no case of its own but lands on
			// the same default.
			switch (fontWeightText)
			{
				case "Black":
					weight = FontWeights.Black;
					break;
				case "Bold":
					weight = FontWeights.Bold;
					break;
				case "DemiBold":
					weight = FontWeights.DemiBold;
					break;
				case "ExtraBlack":
					weight = FontWeights.ExtraBlack;
					break;
				case "ExtraBold":
					weight = FontWeights.ExtraBold;
					break;
				case "ExtraLight":
					weight = FontWeights.ExtraLight;
					break;
				case "Heavy":
					weight = FontWeights.Heavy;
					break;
				case "Light":
					weight = FontWeights.Light;
					break;
				case "Medium":
					weight = FontWeights.Medium;
					break;
				case "Regular":
					weight = FontWeights.Regular;
					break;
				case "SemiBold":
					weight = FontWeights.SemiBold;
					break;
				case "Thin":
					weight = FontWeights.Thin;
					break;
				case "UltraBlack":
					weight = FontWeights.UltraBlack;
					break;
				case "UltraBold":
					weight = FontWeights.UltraBold;
					break;
				case "UltraLight":
					weight = FontWeights.UltraLight;
					break;
			}

			return weight;
		}

		/// <summary>指定した注釈タイプの設定情報を削除します。</summary>
		/// <param name="annotationPaletteNode">注釈情報設定タグ。</param>
		/// <param name="type">注釈タイプ。</param>
		private static void eraseLastData(XmlElement annotationPaletteNode, AnnotationTypes type)
		{
			var nodes = annotationPaletteNode.GetElementsByTagName(type.ToString());
			// The node list is live and shrinks as children are removed, so the loop walks from
			// the last index down to the first. With three entries it removes index 2, then 1,
			// then 0. RemoveChild needs each match to be a direct child of the palette, which is
			// how WriteAnnotationData adds entries.
			for (var count = nodes.Count; count != 0; count--)
			{
				annotationPaletteNode.RemoveChild(nodes[count - 1]);
			}
		}

		/// <summary>注釈情報設定ファイル情報を取得する。</summary>
		/// <returns>注釈情報設定ファイル情報。</returns>
		private XmlDocument SettingDataFile
		{
			get
			{
				// The document is loaded once on first access and later calls return the same
				// object. The callers' lock also covers this load.
				if (_settingDataFile == null)
				{
					_settingDataFile = new XmlDocument();
					bool alreadyLoad = false;

					// Cleared first so that a document read successfully from the local file is
					// not saved back unless something changes it.
					this.m_isEdited = false;                          // ★保存対象でないと判定させる。

					{
						try
						{
							// CIwFile.Load fills the field through ref, and alreadyLoad is set
							// only if it returns without throwing.
							CIwFile.Load(ref this._settingDataFile, this.m_settingDataFileFullPath, true);
							alreadyLoad = true;
						}
						catch (Exception excep)
						{
							// A missing local file is not logged; any other load failure is logged
							// before the fallback below runs.
							if (excep.GetType() != typeof(FileNotFoundException))
							{
								CDtDefines.LOGGER.LogErrorException(excep);
							}
						}
					}

					// When the local file could not be loaded, it is deleted and the shared
					// default copy is loaded in its place. File.Delete does not throw for a file
					// that is absent. If the shared file does not exist, a bare SettingData root
					// is added.
					if (!alreadyLoad)
					{
						try
						{
							// △ LocalApplicationDataの環境情報を削除
							File.Delete(this.m_settingDataFileFullPath);

							// △ 共有フォルダに既定値の環境情報が存在したら取得
							var commonFolderPath = CDtFolderControl.GetCommonFolderPath(LocaleType.Neutral);
							// The shared default is looked up in the Neutral common folder
							// whatever the current culture is.
							commonFolderPath = Path.Combine(commonFolderPath, s_settingDataFileName);
							if (File.Exists(commonFolderPath))
							{
								this._settingDataFile.Load(commonFolderPath);
							}
							else
							{
								this._settingDataFile.AppendChild(this._settingDataFile.CreateElement("SettingData"));
							}
						}
						catch (Exception e)
						{
							CDtDefines.LOGGER.LogErrorException(e);

							// A bare SettingData root is also added when deleting or loading the
							// shared copy throws, so later writes have a DocumentElement to append
							// to.
							var element = this._settingDataFile.CreateElement("SettingData");
							this._settingDataFile.AppendChild(element);
						}
						finally
						{
							// Set in finally for both fallbacks, so the next SaveFile writes the
							// replacement document to the local path.
							this.m_isEdited = true;
						}
					}
				}

				return this._settingDataFile;
			}
		}
		#endregion
	}
}
