/*
 * Writes a print template to a UTF-8 XML file. SaveXml builds the whole document in a fixed
 * element order and calls saveSettingsStringAsXml twice to emit the two Attributes lists. When the
 * target file already exists, the document is first written to a temporary file, which is only
 * moved over the target after the write succeeds. On any failure the file being written is
 * deleted, and the exception is logged and rethrown. The icon bytes and the stamp, header and
 * footer images are written as base64, so the XML carries them itself.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common;

    using CDtPrintTemplateList = System.Collections.ObjectModel.Collection<CDtPrintTemplate>;

    /// <summary>
    /// 印刷テンプレートXMLにアクセスするヘルパークラスです。
    /// </summary>
    internal static class CDtPrintTemplateXmlHelper
    {
        /// <summary>
        /// 印刷テンプレートをXMLに保存します。
        /// </summary>
        /// <param name="i_printTemplate">印刷テンプレート。</param>
        /// <param name="i_outputPath">保存先パス。</param>
        /// <param name="i_majorVersion">メジャーバージョン番号。</param>
        /// <param name="i_minorVersion">マイナーバージョン番号。</param>
        /// <param name="i_compatibleVersion">下位互換バージョン番号。</param>
        internal static void SaveXml(CDtPrintTemplate i_printTemplate, string i_outputPath, double i_majorVersion, double i_minorVersion, double i_compatibleVersion)
        {
            try
            {
                // Logs entry with the template and the output path, and the finally block at the
                // end logs exit on both the success and the failure paths.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_printTemplate, i_outputPath);

                // The icon stays null when the template has none, and the Icon element below is
                // then written empty.
                byte[] icon = null;
                if (i_printTemplate.Icon != null)
                {
                    Stream resourceStream = i_printTemplate.Icon.StreamSource;
                    // Rewinds the icon stream so the bytes are read from the start even if the
                    // stream was read before.
                    resourceStream.Position = 0;
                    icon = new byte[resourceStream.Length];
                    // The checked cast makes a stream longer than int.MaxValue throw
                    // OverflowException instead of passing a wrapped negative count to Read.
                    resourceStream.Read(icon, 0, checked((int)resourceStream.Length));
                }

                // The writer is kept outside the using block so the finally can dispose it when
                // the XmlTextWriter constructor itself fails.
                StreamWriter stream = null;
                string tmpOutputPath = string.Empty;

                try
                {
                    string tmpfileName = string.Empty;
                    // A temporary file is used only when the target already exists, so an existing
                    // template is not truncated before the new content is complete.
                    if (File.Exists(i_outputPath))
                    {
                        tmpfileName = CDtTemporaryFolderCreater.CreateTempFileName(i_outputPath);
                    }

                    // A new target, or an empty temporary name, makes the document go straight to
                    // i_outputPath.
                    tmpOutputPath = string.IsNullOrEmpty(tmpfileName) ? i_outputPath : tmpfileName;

                    // Passing false overwrites rather than appends, so a leftover file at the
                    // temporary path is replaced.
                    stream = new StreamWriter(tmpOutputPath, false, Encoding.GetEncoding("utf-8"));
                    using (var w = new XmlTextWriter(stream))
                    {
                        // From here the XmlTextWriter owns the stream and closes it when the using
                        // block disposes it. Clearing the local keeps the outer finally from
                        // disposing it a second time.
                        stream = null;

                        w.WriteStartDocument();
                        w.WriteStartElement("Template");
                        // Declares the x prefix for the XAML namespace so the x:Uid attributes on
                        // Name, Setting and Value elements can be written.
                        w.WriteAttributeString("xmlns", "x", null, "http://schemas.microsoft.com/winfx/2006/xaml");
                        w.WriteString(Environment.NewLine);
                        // Only the Name element is guarded here, so a failure while writing the
                        // template name is reported as a registration error rather than a generic
                        // one.
                        try
                        {
                            // 名前をWrite
                            w.WriteStartElement("Name");
                            // Writes an empty x:Uid attribute before the name text; the same
                            // pattern is repeated for each Setting and Value element.
                            w.WriteStartAttribute("x", "Uid", null);
                            w.WriteString(string.Empty);
                            w.WriteEndAttribute();
                            w.WriteString(i_printTemplate.Name);
                            w.WriteEndElement();
                        }
                        catch (Exception e)
                        {
                            // Wraps the cause in CDtCanNotRegistTemplateNameException and logs it
                            // here. The outer catch then deletes the partial file and logs it
                            // again before it propagates.
                            var e2 = new CDtCanNotRegistTemplateNameException("登録不可能なテンプレート名称が指定されました。", e);
                            CDtDefines.LOGGER.LogErrorException(e2);
                            throw e2;
                        }

                        // The newlines are written as text nodes between elements, which puts each
                        // top-level element on its own line in the file.
                        w.WriteString(Environment.NewLine);

                        // デフォルトか
                        w.WriteElementString("IsPreset", Convert.ToInt32(i_printTemplate.IsPreset, CultureInfo.CurrentCulture).ToString(CultureInfo.CurrentCulture));
                        w.WriteString(Environment.NewLine);

                        // 用紙サイズ・用紙向き自動判定の操作を記録しているか
                        w.WriteElementString("IsAutoPaperOrient", Convert.ToInt32(i_printTemplate.IsAutoPaperOrient, CultureInfo.CurrentCulture).ToString(CultureInfo.CurrentCulture));
                        // The flags above become "1" for true and "0" for false. The three version
                        // numbers that follow use the invariant culture, so a value such as 1.5 is
                        // always stored as "1.5" whatever decimal separator the current locale
                        // uses.
                        w.WriteString(Environment.NewLine);

                        // メジャーバージョン
                        w.WriteElementString("Version", i_majorVersion.ToString(CultureInfo.InvariantCulture));
                        w.WriteString(Environment.NewLine);

                        // マイナーバージョン
                        w.WriteElementString("MinorVersion", i_minorVersion.ToString(CultureInfo.InvariantCulture));
                        w.WriteString(Environment.NewLine);

                        // 下位互換バージョン
                        w.WriteElementString("CompatibleVersion", i_compatibleVersion.ToString(CultureInfo.InvariantCulture));
                        w.WriteString(Environment.NewLine);

                        // The icon bytes read earlier are written as one base64 text node inside
                        // Icon.
                        w.WriteStartElement("Icon");
                        if (icon != null)
                        {
                            w.WriteBase64(icon, 0, icon.Length);
                        }

                        w.WriteEndElement();
                        w.WriteString(Environment.NewLine);

                        // The icon set is serialized under the element name IconSet. WriteRaw
                        // inserts that markup unescaped, so it must already be well-formed XML.
                        string serializedXmlText = CDtXmlSerializer.ToXml("IconSet", i_printTemplate.IconSet);
                        w.WriteRaw(serializedXmlText);
                        w.WriteString(Environment.NewLine);

                        // The compatible settings are wrapped in a new CDtPrintSettings and
                        // written as raw XML of the Compatible type. They are followed by an
                        // Attributes list holding every compatible setting string.
                        var compatibleSettings = new CDtPrintSettings(i_printTemplate.CompatiblePrintSettings);

                        // 互換印刷設定をWrite
                        w.WriteRaw(CDtPrintSettingsConverter.ToXmlText(compatibleSettings, DtPrintSettingsType.Compatible));

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // 属性値・属性設定リストの格納
                        w.WriteStartElement("Attributes");

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // 属性リストの格納
                        saveSettingsStringAsXml(i_printTemplate.CompatibleSettingsString, true, w);

                        // 属性値・属性設定リスト
                        w.WriteEndElement();

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // パラメータの格納
                        w.WriteStartElement("Parameters");

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // 印刷対象属性(key, valueがテキスト)
                        var tmpSettings = new CDtPrintSettings(i_printTemplate.BasePrintSettings);

                        // Before conversion, the stamp setting and the header and footer images
                        // are switched to base64, so the Parameters section embeds the images
                        // rather than referring to them.
                        if (tmpSettings.IsExistAttribute(DtAttribute.StampSetting))
                        {
                            // スタンプをbase64でテンプレートに入れる。
                            var stampManager = tmpSettings.GetValue(DtAttribute.StampSetting) as CDtStampManager;
                            stampManager.Base64 = true;
                            // Stores the switched stamp manager back under the same attribute so
                            // the conversion below sees the change.
                            tmpSettings.SetValue(DtAttribute.StampSetting, stampManager);
                        }

                        if (tmpSettings.IsExistAttribute(DtAttribute.Header))
                        {
                            // ヘッダ設定の印刷URLをbase64でテンプレートに入れる。
                            var header = tmpSettings.GetValue(DtAttribute.Header) as CDtHeaderFooter;
                            // Turns on base64 output for the header image before the settings are
                            // written.
                            CDtHeaderFooterUtility.SetHeaderFooterImageBase64(header, true);
                            tmpSettings.SetValue(DtAttribute.Header, header);
                        }

                        if (tmpSettings.IsExistAttribute(DtAttribute.Footer))
                        {
                            // フッタ設定の印刷URLをbase64でテンプレートに入れる。
                            var footer = tmpSettings.GetValue(DtAttribute.Footer) as CDtHeaderFooter;
                            // Same switch for the footer, applied independently, so a template may
                            // have any mix of stamp, header and footer.
                            CDtHeaderFooterUtility.SetHeaderFooterImageBase64(footer, true);
                            tmpSettings.SetValue(DtAttribute.Footer, footer);
                        }

                        // Writes the base settings as raw XML. They are followed by an Attributes
                        // list of only the device-dependent setting strings, then by the
                        // difference settings, all inside Parameters.
                        w.WriteRaw(CDtPrintSettingsConverter.ToXmlText(tmpSettings, DtPrintSettingsType.Base));

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // 属性値・属性設定リストの格納
                        w.WriteStartElement("Attributes");

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // 属性リストの格納
                        saveSettingsStringAsXml(i_printTemplate.SettingsString, false, w);

                        // 属性値・属性設定リスト
                        w.WriteEndElement();

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // 差分印刷設定ドキュメント
                        var diffSettings = new CDtPrintSettings(i_printTemplate.DifferentPrintSettings);

                        // テンプレートの差分印刷設定をWrite
                        w.WriteRaw(CDtPrintSettingsConverter.ToXmlText(diffSettings, DtPrintSettingsType.Difference));

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // Parametersタグの終了
                        w.WriteEndElement();

                        // xml改行
                        w.WriteString(Environment.NewLine);

                        // Closes the Template root element. EndDocument then closes any element
                        // still open.
                        w.WriteEndElement();
                        w.WriteEndDocument();
                    }

                    // A non-empty temporary name means the target existed. The completed temporary
                    // file is handed to CIwFile.Replace together with the target path.
                    if (!string.IsNullOrEmpty(tmpfileName))
                    {
                        CIwFile.Replace(tmpfileName, i_outputPath);
                    }
                }
                catch (Exception)
                {
                    // tmpOutputPath is the temporary file, or the target itself when it did not
                    // exist before. In either case the partially written file is removed, so no
                    // incomplete template is left behind.
                    if (!string.IsNullOrEmpty(tmpOutputPath) && File.Exists(tmpOutputPath))
                    {
                        File.Delete(tmpOutputPath);
                    }

                    // Rethrows the original exception unchanged so the outer handlers can log it.
                    throw;
                }
                finally
                {
                    // Non-null only when the XmlTextWriter constructor threw before taking
                    // ownership of the stream.
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory errors get the same log-and-rethrow handling as every other
                // exception.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 中間属性リストで指定された属性をXMLに保存します。
        /// </summary>
        /// <param name="i_settingsString">中間属性のリスト。</param>
        /// <param name="i_forCompatible">下位互換用の属性だけか。</param>
        /// <param name="io_writer">XMLライター。</param>
        private static void saveSettingsStringAsXml(IList<CDtSettingString> i_settingsString, bool i_forCompatible, XmlTextWriter io_writer)
        {
            // The caller opens and closes the surrounding Attributes element, so this method
            // writes only the Attribute children.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null list writes nothing, which leaves the enclosing Attributes element empty.
                if (i_settingsString != null)
                {
                    // 保存対象の属性リスト
                    IList<CDtSettingString> attrs = new List<CDtSettingString>();
                    // For the compatible section every setting string is written. Otherwise only
                    // entries with DependenceDevice true are written. For example, three strings
                    // with one device-dependent entry give three Attribute elements in the first
                    // section and one in the second.
                    if (i_forCompatible)
                    {
                        attrs = i_settingsString;
                    }
                    else
                    {
                        foreach (CDtSettingString setting in i_settingsString)
                        {
                            if (setting.DependenceDevice == true)
                            {
                                attrs.Add(setting);
                            }
                        }
                    }

                    // Each entry becomes an Attribute element with an ID taken from
                    // setting.Attribute.ToString(), holding a Setting child with the name and a
                    // Value child with the value.
                    foreach (CDtSettingString setting in attrs)
                    {
                        io_writer.WriteStartElement("Attribute");
                        io_writer.WriteStartAttribute("ID");
                        io_writer.WriteString(setting.Attribute.ToString());
                        io_writer.WriteEndAttribute();

                        io_writer.WriteString(Environment.NewLine);

                        // Setting and Value each carry an empty x:Uid attribute, like the template
                        // Name element. Their text is escaped by WriteString.
                        io_writer.WriteStartElement("Setting");
                        io_writer.WriteStartAttribute("x", "Uid", null);
                        io_writer.WriteString(string.Empty);
                        io_writer.WriteEndAttribute();
                        io_writer.WriteString(setting.Name);
                        io_writer.WriteEndElement();

                        io_writer.WriteString(Environment.NewLine);

                        io_writer.WriteStartElement("Value");
                        io_writer.WriteStartAttribute("x", "Uid", null);
                        io_writer.WriteString(string.Empty);
                        io_writer.WriteEndAttribute();
                        io_writer.WriteString(setting.Value);
                        io_writer.WriteEndElement();

                        io_writer.WriteString(Environment.NewLine);

                        // Closes the Attribute element for this entry, followed by a newline so
                        // the next entry starts on its own line.
                        io_writer.WriteEndElement();
                        io_writer.WriteString(Environment.NewLine);
                    }
                }
            }
            finally
            {
                // Logs exit here even when a write throws, because the exception itself is left
                // for SaveXml to handle.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
