/*
 * Applies geometry, transparency, rotation, grouping and timestamp changes to the wrapped
 * m_dalviniaAnnotation, mostly taken from application-side annotation info objects. Each method
 * switches on one of three kinds of annotation type and calls the matching wrapper setters. These
 * are the wrapper's IwAnnotationType, the AnnotationTypes on the info object, or the type stored
 * in private data. Edits on stamps and free text that change the appearance are wrapped between
 * WillUpdateAppearance and UpdateAppearance. Most methods hand a CIwAPIException to
 * SupportCPDFLAPIException instead of rethrowing it, and log and rethrow any other exception.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
	using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
	using Selnevel.elroVo.DocumentModel.Common;
	using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
	using System.Globalization;

	internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
	{
		/// <summary>
		/// Takes a plain object, so input that is not a CDtAbstractAnnotationInfo (including null)
		/// does nothing. The transparency value is read once from the info, and the wrapper's own
		/// annotation type decides how it is applied.
		/// </summary>
		internal void SetTransparent(object i_data)
		{
			try
			{
				CDtAbstractAnnotationInfo abstructInfo = i_data as CDtAbstractAnnotationInfo;

				if (null != abstructInfo)
				{
					double value = 0;
					// The double is turned into the wrapper's fixed-point form with
					// CIwTypeConverter.DoubleToFixed before each use below.
					value = getTransparencyFromAnnotatoinInfo(abstructInfo);

					var annotationType = this.GetAnnotationType();


					switch (annotationType)
					{
						case IwAnnotationType.AnnotationCircle:
						case IwAnnotationType.AnnotationSquare:
						case IwAnnotationType.AnnotationPolygon:
							{
								CIwPathState pathState = new CIwPathState();
								// ValidStateFlag marks only the transparency entry of this new
								// path state as valid, and fxTransFill carries the fill
								// transparency.
								pathState.ValidStateFlag = Convert.ToInt32(IwValidPathStateFlag.ValidPathState_TransParency, CultureInfo.InvariantCulture);
								pathState.fxTransFill = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
								m_dalviniaAnnotation.SetPathState(pathState);
							}
							break;

						case IwAnnotationType.AnnotationStamp:
							{
								// info is null when the stamp info is not a
								// CDtStampAnnotationInfo, and it is still passed to the path-state
								// helpers below.
								CDtStampAnnotationInfo info = abstructInfo as CDtStampAnnotationInfo;

								if (abstructInfo.AppAnnotationType == AnnotationTypes.TextStampV310)
								{
									// 合印、公印の編集オブジェクトは grxFill ではない為、
									// 見た目は不透明度取得で正常であるが、合印・公印本体以外が
									// 透過されてしまう。
									// よって、アノテーション全体が表示される必要があり、スタンプ本体透過の
									// 設定変更とともに UpdateAppearance が必要。
									this.WillUpdateAppearance(annotationType);
									// Transparency is set between WillUpdateAppearance and
									// UpdateAppearance, and the path state is applied only after
									// the appearance has been rebuilt.
									this.SetTextStampV310Transparency(info);
									this.UpdateAppearance(annotationType);
									this.SetTextStampV310PathState(info);
								}
								else
								{

									// When the editor returns no edit object list, the switch is
									// left before WillUpdateAppearance, so no appearance update is
									// started.
									IList<CDtDALVINIAEditObjectAccess> editList = this.GetContentsEditor(annotationType).GetEditObjects();
									if (editList == null)
									{
										break;
									}
									this.WillUpdateAppearance(annotationType);
									foreach (CDtDALVINIAEditObjectAccess edits in editList)
									{
										// Every edit object of the image stamp gets the same
										// fixed-point transparency.
										edits.SetTransparency((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture)));
									}
									this.UpdateAppearance(annotationType);
									// Path state goes on after UpdateAppearance, in the same order
									// as the text stamp branch.
									this.SetImageStampPathState(info);
								}
							}
							break;

						case IwAnnotationType.AnnotationText:
						case IwAnnotationType.AnnotationLink:
						case IwAnnotationType.AnnotationPopup:
						case IwAnnotationType.AnnotationUnderline:
						case IwAnnotationType.AnnotationStrikeOut:
						case IwAnnotationType.AnnotationRedact:
							// These types take a whole path state built from the info by
							// MakePathState, so the value read above is not used here.
							m_dalviniaAnnotation.SetPathState(CDtDALVINIAAnnotationAccessEdit.MakePathState(abstructInfo));
							break;

						case IwAnnotationType.AnnotationFreeText:
							{

								// Free text needs both the annotation path state and per-object
								// transparency on its contents.
								m_dalviniaAnnotation.SetPathState(CDtDALVINIAAnnotationAccessEdit.MakePathState(abstructInfo));

								//透過デコレーション削除&追加
								IList<CDtDALVINIAEditObjectAccess> list = this.GetContentsEditor(IwAnnotationType.AnnotationFreeText).GetEditObjects();
								this.WillUpdateAppearance(annotationType);
								foreach (CDtDALVINIAEditObjectAccess ltoEdit in list)
								{
									IwEditObjectType type = ltoEdit.GetEditObjectType();
									// Only Text and Group edit objects get the transparency, and
									// any other object type keeps its own.
									if (type == IwEditObjectType.Text || type == IwEditObjectType.Group)
									{
										ltoEdit.SetTransparency((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(value));
									}
								}

								this.UpdateAppearance(annotationType);
							}
							break;
					}
				}
			}
			catch (CIwAPIException e)
			{
				// API errors are handed off here and not rethrown, so the caller returns normally
				// with the change possibly half applied.
				SupportCPDFLAPIException(e);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				// throw; rethrows with the original stack after logging.
				throw;
			}
		}

		/// <summary>
		/// Converts each application-space vertex to a page-space fixed point using m_pageSize,
		/// keeping the order. Only Polygon and Polyline are handled, and any other type is a no-op.
		/// The info and the wrapper annotation are cast to the matching concrete types.
		/// </summary>
		internal void SetVerticesPositions(CDtAbstractAnnotationInfo i_annotationInfo)
		{
			try
			{
				CIwDALVINIAFixedPoint[] points = null;
				switch (i_annotationInfo.AppAnnotationType)
				{
					case AnnotationTypes.Polygon:
						CDtPolygonAnnotationInfo polygonInfo = i_annotationInfo as CDtPolygonAnnotationInfo;

						points = new CIwDALVINIAFixedPoint[polygonInfo.VerticesPositions.Count];
						for (int i = 0; i < polygonInfo.VerticesPositions.Count; i++)
						{
							points[i] = CDtPDFModelCommon.ConvertToCPDFLPoint(polygonInfo.VerticesPositions[i], m_pageSize);
						}
						(m_dalviniaAnnotation as CIwDALVINIAPolygonAnnotation).SetVerticesPosition(points);
						break;
					case AnnotationTypes.Polyline:
						CDtPolylineAnnotationInfo polylineInfo = i_annotationInfo as CDtPolylineAnnotationInfo;
						CIwDALVINIAPolylineAnnotation polylineDalviniaAnno = (m_dalviniaAnnotation as CIwDALVINIAPolylineAnnotation);
						// The default end point setting is derived from the polyline's line width
						// and set before the vertices.
						CIwEndPointSetting lineEndpointSetting = createEndPointSetting(polylineInfo.LineWidth);

						polylineDalviniaAnno.SetDefaultEndPoint(lineEndpointSetting);

						points = new CIwDALVINIAFixedPoint[polylineInfo.VerticesPositions.Count];
						for (int i = 0; i < polylineInfo.VerticesPositions.Count; i++)
						{
							points[i] = CDtPDFModelCommon.ConvertToCPDFLPoint(polylineInfo.VerticesPositions[i], m_pageSize);
						}
						polylineDalviniaAnno.SetVerticesPosition(points);
						break;
				}
			}
			catch (CIwAPIException e)
			{
				SupportCPDFLAPIException(e);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true unless setText or remakeTextStamp reports false. A null info leaves
		/// performed true. Each app annotation type chooses its own way of resizing.
		/// </summary>
		internal bool SetResize(CDtAbstractAnnotationInfo i_annotationInfo)
		{
			bool performed = true;
			try
			{
				if (null != i_annotationInfo)
				{
					// Line style is adjusted before the geometry change, and its result decides
					// whether SetLineInfo runs at the end.
					Boolean isLineStyleAdjusted = adjustLineStyle(i_annotationInfo);

					switch (i_annotationInfo.AppAnnotationType)
					{
						case AnnotationTypes.FreeText:
						case AnnotationTypes.Replacement:
							{
								CDtFreeTextAnnotationInfo info = i_annotationInfo as CDtFreeTextAnnotationInfo;
								// The rich text rectangle is adjusted first, then the text is
								// rebuilt, and the rebuild result becomes the return value.
								adjustRect(info.RichTextData.AnnotationRect);
								performed = setText(i_annotationInfo);
							}
							break;

						case AnnotationTypes.Callout:
							{
								CDtCalloutAnnotationInfo info = i_annotationInfo as CDtCalloutAnnotationInfo;
								IList<Point> calloutLinePoints = new List<Point>();

								// Three leader points are used when start, mid and end all exist,
								// and two when only the mid point is missing. In any other case an
								// empty list is passed and SetCalloutPosition receives zero
								// points.
								if (info.IsStartPointExist && info.IsMidPointExist && info.IsEndPointExist)
								{
									calloutLinePoints.Add(info.StartPoint);
									calloutLinePoints.Add(info.MidPoint);
									calloutLinePoints.Add(info.EndPoint);
								}
								else if (info.IsStartPointExist && !info.IsMidPointExist && info.IsEndPointExist)
								{
									calloutLinePoints.Add(info.StartPoint);
									calloutLinePoints.Add(info.EndPoint);
								}
								SetCalloutPosition(calloutLinePoints);
								// The text box rectangle is set after the leader line, and the
								// text is then rebuilt into it.
								SetFreeTextBoxRect(info.RichTextData.AnnotationRect);
								performed = setText(i_annotationInfo);
							}
							break;

						case AnnotationTypes.Line:
							{
								CDtLineAnnotationInfo info = i_annotationInfo as CDtLineAnnotationInfo;
								CIwDALVINIALineAnnotation lineDalviniaAnno = (m_dalviniaAnnotation as CIwDALVINIALineAnnotation);
								// End point styling comes from the info's line width and is set
								// before both positions.
								CIwEndPointSetting lineEndpointSetting = createEndPointSetting(info.LineWidth);

								lineDalviniaAnno.SetDefaultEndPoint(lineEndpointSetting);

								lineDalviniaAnno.SetStartPosition(CDtPDFModelCommon.ConvertToCPDFLPoint(info.StartPoint, m_pageSize));
								lineDalviniaAnno.SetEndPosition(CDtPDFModelCommon.ConvertToCPDFLPoint(info.EndPoint, m_pageSize));
								break;
							}

						case AnnotationTypes.Polygon:
						case AnnotationTypes.Polyline:
							SetVerticesPositions(i_annotationInfo);
							break;

						case AnnotationTypes.TextStampV310:    // TextStampの合印
							{
								CDtStampAnnotationInfo info = i_annotationInfo as CDtStampAnnotationInfo;
								// The text stamp is rebuilt as a whole, and its result decides
								// performed.
								performed = remakeTextStamp(info);
							}
							break;

						case AnnotationTypes.Stamp:
						case AnnotationTypes.Redact:
							// Stamp and Redact take the info's ExternalRect as the annotation
							// rectangle. Other unlisted types go through resizeRectAnnotation
							// instead.
							SetAnnotationRect(i_annotationInfo.ExternalRect);
							break;

						case AnnotationTypes.ManuscriptText:
							CDtManuscriptTextAnnotationInfo manuscriptInfo = i_annotationInfo as CDtManuscriptTextAnnotationInfo;
							// For ManuscriptText only the rectangle of its popup changes.
							SetPopupAnnotationRect(manuscriptInfo.PopupInfo.AnnotationRect);
							break;

						default:
							resizeRectAnnotation(i_annotationInfo.ExternalRect);
							break;
					}

					// For example, a callout whose line style was adjusted but whose setText
					// returned false skips SetLineInfo and returns false.
					if (isLineStyleAdjusted && performed)
					{
						SetLineInfo(i_annotationInfo);
					}
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				// After an API exception, performed keeps whatever it held when the exception was
				// thrown.
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			return performed;
		}

		/// <summary>
		/// Circle and Square only get adjustRect and report true. Every other type goes through
		/// SetResize and returns its result. A null info returns false here, while SetResize
		/// returns true for null.
		/// </summary>
		internal bool AdjustAnnotationRect(CDtAbstractAnnotationInfo i_annotationInfo)
		{
			bool value = false;
			try
			{
				if (null != i_annotationInfo)
				{

					switch (i_annotationInfo.AppAnnotationType)
					{
						case AnnotationTypes.Circle:
						case AnnotationTypes.Square:
							{
								adjustRect(i_annotationInfo.ExternalRect);
								value = true;
							}
							break;
						default:
							value = SetResize(i_annotationInfo);
							break;
					}
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			return value;
		}

		internal void SetCalloutPosition(IList<Point> i_ptCalloutPosition)
		{
			try
			{
				// One page-space fixed point is built per input point, so an empty list produces
				// an empty callout position array.
				CIwDALVINIAFixedPoint[] calloutPoints = new CIwDALVINIAFixedPoint[i_ptCalloutPosition.Count];

				for (int i = 0; i < calloutPoints.Length; i++)
				{
					calloutPoints[i] = CDtPDFModelCommon.ConvertToCPDFLPoint(i_ptCalloutPosition[i], m_pageSize);
				}
				CIwDALVINIAFreeTextAnnotation calloutAnnotation = (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation);

				// The end point setting comes from the current line width: the fixed LineWidth
				// from the path state is cast to int and converted back to a double.
				CIwEndPointSetting calloutEndpointSetting = createEndPointSetting(CIwTypeConverter.FixedToDouble((int)GetPathState(IwValidPathStateFlag.ValidPathState_LineWidth).LineWidth));

				calloutAnnotation.SetDefaultEndPoint(calloutEndpointSetting);
				// The default end point is set before the callout position.
				calloutAnnotation.SetCalloutPosition(calloutPoints);
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		///  >=2.0.0.0 の時かつ、注釈の種類が「CDtStampAnnotationInfo」の場合、注釈の回転角度を設定する。
		/// </summary>
		/// <param name="i_annotationInfo"></param>
		public void SetStampRotate(CDtAbstractAnnotationInfo i_annotationInfo)
		{
			try
			{
				switch (i_annotationInfo.AppAnnotationType)
				{
					case AnnotationTypes.ImageStamp:
					case AnnotationTypes.Stamp:
					case AnnotationTypes.TextStampV310:    // TextStampの合印
						// Rotation is written only when private data exists and IsVersion2 reports
						// true. Otherwise the stamp is left unrotated.
						CDtPDFPrivateData privateData = this.GetPrivateData();
						if ((null != privateData) && privateData.IsVersion2())
						{
							// The angle is converted to an int before it is set on the annotation.
							int angle = Convert.ToInt32(i_annotationInfo.DrawRotateAngle);    // Rotate値は0以上であれば、整数で扱う
							m_dalviniaAnnotation.SetRotate(angle);       //回転状態を設定
						}
						break;

					default:
						break;
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// 編集オブジェクトの回転角度を注釈の回転状態に反映する
		/// </summary>
		public void SetStampRotate()
		{
			// Reads the rotation from the stamp editor's Group edit objects instead of from an
			// info object, using the annotation type stored in private data. Without a stored type
			// this is None, which does nothing. This overload has no exception handling, so
			// wrapper errors reach the caller.
			CDtPDFPrivateData privateData = this.GetPrivateData();
			if (privateData != null)
			{

				AnnotationTypes annotationTypeForIDP = AnnotationTypes.None;
				if (privateData.AnnotationType.HasValue)
				{
					annotationTypeForIDP = privateData.AnnotationType.Value;
				}

				switch (annotationTypeForIDP)
				{
					case AnnotationTypes.ImageStamp:
					case AnnotationTypes.TextStampV310:    // TextStampの合印
						if (privateData.IsVersion2())
						{
							// grxRotater はEditorが持っている
							IList<CDtDALVINIAEditObjectAccess> editObjects = GetContentsEditor(IwAnnotationType.AnnotationStamp).GetEditObjects();
							// Each Group object sets the rotation in turn, so with several groups
							// the last one wins. With no group the rotation is not touched.
							int angle = 0;
							foreach (CDtDALVINIAEditObjectAccess edit in editObjects)
							{
								IwEditObjectType type = edit.GetEditObjectType();
								if (type == IwEditObjectType.Group)
								{
									angle = Convert.ToInt32(edit.GetRotate());      // Rotate値は0以上であれば、整数で扱う
									m_dalviniaAnnotation.SetRotate(angle);          //回転状態を設定
								}
							}
						}
						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// ポップアップ注釈の位置を移動させる
		/// </summary>
		/// <param name="i_ptPosition"></param>
		public void MovePopupAnnotation(Point i_ptPosition)
		{
			try
			{
				// No popup means nothing to move.
				CIwDALVINIAPopupAnnotation popupAnnotation = m_dalviniaAnnotation.GetPopup();
				if (popupAnnotation != null)
				{
					// The offset is converted to fixed point with the same helper used for
					// coordinates.
					IW_DALVINIA_FIXED offsetX = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_ptPosition.X);
					IW_DALVINIA_FIXED offsetY = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_ptPosition.Y);
					IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)0;
					IW_DALVINIA_FIXED bottom = (IW_DALVINIA_FIXED)0;
					IW_DALVINIA_FIXED right = (IW_DALVINIA_FIXED)0;
					IW_DALVINIA_FIXED top = (IW_DALVINIA_FIXED)0;
					popupAnnotation.GetRect(ref left, ref bottom, ref right, ref top);
					// X is added to left and right and Y is subtracted from bottom and top, so the
					// popup keeps its size. For example, offset (10, 5) on left 100, bottom 200
					// gives left 110, bottom 195 in fixed units.
					left = (IW_DALVINIA_FIXED)((int)left + (int)offsetX);
					right = (IW_DALVINIA_FIXED)((int)right + (int)offsetX);
					bottom = (IW_DALVINIA_FIXED)((int)bottom - (int)offsetY);
					top = (IW_DALVINIA_FIXED)((int)top - (int)offsetY);
					popupAnnotation.SetRect(left, bottom, right, top);
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		private void setModifyDate(AnnotationTypes i_annotationTypes)
		{
			try
			{
				// None and Popup get no modification date, and every other type gets the date
				// built by makeModifyDate.
				switch (i_annotationTypes)
				{
					case AnnotationTypes.None:
					case AnnotationTypes.Popup:
						break;

					default:
						CIwDate date = makeModifyDate();
						m_dalviniaAnnotation.SetModifiedDate(date);
						break;
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// None returns at once. The rest splits on whether the private data shows the editor as
		/// the last thing edited.
		/// </summary>
		internal void UpdateUpdateTimeOfDay(AnnotationTypes i_annotationTypes)
		{
			if (i_annotationTypes != AnnotationTypes.None)
			{ // Noneの場合は文書の背景、モードがなしの場合等、今のところ受け付けないので、抜ける

				CDtPDFPrivateData privateData = GetPrivateData();

				if (isLastEditedAnnotationEditor(privateData))
				{
					// スタンプではない注釈については、Editorを解析して最終編集したオブジェクトで
					// 両方のタイムスタンプを更新。設定しないと片方のタイムスタンプのみ更新となり
					// タイムスタンプが掲げる差異が正確に計算できない。
					// (最終にEditした時を知るためには、Editorを解析する。ことしかできないため、オブジェクト解析)

					CDtAbstractAnnotationInfo info = null;

					// Only private data of an older type version is re-analysed into a full info
					// object. For the current version, info stays null and only the type is
					// recorded.
					if (!privateData.IsCurrentTypeVersion)
					{
						info = null;
						// The type is recomputed from the annotation itself, and only stamps, free
						// text and callouts yield an info.
						AnnotationTypes calcType = this.AnalyzeAnnotationTypes();

						switch (calcType)
						{
							case AnnotationTypes.ImageStamp:
							case AnnotationTypes.TextStampV310:
								info = analyzeStampAnnotationInfo(calcType, DtDataExclusion.None);
								break;

							case AnnotationTypes.Replacement:
							case AnnotationTypes.FreeText:
								info = analyzeFreeTextAnnotationInfo(calcType);
								break;

							case AnnotationTypes.Callout:
								info = analyzeCalloutAnnotationInfo();
								break;

							default:
								break;
						}
					}

					if (info != null)
					{
						UpdatePrivateData(info);
					}
					else
					{
						// This also covers older-version annotations whose computed type has no
						// analyser.
						UpdatePrivateData(i_annotationTypes);
					}
				}
				else
				{
					// eSeal(PDF_AnnotationType_Stamp) をスケーリング移動回転の一部の処理で
					// 変更しても、eSeal では最終編集のみが更新される。
					// 最終編集ではないならば、最終変更した時を保持する。(最終編集した時を別に画面シーケンスで所有する)
					// 以前の編集時点を更新してしまうと、差分なしの外部注釈として扱われるため、
					// 必ず、最終変更時を更新(正確には更新しているわけではないが)する。
					bool isESeal = false;

					// Only Stamp annotations are checked for eSeal edit objects, so isESeal stays
					// false for every other type.
					if (i_annotationTypes == AnnotationTypes.Stamp)
					{
						// スタンプ注釈の編集オブジェクトを取得
						IList<CDtDALVINIAEditObjectAccess> editObjects = this.GetContentsEditor(IwAnnotationType.AnnotationStamp).GetEditObjects();

						isESeal = this.IsESealAnnotation(editObjects);
					}

					if (isESeal)
					{
						// スタンプならば、Privateデータに登録された最終更新オブジェクトを更新する
						UpdatePrivateData(i_annotationTypes);
					}
					else
					{
						// Anything that is not an eSeal just gets its annotation modification date
						// set.
						setModifyDate(i_annotationTypes);
					}
				}
			}
		}

		internal uint GetGroupParent()
		{
			// UInt32.MaxValue is returned both when no parent is set and when an API exception was
			// handled.
			uint ret = UInt32.MaxValue;
			try
			{
				bool setFlag = false;
				uint index = UInt32.MaxValue;

				m_dalviniaAnnotation.GetGroupParent(ref setFlag, ref index);

				// setFlag tells whether the wrapper filled index.
				if (setFlag)
				{
					ret = index;
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			return ret;
		}

		internal IList<uint> GetGroupIndexList()
		{
			IList<uint> list = null;
			try
			{
				uint[] arrGroupIndex = m_dalviniaAnnotation.GetGroupIndex();

				// Returns null when the annotation has no group indices or an API exception was
				// handled.
				if ((null != arrGroupIndex) && (0 != arrGroupIndex.Length))
				{
					list = new List<uint>(arrGroupIndex);
					uint index = GetIndexDALVINIAAnnotationAccess();
					// This annotation's own index is put in front. For example, group indices [4,
					// 7] with own index 2 give [2, 4, 7].
					list.Insert(0, index);
				}
			}
			catch (CIwAPIException cpdflApiException)
			{
				SupportCPDFLAPIException(cpdflApiException);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			return list;
		}

		/// <summary>
		/// 見積線の注釈（四角、円、多角形）→CloudBEzier → 点座標を特殊線長判定用に返す
		/// </summary>
		/// <returns>見積線のポイントリスト ※特殊線長以外の場合は空のリストを返す</returns>
		internal IList<Point> GetCloudBezierPoints()
		{
			// Starts empty, so callers always get a list, never null.
			IList<Point> pointsList = new List<Point>();

			// 線種が特殊線長でない場合は、特殊線長判定に渡す必要がないので処理終了
			LineTypes lineType = analyzeLineTypes(GetPathState(IwValidPathStateFlag.ValidPathState_LineStyle));
			// Only the Cloud and LargeCloud line styles are collected, and any other line style
			// returns the empty list.
			if (LineTypes.Cloud == lineType || LineTypes.LargeCloud == lineType)
			{
				AnnotationTypes annotationType = this.AnalyzeAnnotationTypes();
				// Points are gathered only for these six annotation types, judged by the type
				// analysed from the annotation.
				if (AnnotationTypes.Square == annotationType || AnnotationTypes.Polygon == annotationType ||
					AnnotationTypes.Polyline == annotationType ||
					AnnotationTypes.Circle == annotationType ||
					AnnotationTypes.Replacement == annotationType ||
					AnnotationTypes.Callout == annotationType)
				{
					//座標を格納
					pointsList = this.getCloudBezierPoints();
				}
			}

			return pointsList;
		}

		internal void SetPathState(CIwPathState i_pathState)
		{
			// Null is rejected here rather than passed on, and wrapper errors are not caught in
			// this method.
			if (i_pathState == null)
			{
				throw new ArgumentNullException("i_pathState");
			}
			m_dalviniaAnnotation.SetPathState(i_pathState);
		}

	}
}
