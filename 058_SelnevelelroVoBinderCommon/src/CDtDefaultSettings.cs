/*
 * Loads default output settings (paper size, width, height, orientation and font) from an XML file
 * in the shared application data folder as soon as an instance is created. The constructor first
 * registers a glossary resource dictionary with the current WPF application, then read() walks the
 * XML elements. For each recognised tag, getValue takes the text either from an x:Uid attribute,
 * resolved as an application resource, or from the element's own content; enum tags are then
 * parsed by convertTextToEnum and sizes by convertTextToPoint. Any failure, such as a missing
 * file, an unknown enum name or text that is not a number, propagates out of the constructor.
 */
using System;
using System.Xml;
using System.Windows;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;

using Selnevel.elroVo.Library.UI;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
    using Convert = System.Convert;
	/// <summary>
	/// 出力物のデフォルト設定を保有するクラス
	/// xmlファイルからデフォルト設定を読み取り、保持する
	/// </summary>
	public class CDtDefaultSettings
	{
		/// <summary>
		/// デフォルトの設定ファイル定義
		/// </summary>
		private const string DEFAULT_SETTINGS_FILE = "DefaultSettings.xml";
		/// <summary>
		/// Compared case-sensitively with element names; elements with any other name are ignored.
		/// </summary>
		private const string PAPER_SIZE_TAG = "PaperSize";
		private const string PAPER_WIDTH_TAG = "PaperWidth";
		private const string PAPER_HEIGHT_TAG = "PaperHeight";
		private const string PAPER_ORIENT_TAG = "PaperOrient";
		private const string FONT_TAG = "Font";
		/// <summary>
		/// uid属性名
		/// </summary>
		private const string ATTRIBUTE_UID = "x:Uid";

		/// <summary>
		/// 用紙サイズ
		/// </summary>
        public PaperKind PaperSize
        {
            // A property whose tag is missing from the file keeps its type's default value.
            get;
            set;
        }
        /// <summary>
        /// 用紙幅
        /// </summary>
        public int PaperWidth
        {
            get;
            set;
        }

        /// <summary>
        /// 用紙高さ
        /// </summary>
        public int PaperHeight
        {
            get;
            set;
        }

        /// <summary>
        /// 用紙向き
        /// </summary>
        public DtPaperOrient PaperOrient
        {
            get;
            set;
        }

		/// <summary>
		/// フォント属性
		/// </summary>
		public string Font
		{
			get;
			set;
		}

		/// <summary>
		/// ctor
		/// </summary>
		public CDtDefaultSettings()
		{
			// 用語集ファイルの登録(共通)
			setGlossaryFile();

            // Must follow setGlossaryFile, because getValue resolves x:Uid values through
            // Application.Current resources.
            this.read();
        }

		/// <summary>
		/// 文字列化
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "PaperSize:{0} PaperWidth:{1} PaperHeight:{2} PaperOrient:{3} Font:{4}",
				this.PaperSize, this.PaperWidth, this.PaperHeight, this.PaperOrient, this.Font);
		}

		#region private関数

        /// <summary>
        /// ファイルから読み込む
        /// </summary>
        private void read()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Joined with a backslash under the common app-data folder for "BinderLib"; a
                // missing file makes the first Read throw, and the constructor rethrows.
                string settingsFilePath = string.Format(CultureInfo.InvariantCulture,
                    "{0}\\{1}", CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), DEFAULT_SETTINGS_FILE);

                string tagname = string.Empty;

				using (XmlTextReader reader = new XmlTextReader(settingsFilePath))
                {
                    // A null resolver stops the reader from fetching external resources such as
                    // DTDs referenced by the file.
                    reader.XmlResolver = null;

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            // Only start tags are handled; text content is reached by getValue,
                            // which reads forward from the element.
                            case XmlNodeType.Element:
                                {
                                    tagname = reader.Name;
									
                                    switch (tagname)
                                    {
										case PAPER_SIZE_TAG:
                                            this.PaperSize = (PaperKind)this.convertTextToEnum(typeof(PaperKind), this.getValue(reader));
                                            tagname = string.Empty;
                                            break;

										case PAPER_WIDTH_TAG:
                                            this.PaperWidth = this.convertTextToPoint(this.getValue(reader));
                                            tagname = string.Empty;
                                            break;

										case PAPER_HEIGHT_TAG:
                                            this.PaperHeight = convertTextToPoint(this.getValue(reader));
                                            tagname = string.Empty;
                                            break;

										case PAPER_ORIENT_TAG:
                                            this.PaperOrient = (DtPaperOrient)this.convertTextToEnum(typeof(DtPaperOrient), this.getValue(reader));
                                            tagname = string.Empty;
                                            break;

										case FONT_TAG:
											this.Font = this.getValue(reader);
											tagname = string.Empty;
											break;
									}

                                    break;
                                }
                        }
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
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定した列挙型に列挙子/テキストが存在するか確認列挙子を取得
        /// </summary>
        /// <param name="i_enumType">確認対象の列挙型</param>
        /// <param name="i_text">確認対象の文字列</param>
        /// <returns>列挙子。存在しない場合は-1</returns>
        private object convertTextToEnum(Type i_enumType, string i_text)
        {
            object er = -1;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_enumType, i_text);

                // The string form of IsDefined matches names exactly and case-sensitively: "A4"
                // passes for PaperKind, while "a4" or a numeric string like "9" fails and throws
                // CIwException.
                if (Enum.IsDefined(i_enumType, i_text))
                {
                    er = Enum.Parse(i_enumType, i_text);
                }
                else
                {
                    string errorMessage = "未知の列挙子";
                    throw new CIwException(errorMessage, "BCM");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", er);
            }

            return er;
        }

        /// <summary>
        /// テキストを1/100インチ単位に変換
        /// </summary>
        /// <param name="i_text"></param>
        /// <returns>テキストを1/100インチ単位に変換した値</returns>
        private int convertTextToPoint(string i_text)
        {
            int er = -1;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_text);
                // InvariantCulture means "2100.5" always parses with a dot as the decimal
                // separator; text that is not a number throws FormatException.
                double value = Convert.ToDouble(i_text, CultureInfo.InvariantCulture);
                // 取得したmmはcmに変換されているので元に戻す
                er = CIwUnitConverter.MmToPt(value / 10.0);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", er);
            }
            return er;
        }

		/// <summary>
		/// xmlから入力された文字列を読み込む
		/// </summary>
		/// <param name="i_reader">使用するxmlReader</param>
		/// <returns>入力読み込まれた文字列</returns>
		private string getValue(XmlTextReader i_reader)
		{
            string er = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_reader);
                string givenValue;
                // With an x:Uid attribute the value comes from application resources; FindResource
                // throws if the key is missing, and a non-string resource gives null through the
                // as cast.
                if (!string.IsNullOrEmpty(givenValue = i_reader.GetAttribute(ATTRIBUTE_UID)))
                {
                    er = Application.Current.FindResource(givenValue) as string;
                }
                else
                {
                    // Without a uid, the reader moves to the next node, normally the text inside
                    // the element, such as "A4" in <PaperSize>A4</PaperSize>; the outer loop in
                    // read() then continues after that node.
                    i_reader.Read();
                    er = i_reader.Value;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", er);
            }
            return er;
		}

		/// <summary>
		/// 用語集ファイルの登録
		/// </summary>
		private static void setGlossaryFile()
		{
			// Adds the glossary dictionary to the current application's merged dictionaries; this
			// needs a running WPF Application.
			CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_binder_editor.xaml");
		}

		#endregion
	}
}
