/*
 * Converts rich-text paragraphs between the CDtRichTextParagraphInfo/CDtRichTextRunInfo form and
 * the CDtRichTextParagraphData/CDtRichTextRunData form. The instance Convert and ConvertBack are
 * the binding entry points: they log entry and exit, then hand off to static overloads that walk
 * paragraphs and then runs. Toward the Data form, line height and font size go from points to
 * device pixels and newlines are stripped from run text. On the way back, units return to points
 * and a newline is added to every paragraph except the last, so paragraph breaks survive a round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
	public class CDtParagraphConverter : IValueConverter
	{
		#region Field
		/// <summary>
		/// Shared by every instance and by the static overloads, for trace and error logging.
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger( "ANO" );
        #endregion

		#region Constructor
		public CDtParagraphConverter() 
		{
			// Construction only writes trace entries; there is no state to set up.
			try 
			{
				s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
			}
			finally 
			{
				s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
			}
		}
		#endregion
		
        #region Method

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object ret = DependencyProperty.UnsetValue;
			
			try 
			{
				s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}",
					value, targetType, parameter, culture);
				
				// The as-cast selects the IList<CDtRichTextParagraphInfo> overload. A null or
				// non-list value makes that overload throw ArgumentNullException, which the catch
				// below logs before UnsetValue is returned.
				ret = Convert(value as IList<CDtRichTextParagraphInfo>);
				
				return ret;
			}
			catch (Exception ex)
			{
				s_logger.LogErrorException(ex);
				ret = DependencyProperty.UnsetValue;
			}
			finally 
			{
				// Runs on both the success and the failure path and logs whichever ret was settled
				// on.
				s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
					"Result = {0}", ret);
			}

			return ret;
		}

        /// <summary>
        /// Unlike the reverse list overload, this one throws on a null list instead of returning
        /// null. Paragraphs keep their order, with one output for each input.
        /// </summary>
        public static IList<CDtRichTextParagraphData> Convert(IList<CDtRichTextParagraphInfo> i_paragraphInfoList)
		{
			List<CDtRichTextParagraphData> retList = null;

			//Declare loop variable of for and foreach.
			int i = 0;

			if (i_paragraphInfoList == null)
			{
				throw new ArgumentNullException("i_paragraphInfoList");
			}
			CDtRichTextParagraphData tmp;

			retList = new List<CDtRichTextParagraphData>();
			for (i = 0; i < i_paragraphInfoList.Count; i++)
			{
				tmp = Convert(i_paragraphInfoList[i]);
				retList.Add(tmp);
			}
			return retList;
		}

		public static CDtRichTextParagraphData Convert(CDtRichTextParagraphInfo i_paragraphInfo)
		{
			CDtRichTextParagraphData retInfo = null;

			if (i_paragraphInfo == null)
			{
				throw new System.ArgumentNullException("i_paragraphInfo");
			}

			//Set to paragraph class.
			retInfo = new CDtRichTextParagraphData();

			// The point value goes through the fixed-point helper first and is then converted to
			// device pixels. The reverse path applies DevPixelToPt and then FixedToDouble.
			retInfo.LineHeight = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(i_paragraphInfo.LineHeight));
			retInfo.TextAlignment = i_paragraphInfo.TextAlignment;

			foreach (var run in i_paragraphInfo.RunList)
			{
				var data = Convert(run);
				retInfo.RunList.Add(data);
			}
			return retInfo;
		}

		public static CDtRichTextRunData Convert(CDtRichTextRunInfo i_runInfo)
		{
			if (i_runInfo == null)
			{
				throw new System.ArgumentNullException("i_runInfo");
			}

			CDtRichTextRunData retInfo = new CDtRichTextRunData();

			//Convert Text.
			var text = i_runInfo.Text.Replace("\n", string.Empty);
			// The previous line removes newlines because in this form paragraph breaks are carried
			// by the paragraph list. The reverse list overload adds them back.
			retInfo.Text = text;

			//Convert FontSettings.
			//1)Convert by Typeface.
			var typeface = new CDtTextPropertySettings(
				i_runInfo.FontSettings.FontName, CultureInfo.CurrentCulture);
			typeface.IsBold = i_runInfo.FontSettings.IsBold;
			typeface.IsItalic = i_runInfo.FontSettings.IsItalic;
			
			// Name, bold and italic are resolved to a WPF family, weight, style and stretch
			// through CDtTextPropertySettings, using the current culture.
			retInfo.FontFamily = typeface.FontFamily;
			retInfo.FontWeight = typeface.FontWeight;
			retInfo.FontStyle = typeface.FontStyle;
			retInfo.FontStretch = typeface.FontStretch;
			//2)Convert by other element.
			//Convert font color.
			retInfo.FontColor = i_runInfo.FontSettings.FontColor;

			//Convert font size.
			retInfo.FontSize = CDtDataConvertCommon.ConvertPointToDevPixel(i_runInfo.FontSettings.FontSize);

			//Convert IsStrikethrough.
			retInfo.IsStrikethrough = i_runInfo.FontSettings.IsStrikethrough;

			//Convert IsUnderLine.
			retInfo.IsUnderLine = i_runInfo.FontSettings.IsUnderline;

			return retInfo;
		}
        
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object ret = null;
			
			try 
			{
				s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}",
					value, targetType, parameter, culture);
				
				// This as-cast selects the IList<CDtRichTextParagraphData> overload, which returns
				// null instead of throwing when its input is null.
				ret = Convert(value as IList<CDtRichTextParagraphData>);
				return ret;
			}
			catch (Exception ex)
			{
				s_logger.LogErrorException(ex);
				ret = null;
			}
			finally 
			{
				s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
					"Result = {0}", ret);
			}

			return ret;
		}
        
		public static IList<CDtRichTextParagraphInfo> Convert(IList<CDtRichTextParagraphData> i_richTextParagraphData)
		{
			IList<CDtRichTextParagraphInfo> retList = null;

			try
			{
				s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
					"Argument = {0}", i_richTextParagraphData);

				if (i_richTextParagraphData != null)
				{
					retList = new List<CDtRichTextParagraphInfo>();
					for (int i = 0; i < i_richTextParagraphData.Count; i++)
					{
						var paragraph = i_richTextParagraphData[i];

						CDtRichTextParagraphInfo info = new CDtRichTextParagraphInfo();

						info.LineHeight = CIwTypeConverter.FixedToDouble(
							CIwUnitConverter.DevPixelToPt(paragraph.LineHeight));
						info.TextAlignment = paragraph.TextAlignment;

						var runList = convert(paragraph.RunList);
						// Example: three paragraphs whose last runs read "A", "B" and "C" come out
						// as "A\n", "B\n" and "C". The final paragraph gets no trailing newline.
						if (i < i_richTextParagraphData.Count - 1)
						{
							int runPos = runList.Count - 1;
							// This edits the newly built run info only; the Data-side run is left
							// unchanged.
							string orgText = runList[runPos].Text + "\n";
							runList[runPos].Text = orgText;
						}
						info.SetRunList(runList);
						retList.Add(info);
					}
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
					"Return = {0}", retList);
			}

			return retList;
		}
		
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
		}

		private static IList<CDtRichTextRunInfo> convert(IList<CDtRichTextRunData> i_richTextData)
		{
			IList<CDtRichTextRunInfo> retList = new List<CDtRichTextRunInfo>();
			CDtRichTextRunInfo runInfo = null;
			
			foreach (var data in i_richTextData)
			{
				runInfo = new CDtRichTextRunInfo();
				runInfo.Text = data.Text;
				runInfo.FontSettings = new CDtRichTextFontSettingsInfo();
				
				// Rebuilds a WPF Typeface from the run's four font parts so
				// CDtTextPropertySettings can derive the font name and the bold and italic flags
				// from it.
				Typeface typeface = new Typeface(data.FontFamily, data.FontStyle, data.FontWeight, data.FontStretch);
				CDtTextPropertySettings convertTypeface = new CDtTextPropertySettings();
				convertTypeface.SetWpfTypeFace(typeface);

				runInfo.FontSettings.FontName = convertTypeface.FontName;
				runInfo.FontSettings.IsBold = convertTypeface.IsBold;
				runInfo.FontSettings.IsItalic = convertTypeface.IsItalic;

				runInfo.FontSettings.FontSize = 
					CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(data.FontSize));
				// The as-cast leaves FontColor null when the run's brush is not a SolidColorBrush.
				runInfo.FontSettings.FontColor = data.FontColor as SolidColorBrush;
				runInfo.FontSettings.IsUnderline = data.IsUnderLine;
				runInfo.FontSettings.IsStrikethrough = data.IsStrikethrough;

				retList.Add(runInfo);
			}

			return retList;
		}
		#endregion
	}
}
