/*
 * Fetches the ScanToSend button spec from a device on a background thread and decodes its two XML
 * byte payloads into the caller's registration data. The constructor attaches the DoWork handler.
 * That handler takes the registration information from the worker argument and asks its custom
 * menu button for the spec. It then passes the button schema bytes to decodeButtonSchema and the
 * device setting bytes to decodeDeviceSetting. Decoded objects are stored on the registration's
 * ButtonSpecInfo, while e.Result always carries a CDtResultData whose Result is Success, Warning
 * with a message, or Cancel. The decoders record a code in m_errorMessageWD before throwing, and
 * the DoWork catch blocks turn that code into the user message.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    // *****************************************************************************
    /// <summary>
    /// SendToBox設定モジュールボタン・スペック取得業務ワーカークラス
    /// </summary>
    // *****************************************************************************
    public class CDtSBSettingGetButtonSpecBusinessWorker : CDtSBSettingDialogBusinessWorkerBase
    {
        #region プライベート変数

        /// <summary>
        /// エラー発生箇所(WD)
        /// </summary>
        private string m_errorMessageWD;

        #endregion

        #region プライベート定数

        /// <summary>
        /// it_COLOR_MODE
        /// </summary>
        private const string IT_COLOR_MODE = "it_COLOR_MODE";
        /// <summary>
        /// it_RESOLUTION
        /// </summary>
        private const string IT_RESOLUTION = "it_RESOLUTION";
        /// <summary>
        /// it_FILE_FORMAT
        /// </summary>
        private const string IT_FILE_FORMAT = "it_FILE_FORMAT";
        /// <summary>
        /// IT_TWO_SIDED_ORIGINAL
        /// </summary>
        private const string IT_TWO_SIDED_ORIGINAL = "IT_TWO_SIDED_ORIGINAL";
        /// <summary>
        /// it_TWO_SIDED_ORIGINAL_TYPE
        /// </summary>
        private const string IT_TWO_SIDED_ORIGINAL_TYPE = "it_TWO_SIDED_ORIGINAL_TYPE";
        /// <summary>
        /// IT_TWO_SIDED_SCAN
        /// </summary>
        private const string IT_TWO_SIDED_SCAN = "IT_TWO_SIDED_SCAN";
        /// <summary>
        /// it_TWO_SIDED_SCAN_TYPE
        /// </summary>
        private const string IT_TWO_SIDED_SCAN_TYPE = "it_TWO_SIDED_SCAN_TYPE";
        /// <summary>
        /// it_SCAN_DENSITY_TYPE
        /// </summary>
        private const string IT_SCAN_DENSITY_TYPE = "it_SCAN_DENSITY_TYPE";
        /// <summary>
        /// IT_DENSITY_VALUE
        /// </summary>
        private const string IT_DENSITY_VALUE = "IT_DENSITY_VALUE";
        /// <summary>
        /// it_ORIGINAL_TYPE
        /// </summary>
        private const string IT_ORIGINAL_TYPE = "it_ORIGINAL_TYPE";
    
        /// <summary>
        /// Format for decoder failures. {0} receives the detail text passed by decodeButtonSchema
        /// or decodeDeviceSetting, and the result becomes the FormatException's message. That
        /// message is only logged; the text shown to the user comes from MG_SND_0020 and the error
        /// code.
        /// </summary>
        public const string MESSAGE_XML_FORMAT_ERROR = "取得したXMLの内容が不正です。詳細：{0}";

        #endregion
        // ================================
        //  パブリック メソッド
        // ================================

        #region パブリック メソッド

        // *****************************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        // *****************************************************************************
        public CDtSBSettingGetButtonSpecBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);

                DoWork += doWorkGetButtonSpecEventHandler;
                // Starts null. The decoders overwrite it just before throwing, and the DoWork
                // catch blocks for format, decoder and XML errors read it to choose the code
                // placed in the message.
                m_errorMessageWD = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        // ================================
        //  イベント ハンドラ
        // ================================

        #region イベント ハンドラ

        // *****************************************************************************
        /// <summary>
        /// ボタン・スペック取得DoWorkイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">ワーカーイベント引数</param>
        // *****************************************************************************
        private void doWorkGetButtonSpecEventHandler(object sender, DoWorkEventArgs e)
        {
            string _methodName = MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name;

            CDtResultData _resultData = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(_methodName, null);

                _resultData = new CDtResultData();
                // Starts as Warning so every early exit and every catch reports a failure by
                // default. Only the path where both payloads decode sets Success.
                _resultData.Result = DtResultType.Warning;

                // 引数の取得
                CDtSBSettingRegisterInformation _registerInformation = e.Argument as CDtSBSettingRegisterInformation;
            
                //Backend.ButtonSpec.ButtonSpecをデバイスから取得
                CDtDefines.Logger.LogComment(15, "CDtCustomMenuButton:GetButtonSpec Func=ScanToSend at {0}", _methodName);
                // The argument is the object given to RunWorkerAsync, cast with as. A null or
                // different argument makes this call throw a NullReferenceException, which the
                // general catch reports with code 007. A null spec from the device goes to the
                // else branch with code 003.
                ButtonSpec _buttonSpec = _registerInformation.CustomMenuButton.GetButtonSpec("ScanToSend");

      	        if (_buttonSpec != null)
      	        {
            	    //byte配列（ボタンスキーマ情報）の取得
            	    CDtSBSettingButtonSpecInformation _buttonSpecInfo = _registerInformation.ButtonSpecInfo;
            
            	    // The schema is fetched and decoded first. A null schema ends the run with
            	    // code 001, and the device setting is then never requested.
            	    byte[] buttonSchema = _buttonSpec.GetButtonSchema();
                    if (buttonSchema != null)
                    {
                        _buttonSpecInfo.ButtonSchemaData = decodeButtonSchema(buttonSchema);
                    }
                    else
                    {
                        _resultData.ErrorType = DtResultErrorType.Error;
                        _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                        // The return still runs the finally block, so e.Result is set and the
                        // cancellation check still applies.
                        return;
                    }

                    //byte配列（デバイス情報）の取得
                    byte[] deviceSetting = _buttonSpec.GetDeviceSetting();
                    if (deviceSetting != null)
                    {
                        // Both decoded objects are written onto the ButtonSpecInfo of the caller's
                        // registration object rather than into e.Result. A run that fails on the
                        // device setting therefore still leaves the decoded schema stored there.
                        _buttonSpecInfo.DeviceSettingData = decodeDeviceSetting(deviceSetting);

                        // 処理結果に成功を設定
                        _resultData.Result = DtResultType.Success;
                        // DetailData carries the ButtonSpec object returned by the device call.
                        _resultData.DetailData = _buttonSpec;
                    }
                    else
                    {
                        _resultData.ErrorType = DtResultErrorType.Error;
                        // Result is left as Warning, so the caller shows MG_SND_0020 with code
                        // 002.
                        _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("002") });
                    }
      	        }
        	    else
      	        {
        	        _resultData.ErrorType = DtResultErrorType.Error;
                    // All three device-side failures use MG_SND_0020 and differ only in the code:
                    // 001 for no schema, 002 for no device setting, 003 for no button spec.
                    _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("003") });
      	        }
            }
            catch (FormatException _e)
            {
                // These three exception types come from the decoders, which set m_errorMessageWD
                // first. Schema codes begin 01 and device setting codes begin 02, ending in 1 for
                // a missing root, 2 for a decode failure and 3 for bad XML. For example, malformed
                // device setting XML makes decodeDeviceSetting set 023 and rethrow, and this
                // message then carries 023.
                CDtDefines.Logger.LogErrorException(_e);
                _resultData.ErrorType = DtResultErrorType.Error;
                _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorMessageWD) });
            }
            catch (DecoderFallbackException _e)
            {
                CDtDefines.Logger.LogErrorException(_e);
                _resultData.ErrorType = DtResultErrorType.Error;
                _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorMessageWD) });
            }
            catch (XmlException _e)
            {
                CDtDefines.Logger.LogErrorException(_e);
                _resultData.ErrorType = DtResultErrorType.Error;
                _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(m_errorMessageWD) });
            }
            catch (WebException _e)
            {
                // WebException derives from InvalidOperationException, so this catch has to come
                // before that one. The compiler rejects a catch placed after one for its base
                // type.
                CDtDefines.Logger.LogErrorException(_e);
                // Network errors get ErrorType Error, as the device errors do.
                _resultData.ErrorType = DtResultErrorType.Error;
                // Only a refused connection (ConnectFailure) gets MG_SND_0003 with 004. Every
                // other status, including a timeout, gets MG_SND_0008 with 005.
                if (_e.Status == WebExceptionStatus.ConnectFailure)
                {
                    _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("004") });
                }
                else
                {
                    _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("005") });
                }
            }
            catch (InvalidOperationException _e)
            {
                // Receives InvalidOperationExceptions other than WebException, since the earlier
                // catch already took those.
                CDtDefines.Logger.LogErrorException(_e);
                _resultData.ErrorType = DtResultErrorType.Error;
                _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0008", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("006") });
            }
            catch (Exception _e)
            {
                CDtDefines.Logger.LogErrorException(_e);
                _resultData.ErrorType = DtResultErrorType.Error;
                // Any remaining exception, such as a NullReferenceException from a null argument,
                // uses MG_FLV_0019 with code 007.
                _resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", new Object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("007") });
            }
            finally
            {
                // Runs on every exit path. If CancelAsync was called at any point before here,
                // Cancel overrides Success or Warning and the message text is cleared, so the
                // caller's warning check shows nothing.
                if (CancellationPending)
                {
                    _resultData.Result = DtResultType.Cancel;
                    _resultData.ErrorMessageData.Message = null;
                }
                // Set in finally so the completed handler receives a CDtResultData even after the
                // early return or a caught exception.
                e.Result = _resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result = {0}", _resultData.Result);
            }
        }

        #endregion

        // ================================
        //  プライベート メソッド
        // ================================

        #region プライベート メソッド

        // *****************************************************************************
        /// <summary>
        /// ボタンスキーマデータをデコードする
        /// </summary>
        /// <param name="i_buttonSchema">ボタンスキーマデータByte</param>
        /// <returns>ボタンスキーマデータ</returns>
        // *****************************************************************************
        private CDtSBSettingButtonSchemaData decodeButtonSchema(byte[] i_buttonSchema)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);

                //ボタンスキーマバイト配列をxmlドキュメントに変換
                string _xmlString = System.Text.Encoding.UTF8.GetString(i_buttonSchema);

                // The bytes are decoded as UTF-8 text and parsed through an XmlReader over a
                // StringReader. The using block disposes the string reader once Load has consumed
                // it.
                XmlDocument _xmlDocument = new XmlDocument();
                using (StringReader _r = new StringReader(_xmlString))
                {
                    XmlReader _xr = XmlReader.Create(_r);
                    _xmlDocument.Load(_xr);
                }

                //ボタンスキーマを格納するオブジェクト
                CDtSBSettingButtonSchemaData _buttonSchemaData = new CDtSBSettingButtonSchemaData();

                XmlElement _rootElement;
                _rootElement = _xmlDocument.DocumentElement;

                if (_rootElement == null)
                {
                    // Code 011 marks a schema with no root element. This method does not catch
                    // FormatException, so the exception goes straight to the DoWork catch.
                    m_errorMessageWD = "011";
                    throw new FormatException(
                        String.Format(CultureInfo.CurrentCulture, MESSAGE_XML_FORMAT_ERROR, "SendButton Schema data don't exist.")
                        );
                }

                //xmlドキュメントの各要素を取得する
                foreach (XmlNode _prop in _rootElement.ChildNodes)
                {
                    // Only direct children are examined at each level, and non-element nodes such
                    // as comments, text and whitespace are skipped throughout the walk.
                    if (_prop.NodeType == XmlNodeType.Element)
                    {
                        XmlElement _element = _prop as XmlElement;

                        // 子ノードに「sequence」を持つ場合
                        if (_element.Name.Equals("xsd:complexType"))
                        {
                            // Names are compared as qualified names, so only elements written with
                            // the prefix xsd match. For each complexType, the walk descends into
                            // its sequence and reads the name, type and default of every element
                            // there, tagged with the complexType's name.
                            string _complexName = _element.GetAttribute("name");
                            foreach (XmlNode _data in _element.ChildNodes)
                            {
                                if (_data.NodeType == XmlNodeType.Element)
                                {
                                    XmlElement _element2 = _data as XmlElement;
                                    if (_element2.Name.Equals("xsd:sequence"))
                                    {
                                        foreach (XmlNode _data2 in _element2.ChildNodes)
                                        {
                                            if (_data2.NodeType == XmlNodeType.Element)
                                            {
                                                XmlElement _element3 = _data2 as XmlElement;
                                                if (_element3.Name.Equals("xsd:element"))
                                                {
                                                    string _name = _element3.GetAttribute("name");
                                                    string _type = _element3.GetAttribute("type");
                                                    // GetAttribute returns an empty string for a missing
                                                    // attribute, so an element without a default is
                                                    // passed on with an empty default rather than null.
                                                    string _default = _element3.GetAttribute("default");
                                                    // For example, a complexType named el_RESOLUTION
                                                    // whose sequence holds an element with name n, type
                                                    // t and default d adds an entry keyed n with
                                                    // TypeString t and DefaultString d.
                                                    setButtonSchemaDataDefault(_buttonSchemaData, _complexName, _name, _type, _default);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (_element.Name.Equals("xsd:simpleType"))
                        {
                            // For each simpleType, every enumeration under its restriction
                            // contributes one value, tagged with the simpleType's name.
                            string _simpleName = _element.GetAttribute("name");
                            foreach (XmlNode _data in _element.ChildNodes)
                            {
                                if (_data.NodeType == XmlNodeType.Element)
                                {
                                    XmlElement _element2 = _data as XmlElement;
                                    if (_element2.Name.Equals("xsd:restriction"))
                                    {
                                        foreach (XmlNode _data2 in _element2.ChildNodes)
                                        {
                                            if (_data2.NodeType == XmlNodeType.Element)
                                            {
                                                XmlElement _element3 = _data2 as XmlElement;
                                                if (_element3.Name.Equals("xsd:enumeration"))
                                                {
                                                    string _value = _element3.GetAttribute("value");
                                                    // A simpleType with three enumerations calls this
                                                    // three times, one value per call.
                                                    setButtonSchemaDataValue(_buttonSchemaData, _simpleName, _value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return _buttonSchemaData;
            }
            catch (DecoderFallbackException _e)
            {
                // Both catch blocks only set the code and rethrow. The DoWork handler builds the
                // user message from that code.
                CDtDefines.Logger.LogErrorException(_e);
                m_errorMessageWD = "012";
                throw;
            }
            catch (XmlException _e)
            {
                CDtDefines.Logger.LogErrorException(_e);
                m_errorMessageWD = "013";
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        // *****************************************************************************
        /// <summary>
        /// ボタンスキーマデータに値を設定する
        /// </summary>
        /// <param name="i_buttonSchemaData">ボタンスキーマデータクラス</param>
        /// <param name="i_complexName">ComplexType名</param>
        /// <param name="i_name">項目名</param>
        /// <param name="i_type">項目タイプ</param>
        /// <param name="i_default">項目デフォルト値</param>
        // *****************************************************************************
        private static void setButtonSchemaDataDefault(CDtSBSettingButtonSchemaData i_buttonSchemaData, string i_complexName, string i_name, string i_type, string i_default)
        {
            // A detail object is created on every call but stored only when the complexType is one
            // of the eight names listed. Elements of any other complexType are dropped.
            CDtSBSettingButtonSchemaDetailData _buttonSchemaDetailData = new CDtSBSettingButtonSchemaDetailData();

            if ("el_ORIGINAL_TYPE".Equals(i_complexName) ||
                "el_SCAN_DENSITY".Equals(i_complexName) ||
                "el_TWO_SIDED_ORIGINAL".Equals(i_complexName) ||
                "el_RESOLUTION".Equals(i_complexName) ||
                "el_FILE_FORMAT".Equals(i_complexName) ||
                "el_COLOR_MODE".Equals(i_complexName) ||
                "el_USMPortal".Equals(i_complexName) ||
                "v_REMOTE_FILE_ADDRESS".Equals(i_complexName)
                )
            {
                _buttonSchemaDetailData.TypeString = i_type;
                _buttonSchemaDetailData.DefaultString = i_default;
                // Keyed by the element name, not the complexType name, so entries from all listed
                // complexTypes go into one table.
                i_buttonSchemaData.AddSchemaTable(i_name, _buttonSchemaDetailData);
            }
        }

        // *****************************************************************************
        /// <summary>
        /// ボタンスキーマデータに値を設定する
        /// </summary>
        /// <param name="i_buttonSchemaData">ボタンスキーマデータクラス</param>
        /// <param name="i_type">SimpleType項目</param>
        /// <param name="i_value">SimpleType値</param>
        // *****************************************************************************
        private static void setButtonSchemaDataValue(CDtSBSettingButtonSchemaData i_buttonSchemaData, string i_type, string i_value)
        {
            // String == is an ordinal, case-sensitive comparison against the it_ constants. Only
            // colour mode, resolution and file format values are recorded; values of every other
            // simpleType are ignored.
            if (i_type == IT_COLOR_MODE)
            {
                //色指定
                i_buttonSchemaData.Colors(i_value);
            }
            else if (i_type == IT_RESOLUTION)
            {
                //解像度
                i_buttonSchemaData.Resolutions(i_value);
            }
            else if (i_type == IT_FILE_FORMAT)
            {
                //ファイル形式
                i_buttonSchemaData.FileFormats(i_value);
            }
        }

      // *****************************************************************************
      /// <summary>
      /// デバイス情報をデコードする
      /// </summary>
      /// <param name="i_deviceSetting">デバイス情報Byte</param>
      /// <returns>デバイス情報データ</returns>
      // *****************************************************************************
      private CDtSBSettingDeviceSettingData decodeDeviceSetting(byte[] i_deviceSetting)
      {
         try
         {
             CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);

            //デバイス情報バイト配列をxmlドキュメントに変換
            string _xmlString = System.Text.Encoding.UTF8.GetString(i_deviceSetting);

            // Parsed the same way as the button schema. Failures here are tagged with the 02 codes
            // instead of the 01 codes.
            XmlDocument _xmlDocument = new XmlDocument();
            using (StringReader _r = new StringReader(_xmlString))
            {
               XmlReader _xr = XmlReader.Create(_r);
               _xmlDocument.Load(_xr);
            }

            //デバイス情報を格納するオブジェクト
            CDtSBSettingDeviceSettingData _deviceSetting = new CDtSBSettingDeviceSettingData();

            XmlElement _rootElement;
            _rootElement = _xmlDocument.DocumentElement;

            if (_rootElement == null)
            {
               // Code 021 marks device setting data with no root element. The FormatException
               // passes through to the DoWork catch.
               m_errorMessageWD = "021";
               throw new FormatException(
                    String.Format(CultureInfo.CurrentCulture, MESSAGE_XML_FORMAT_ERROR, "SendButton Device Setting data don't exist.")
               );
            }

            //xmlドキュメントの各要素を取得する
            foreach (XmlNode _prop in _rootElement.ChildNodes)
            {
               // Each recognised child element copies its InnerText into the matching property,
               // and unrecognised elements are skipped. A property with no matching element is
               // left as the new object has it, and a repeated element overwrites the earlier
               // value.
               if (_prop.NodeType == XmlNodeType.Element)
               {
                  XmlElement _element = _prop as XmlElement;

                  if (_element.Name.Equals("pdf_a"))
                  {
                     _deviceSetting.Pdf_a = _element.InnerText;
                  }
                  else if (_element.Name.Equals("lenearized"))
                  {
                     _deviceSetting.Lenearized = _element.InnerText;
                  }
                  else if (_element.Name.Equals("xps"))
                  {
                     _deviceSetting.Xps = _element.InnerText;
                  }
                  else if (_element.Name.Equals("ooxml"))
                  {
                     _deviceSetting.Ooxml = _element.InnerText;
                  }
                  else if (_element.Name.Equals("cipher"))
                  {
                     _deviceSetting.Cipher = _element.InnerText;
                  }
                  else if (_element.Name.Equals("compression"))
                  {
                     _deviceSetting.Compression = _element.InnerText;
                  }
                  else if (_element.Name.Equals("signature"))
                  {
                     _deviceSetting.Signature = _element.InnerText;
                  }
                  else if (_element.Name.Equals("login"))
                  {
                     // The element named login is stored in the Logon property.
                     _deviceSetting.Logon = _element.InnerText;
                  }
                  else if (_element.Name.Equals("deviceSignature"))
                  {
                     _deviceSetting.DeviceSignature = _element.InnerText;
                  }
                  else if (_element.Name.Equals("forceSignature"))
                  {
                     _deviceSetting.ForceSignature = _element.InnerText;
                  }
                  else if (_element.Name.Equals("local"))
                  {
                     _deviceSetting.Local = _element.InnerText;
                  }
                  else if (_element.Name.Equals("readerExtensions"))
                  {
                     _deviceSetting.ReaderExtensions = _element.InnerText;
                  }
                  else if (_element.Name.Equals("ocr"))
                  {
                     _deviceSetting.Ocr = _element.InnerText;
                  }
               }
            }
            return _deviceSetting;
         }
         catch (DecoderFallbackException _e)
         {
             CDtDefines.Logger.LogErrorException(_e);
             m_errorMessageWD = "022";
             throw;
         }
         catch (XmlException _e)
         {
             CDtDefines.Logger.LogErrorException(_e);
             m_errorMessageWD = "023";
             throw;
         }
         finally
         {
             CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
         }
      }

        #endregion
    }
}
