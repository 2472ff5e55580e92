/*
 * Holds the settings of a text stamp on top of the CDtStampData base: the string, a
 * CDtFontSettings object, the angle type, the free-rotation angle and the encircle type. Every
 * public setter assigns its value and then calls updateID, while the constructor, DeserializeXml
 * and Copy write the fields directly. SerializeXml writes the base XML followed by five named
 * child elements, and DeserializeXml restores the base and then reads the same five names back,
 * throwing InvalidDataException if any is absent. Equals and EqualsSettingsData both go through
 * equalsStamp; they differ only in the flag passed to the base comparison.
 */
namespace Selnevel.elroVo.Binder.Common
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Text;
	using System.IO;
	using System.Reflection;
	using System.Xml;

	using Selnevel.elroVo.DocumentModel.Common;

	/// <summary>
	/// テキストスタンプの設定データクラス
	/// </summary>
	/// <remarks>
	/// @addtogroup FIW4-51200-SPEC-BinderCommon
	/// @{
	/// </remarks>
	[Serializable]
	public class CDtStampDataText : CDtStampData
	{
		//==============================================================================
		// 定数定義
		//==============================================================================
		private const int TEXT_MAJOR_VERSION = 1;	///< メジャーバージョン(+1しています)
		/// <summary>
		/// With the major constant this gives XmlVersion "1.0" in the constructor, since Version(1,
		/// 0).ToString() is "1.0". LatestMajorVersion and LatestMinorVersion report the same two
		/// constants.
		/// </summary>
		private const int TEXT_MINOR_VERSION = 0;	///< マイナーバージョン

		// XMLシリアライズ用
		private const string XML_ELEMENT_NAME_TEXT = "Text";		///< テキスト文字列XMLエレメント名
		/// <summary>
		/// The Font element carries the whole CDtFontSettings object, not the separate name, style,
		/// size and colour values.
		/// </summary>
		private const string XML_ELEMENT_NAME_FONT = "Font";		///< フォント情報XMLエレメント名

		private const string XML_ELEMENT_NAME_ANGLE_TYPE = "AngleType";	///< 角度の種類XMLエレメント名
		private const string XML_ELEMENT_NAME_ANGLE = "Angle";			///< 自由回転の角度XMLエレメント名
		/// <summary>
		/// SerializeXml writes these tags and DeserializeXml looks them up by the same constants,
		/// so a changed string changes both sides at once.
		/// </summary>
		private const string XML_ELEMENT_NAME_ENCRICLE_TYPE = "EncircleType";	///< 囲みの種類XMLエレメント名

		//==============================================================================
		// 内部変数定義
		//==============================================================================

		// シリアライズ対象データ
		private string _text;
		/// <summary>
		/// The constructor always creates this object. DeserializeXml replaces it with the
		/// deserialized instance, while Copy overwrites its members in place, so the font
		/// properties can dereference it without a null check.
		/// </summary>
		private CDtFontSettings _font;

		private DtStampAngleType _angleType;
		/// <summary>
		/// The setter accepts any int without a range check.
		/// </summary>
		private int _angle;

		private DtStampEncircleType _encircleType;

		//==============================================================================
		// プロパティ定義
		//==============================================================================

		/// <summary>
		/// スタンプの種類を取得する
		/// </summary>
		public override DtStampDataType StampType
		{
			get{ return DtStampDataType.Text; }
		}

		/// <summary>
		/// スタンプ文字列を取得または設定する
		/// </summary>
		public string Text
		{
			get { return _text; }
			// updateID runs on every assignment, even when the new value equals the old one.
			set { _text = value; updateID(); }
		}

		/// <summary>
		/// フォント名を取得または設定する
		/// </summary>
		public string FontName
		{
			get { return _font.Font; }
			// The font properties read and write straight through to the shared _font object and
			// then call updateID, like the other setters.
			set { _font.Font = value; updateID(); }
		}

		/// <summary>
		/// フォントスタイルを取得または設定する
		/// </summary>
		public DtFontStyle FontStyle
		{
			get { return _font.Style; }
			set { _font.Style = value; updateID(); }
		}

		/// <summary>
		/// フォントサイズを取得または設定する
		/// </summary>
		public double FontSize
		{
			get { return _font.Size; }
			set { _font.Size = value; updateID(); }
		}

		/// <summary>
		/// フォント色を取得または設定する
		/// </summary>
		public Color FontColor
		{
			get { return _font.Color; }
			set { _font.Color = value; updateID(); }
		}

		/// <summary>
		/// 角度の種類を取得または設定する
		/// </summary>
		public DtStampAngleType AngleType
		{
			get { return _angleType; }
			set { _angleType = value; updateID(); }
		}

		/// <summary>
		/// 自由回転の角度を取得または設定する
		/// </summary>
		public int Angle
		{
			get { return _angle; }
			set { _angle = value; updateID(); }
		}

		/// <summary>
		/// 囲みの種類を取得または設定する
		/// </summary>
		public DtStampEncircleType EncircleType
		{
			get { return _encircleType; }
			set { _encircleType = value; updateID(); }
		}



		//==============================================================================
		// メソッド定義
		//==============================================================================

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtStampDataText() : base()
		{
			try
			{
				// The function start/end logging wraps the body, and any exception is logged and
				// rethrown, so a failed construction still reaches the caller.
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

				Version version = new Version( TEXT_MAJOR_VERSION, TEXT_MINOR_VERSION );
				this.XmlVersion = version.ToString();

				// Text starts as an empty string rather than null, so ToString and SerializeXml
				// see "" on a fresh instance.
				_text = "";
				_font = new CDtFontSettings();
				_angleType = DtStampAngleType.None;
				_angle = 0;
				_encircleType = DtStampEncircleType.None;
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

        /// <summary>
		/// オブジェクトを文字列に変換する
		/// </summary>
		/// <returns>C言語での形式表記の文字列</returns>
        public override string ToString()
		{
			string strText = string.Empty;
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat(CultureInfo.CurrentCulture, "( " );
				// Each format string contains only {0}, so the extra Environment.NewLine argument
				// is ignored and the result is a single line, e.g. "( Base: ..., StampType: Text,
				// Text: ..., Angle: 0, ... )".
				sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString(), Environment.NewLine);

                //==============================================================================
                // 各メンバのtoString
                //==============================================================================
                sb.AppendFormat(CultureInfo.CurrentCulture, ", StampType: {0}"    , this.StampType, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", Text: {0}"         , this.Text, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", FontName: {0}"     , this.FontName, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", FontStyle: {0}"    , this.FontStyle, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", FontSize: {0}"     , this.FontSize, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", FontColor: {0}"    , this.FontColor, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", AngleType: {0}"    , this.AngleType, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", Angle: {0}"        , this.Angle, Environment.NewLine);
				sb.AppendFormat(CultureInfo.CurrentCulture, ", EncircleType: {0}" , this.EncircleType, Environment.NewLine);
				//==============================================================================

				sb.AppendFormat(CultureInfo.CurrentCulture, " )" );

				strText = sb.ToString();
			}
			catch (Exception)
			{
				// The reset has no visible effect, because the exception is rethrown and the
				// return below is not reached.
				strText = string.Empty;
				throw;
			}

			return strText;
		}

		/// <summary>
		/// オブジェクトをXMLにシリアライズする
		/// </summary>
		/// <returns>シリアライズ結果</returns>
		/// <remarks>
		/// スタンプデータのIDを更新しない
		/// </remarks>
		public override string SerializeXml()
		{
			StringBuilder sb = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

				sb = new StringBuilder();

				// The base XML comes first and the five elements of this class follow it in a
				// fixed order. Only getters and fields are read here, which is why the ID is left
				// unchanged.
				sb.Append(base.SerializeXml());

				sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_TEXT, Text));
				sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_FONT, _font));
				sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ANGLE_TYPE, AngleType));
				sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ANGLE, Angle));
				sb.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ENCRICLE_TYPE, EncircleType));
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}

			return sb.ToString();
		}

		/// <summary>
		/// XMLのエレメントから自分自身の情報を復元する
		/// </summary>
		/// <param name="i_element">復元対象のXMLエレメント</param>
		public override void DeserializeXml(XmlNode i_element)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

				// The base state is restored first, so if it throws, none of the fields of this
				// class have been touched.
				base.DeserializeXml( i_element );

				// Each element is looked up by name, and a null result is taken to mean the
				// element is missing. The fields are assigned one at a time, so a failure partway
				// through leaves the earlier fields already overwritten. For example, if Angle is
				// missing, _text, _font and _angleType have already been replaced before the
				// throw.
				object objText					= CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_TEXT);

				// テキスト文字列が存在しない
				if(objText == null)
				{
					InvalidDataException ex = new InvalidDataException("テキスト文字列が存在しないXMLから復元しようとしました");
					// The message is logged here and logged again by the catch block below before
					// the exception is rethrown.
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				else
				{
					_text = (string)objText;
				}

				object objFont					= CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_FONT);

				// フォント情報が存在しない
				if(objFont == null)
				{
					InvalidDataException ex = new InvalidDataException("フォント情報が存在しないXMLから復元しようとしました");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				else
				{
					// The deserialized font object is stored as is rather than copied into the
					// existing one. A value of the wrong type makes the cast throw
					// InvalidCastException, which is logged and rethrown.
					_font = (CDtFontSettings)objFont;
				}

				object objAngleType				= CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_ANGLE_TYPE);

				// 角度の種類が存在しない
				if(objAngleType == null)
				{
					InvalidDataException ex = new InvalidDataException("角度の種類が存在しないXMLから復元しようとしました");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				else
				{
					_angleType = (DtStampAngleType)objAngleType;
				}

				object objAngle					= CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_ANGLE);

				// 自由回転の角度が存在しない
				if(objAngle == null)
				{
					InvalidDataException ex = new InvalidDataException("自由回転の角度が存在しないXMLから復元しようとしました");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				else
				{
					// Unboxing needs a boxed int exactly; a boxed long or string would throw
					// InvalidCastException.
					_angle = (int)objAngle;
				}

				object objEncircleType			= CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_ENCRICLE_TYPE);

				// 囲みの種類が存在しない
				if(objEncircleType == null)
				{
					InvalidDataException ex = new InvalidDataException("囲みの種類が存在しないXMLから復元しようとしました");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				else
				{
					_encircleType = (DtStampEncircleType)objEncircleType;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// 他のスタンプデータ情報を自分にコピーする
		/// </summary>
		/// <param name="i_copyStampData">コピー元</param>
		public override void Copy(CDtStampData i_copyStampData)
		{
			CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

			try
			{
				// Both a null argument and a stamp of another type produce null here, and both end
				// in ArgumentNullException.
				CDtStampDataText copySrc = i_copyStampData as CDtStampDataText;

				// コピー元として指定されたテキストスタンプのインスタンスが無効
				if(copySrc == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_copyStampData", "テキストスタンプデータ以外の無効なインスタンスが指定されました");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}

				// 親メソッド呼び出し
				base.Copy(i_copyStampData);

				// メンバコピー開始
				_text			= copySrc.Text;
				// The font is copied member by member into this instance's own _font, so the two
				// stamps never share one CDtFontSettings object. Writing fields directly means
				// updateID is not called by the code in this method.
				_font.Font		= copySrc.FontName;
				_font.Style		= copySrc.FontStyle;
				_font.Size		= copySrc.FontSize;
				_font.Color		= copySrc.FontColor;
				_angleType		= copySrc.AngleType;
				_angle			= copySrc.Angle;
				_encircleType	= copySrc.EncircleType;
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException( ex );
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// 指定したオブジェクトが等しいかどうかを判定する
		/// </summary>
		/// <param name="obj">調査対象のオブジェクト</param>
		/// <returns>等しい場合は true を、それ以外の場合は false を返す</returns>
		/// <remarks>インスタンス自体と、インスタンスの全てのフィールド、プロパティを比較する</remarks>
		public override bool Equals(object obj)
		{
			bool res = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

				// typeof(this) == obj.typeが違ったら、同じインスタンスじゃない
				CDtStampDataText stamp = obj as CDtStampDataText;
				// A null argument or one of another type yields false without calling equalsStamp.
				res = (stamp != null);

				if (res == true)
				{
					// Passing false asks the base comparison to check every field rather than only
					// the settings.
					res = this.equalsStamp(obj, false);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}

			return res;
		}

		/// <summary>
		/// 指定したオブジェクトがスタンプ種類固有の設定情報が等しいかどうかを判定する
		/// </summary>
		/// <param name="i_stampData">調査対象のオブジェクト</param>
		/// <returns>等しい場合は true を、それ以外の場合は false を返す</returns>
		public override bool EqualsSettingsData(object i_stampData)
		{
			bool res = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_stampData);

				// No type check happens here; equalsStamp returns false for a null argument or one
				// that is not a text stamp.
				res = this.equalsStamp(i_stampData, true);
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", res);
			}

			return res;
		}

		/// <summary>
		/// このインスタンスのハッシュ値を生成する
		/// </summary>
		/// <returns>このインスタンスのハッシュ値</returns>
		public override int GetHashCode()
		{
			// The hash ignores the fields declared in this class and relies entirely on the base
			// implementation.
			return base.GetHashCode();
		}

		/// <summary>
		/// 有効なメジャーバージョンを取得する
		/// </summary>
		protected override int LatestMajorVersion
		{
			// This is the same constant the constructor uses to build XmlVersion.
			get { return TEXT_MAJOR_VERSION; }
		}

		/// <summary>
		/// 有効なマイナーバージョンを取得する
		/// </summary>
		protected override int LatestMinorVersion
		{
			get { return TEXT_MINOR_VERSION; }
		}

		/// <summary>
		/// 指定したオブジェクトが同じスタンプ情報が等しいかどうかを判定する
		/// </summary>
		/// <param name="i_stampData">調査対象のオブジェクト</param>
		/// <param name="i_isSettingsDataOnly">設定情報のみの場合は true を、インスタンスの全てのフィールド、プロパティを比較する場合は false を指定</param>
		/// <returns>等しい場合は true を、それ以外の場合は false を返す</returns>
		protected override bool equalsStamp(object i_stampData, bool i_isSettingsDataOnly)
		{
			bool res = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_stampData, i_isSettingsDataOnly);

				CDtStampDataText stamp = i_stampData as CDtStampDataText;
				res = (stamp != null);

				if (res == true)
				{
					// The meaning of the flag is handled entirely by the base comparison. The
					// fields of this class below are compared in both modes.
					res = base.equalsStamp(i_stampData, i_isSettingsDataOnly);
				}

				if (res == true)
				{
					// A null text is equal only to another null text. The comparison is
					// String.Equals, which is ordinal and case-sensitive, so "A" and "a" differ.
					if(_text == null)
					{
						res = (stamp._text == null);
					}
					else
					{
						res = this._text.Equals(stamp._text);
					}
				}
				if (res == true)
				{
					// Font equality depends entirely on CDtFontSettings.Equals.
					res = this._font.Equals(stamp._font);
				}
				if (res == true)
				{
					res = this._angleType.Equals(stamp._angleType);
				}
				if (res == true)
				{
					// Each step runs only while res is still true, so the chain stops at the first
					// mismatch and later fields are not compared.
					res = this._angle.Equals(stamp._angle);
				}
				if (res == true)
				{
					res = this._encircleType.Equals(stamp._encircleType);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", res);
			}

			return res;
		}

	}
	/// @}
}
