/*
 * Holds four colour-profile names for colour conversion: a working profile for each of DeviceGray,
 * DeviceRGB and DeviceCMYK content, and a profile applied after conversion. An instance is built
 * empty, with all four names null, or from an IW_COLOR_CONVERSION_SETTINGS pointer passed to
 * FromUnmanaged. Both constructors write start and end entries to the shared "PCM" logger. The
 * properties read and write the names with no checks, and ToString prints all four.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 色変換機能に関する情報
    /// </summary>
    public partial class CIwColorConversionSettings
    {
        /// <summary>
        /// This logger is static and shared across instances. Only the constructors write to it.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// The profile names are plain strings. This class does not check that a named profile
        /// exists or that it matches its colour space.
        /// </summary>
        private string _grayWorkProfile;
        private string _rgbWorkProfile;
        private string _cmykWorkProfile;
        private string _outputProfile;

        /// <summary>
        /// DeviceGray用のプロファイル名を設定/取得する
        /// </summary>
        /// <value>DeviceGray用のプロファイル名</value>
        public string GrayWorkProfile
        {
            get { return _grayWorkProfile; }
            set { _grayWorkProfile = value; }
        }

        /// <summary>
        /// DeviceRGB用のプロファイル名を設定/取得する
        /// </summary>
        /// <value>DeviceRGB用のプロファイル名</value>
        public string RgbWorkProfile
        {
            get { return _rgbWorkProfile; }
            set { _rgbWorkProfile = value; }
        }

        /// <summary>
        /// DeviceCMYK用のプロファイル名を設定/取得する
        /// </summary>
        /// <value>DeviceCMYK用のプロファイル名</value>
        public string CmykWorkProfile
        {
            get { return _cmykWorkProfile; }
            set { _cmykWorkProfile = value; }
        }

        /// <summary>
        /// 色変換後に適用されるプロファイル名を設定/取得する
        /// </summary>
        /// <value>色変換後に適用されるプロファイル名</value>
        public string OutputProfile
        {
            get { return _outputProfile; }
            set { _outputProfile = value; }
        }

        /// <summary>
        /// 色変換機能に関する情報をを指定して、CIwColorConversionSettingsクラスを初期化する
        /// </summary>
        /// <param name="i_unmanagedSrttings">UnManaged領域CIwColorConversionSettings</param>
        public unsafe CIwColorConversionSettings(IW_COLOR_CONVERSION_SETTINGS* i_unmanagedSrttings)
        {
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;

            methodname = "CIwColorConversionSettings";

            try
            {
                // The settings pointer is logged as an address before FromUnmanaged runs, so a
                // failure still leaves a start entry in the log.
                s_logger.LogFunctionStart(
                    "CIwColorConversionSettings." + methodname,
                    "Argument1 = {0}",
                    new object[] { new IntPtr(i_unmanagedSrttings) });
                FromUnmanaged(i_unmanagedSrttings);
            }
            catch (CIwMarshalException unmarshalException)
            {
                // Both catches rethrow the same exception object, so nothing is wrapped. The
                // finally block then writes the end entry.
                marshalException = unmarshalException;
                throw marshalException;
            }
            catch (Exception exception)
            {
                logException = exception;
                throw logException;
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwColorConversionSettings." + methodname);
            }
        }

        /// <summary>
        /// CIwColorConversionSettingsクラスを初期化する
        /// </summary>
        public CIwColorConversionSettings()
        {
            // WriteLog
            string methodname = null;

            // The parameterless constructor assigns no fields, so all four profile names stay null
            // until they are set.
            methodname = "CIwColorConversionSettings";
            s_logger.LogFunctionStart("CIwColorConversionSettings." + methodname);
            s_logger.LogFunctionEnd("CIwColorConversionSettings." + methodname);
        }

        #region IwPlugin methods.

        /// <summary>
        /// 現在の CIwColorConversionSettings オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwColorConversionSettings オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // The fields are read directly, in the order of the placeholders. A null name prints
            // as empty text.
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "GrayWorkProfile: {0} RgbWorkProfile: {1} CmykWorkProfile: {2} OutputProfile: {3}",
                new object[4] { _grayWorkProfile, _rgbWorkProfile, _cmykWorkProfile, _outputProfile });

            return result;
        }
        #endregion
    }
}
