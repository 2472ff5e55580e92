/*
 * Walks a page's drawing data string and hands out its piece-info annotations one at a time.
 * FindPieceInfoAnnotationsData checks the string and sets up a lazy iterator.
 * NextSinglePieceInfoData advances that iterator and returns null once it is exhausted.
 * FindDataTerminate ends the underlying CDtDrawDataAnalyzeEnumerator early. The constructor's page
 * ID, boxes, ratio and offset are passed unchanged to that enumerator when the iterator first
 * runs.
 */
#define CODE_ANALYSIS

using System;
using System.Windows;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// <para> Description: Extract a drawing information from SourceImage. </para>
    /// </summary>
    public class CDtDrawDataAnalyzer
	{
		/// <summary> Member variable </summary>
		private string m_drawData               = null;
		private IEnumerator<CDtAbstractAnnotationInfo> m_pieceInfoAnnotationsEnumerator;
		private CDtDrawDataAnalyzeEnumerator m_drawDataAnalyzeEnumerator = null;
		private int m_pageID                    =Int32.MinValue;
		private Rect m_mediaBox                 = Rect.Empty;
		private Rect m_cropBox                  = Rect.Empty;
		private double m_expandRatio = 1.0;
		private Point m_drawOffset              = new Point(0, 0);
		
		/// <summary>
		/// constructor
		/// </summary>
		public CDtDrawDataAnalyzer(int i_pageID, string i_drawData, Rect i_mediaBox, Rect i_cropBox,double i_expandRatio,Point i_offset)
		{
			this.m_drawData = null;
			this.m_drawDataAnalyzeEnumerator = null;
			m_pageID=i_pageID;
			m_drawData          = i_drawData;
			m_mediaBox          = i_mediaBox;
			m_cropBox          = i_cropBox;
			m_expandRatio = i_expandRatio;
			m_drawOffset        = i_offset;
		}

		/// <summary>
		/// Throws InvalidDataException when the draw data is null or empty. Calling it again
		/// replaces the iterator, so the next read starts a fresh pass.
		/// </summary>
		public void FindPieceInfoAnnotationsData()
		{
			if (String.IsNullOrEmpty(this.m_drawData))
			{
				throw new InvalidDataException();
			}
			
			// No analysis runs here. The iterator body, including creating and starting the
			// analyze enumerator, runs only on the first NextSinglePieceInfoData call.
			m_pieceInfoAnnotationsEnumerator = analyzePieceInfoAnnotationsData();
		}
		
		/// <summary>
		/// Needs FindPieceInfoAnnotationsData first, because until then the enumerator field is
		/// null. Callers loop until this returns null.
		/// </summary>
		public CDtAbstractAnnotationInfo NextSinglePieceInfoData()
		{
			if (m_pieceInfoAnnotationsEnumerator.MoveNext()) {
				return m_pieceInfoAnnotationsEnumerator.Current;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Does nothing until the first NextSinglePieceInfoData call has created the analyze
		/// enumerator. This is the only End call reached when an exception has cut the iteration
		/// short.
		/// </summary>
		public void FindDataTerminate()
		{
			if (m_drawDataAnalyzeEnumerator != null)
			{
				this.m_drawDataAnalyzeEnumerator.End();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private IEnumerator<CDtAbstractAnnotationInfo> analyzePieceInfoAnnotationsData()
		{
			this.m_drawDataAnalyzeEnumerator = new CDtDrawDataAnalyzeEnumerator(m_pageID, this.m_drawData, this.m_mediaBox, this.m_cropBox, m_expandRatio, this.m_drawOffset);
			this.m_drawDataAnalyzeEnumerator.Start();
			bool bIsNextData = false;
			do
			{
				try
				{
					bIsNextData = this.m_drawDataAnalyzeEnumerator.MoveNextPieceInfoAnnotationsData();
				}
				catch (Exception)
				{
					bIsNextData = false;
					// Any exception from the analyzer ends the sequence as if no data remained, so
					// the caller just sees null. The End call at the bottom is not reached on this
					// path.
					yield break;
				}
				if (bIsNextData)
				{
					CDtAbstractAnnotationInfo annot = this.m_drawDataAnalyzeEnumerator.CurrentPieceInfoData;
					// A null entry is skipped, but the loop goes on, so it does not end the
					// sequence.
					if (annot != null)
					{
						yield return annot;
					}
				}
			} while (bIsNextData);// Read draw data.
			this.m_drawDataAnalyzeEnumerator.End();
		}
	}
}
