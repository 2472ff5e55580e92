/*
 * Holds one stamp's settings (name, position, transparency, attribute, state, version, directory)
 * and converts them to and from XML. Each of the Name, PositionX, PositionY and Transparent
 * setters calls updateID, which replaces the ID with a new GUID and moves the attribute to
 * ModifyPreset or Normal, so any edit makes the stamp a distinct one. DeserializeXml rejects data
 * whose major version exceeds LatestMajorVersion, requires every element, and appends the current
 * locale code to preset IDs that have no suffix. NeutralId strips that suffix again, and
 * SerializeXml writes the stripped form when OutputNeutralId is set. Equals and EqualsSettingsData
 * share equalsStamp, differing only in whether identity fields take part.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;

using Selnevel.iW.Common.Library.Language;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// スタンプ設定情報
    /// </summary>
    [Serializable]
    public class CDtStampData : IDtXmlSerializable
    {
        #region 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtStampData";

        /// <summary>
        /// スタンプ種類
        /// </summary>
        private const string XML_ELEMENT_NAME_TYPE = "Type";

        /// <summary>
        /// パラメータバージョン
        /// </summary>
        private const string XML_ELEMENT_NAME_VERSION = "Version";

        /// <summary>
        /// ステータス
        /// </summary>
        private const string XML_ELEMENT_NAME_STATE = "State";

        /// <summary>
        /// ID
        /// </summary>
        private const string XML_ELEMENT_NAME_ID = "ID";

        /// <summary>
        /// 属性
        /// </summary>
        private const string XML_ELEMENT_NAME_ATTRIBUTE = "Attribute";

        /// <summary>
        /// スタンプ名
        /// </summary>
        private const string XML_ELEMENT_NAME_NAME = "Name";

        /// <summary>
        /// スタンプ名UID
        /// </summary>
        private const string XML_ELEMENT_NAME_NAMEUID = "NameUid";

        /// <summary>
        /// スタンプ位置X
        /// </summary>
        private const string XML_ELEMENT_NAME_POSITION_X = "PositionX";

        /// <summary>
        /// スタンプ位置Y
        /// </summary>
        private const string XML_ELEMENT_NAME_POSITION_Y = "PositionY";

        /// <summary>
        /// 透過率
        /// </summary>
        private const string XML_ELEMENT_NAME_TRANSPARENT = "Transparent";

        #endregion

        #region フィールド

        /// <summary>
        /// ID
        /// </summary>
        private string _id;

        /// <summary>
        /// 属性
        /// </summary>
        private DtStampAttribute _attribute;

        /// <summary>
        /// スタンプ名
        /// </summary>
        private string _name;

        /// <summary>
        /// スタンプ位置X
        /// </summary>
        private double _positionX;

        /// <summary>
        /// スタンプ位置Y
        /// </summary>
        private double _positionY;

        /// <summary>
        /// 透過率
        /// </summary>
        private int _transparent;

        /// <summary>
        /// バージョン
        /// </summary>
        private Version _version;

        #endregion

        #region プロパティ

        /// <summary>
        /// スタンプID取得
        /// </summary>
        public string Id
        {
            // The ID is either an empty string, a GUID from updateID, a value read from XML
            // (possibly with a locale suffix added), or a value set through Copy or ForceChangeId.
            get { return _id; }
        }

        /// <summary>
        /// 属性取得
        /// </summary>
        public DtStampAttribute Attribute
        {
            get { return _attribute; }
        }

        /// <summary>
        /// スタンプ種類取得
        /// </summary>
        public virtual DtStampDataType StampType
        {
            // The base class reports None. Because the property is virtual, derived classes may
            // report another type. SerializeXml writes this value as the Type element, which
            // GetStampDataType reads back.
            get { return DtStampDataType.None; }
        }

        /// <summary>
        /// スタンプ名
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Assigning even the same name again still calls updateID and produces a new GUID.
            set
            {
                _name = value;
                this.updateID();
            }
        }

        /// <summary>
        /// スタンプ位置X
        /// </summary>
        public double PositionX
        {
            get { return _positionX; }
            // Like Name, every assignment regenerates the ID and changes the attribute, whether or
            // not the value differs.
            set
            {
                _positionX = value;
                this.updateID();
            }
        }

        /// <summary>
        /// スタンプ位置Y
        /// </summary>
        public double PositionY
        {
            get { return _positionY; }
            // Like PositionX, this regenerates the ID on every assignment.
            set
            {
                _positionY = value;
                this.updateID();
            }
        }

        /// <summary>
        /// 透過率 (%)
        /// </summary>
        public int Transparent
        {
            get { return _transparent; }
            // No range is enforced here; any int is stored and later serialized as given.
            set
            {
                _transparent = value;
                this.updateID();
            }
        }

        /// <summary>
        /// スタンプファイルディレクトリ
        /// </summary>
        public String StampFileDirectory { get; internal set; }

        /// <summary>
        /// バージョン取得
        /// </summary>
        public string XmlVersion
        {
            get
            {
                // A new instance holds Version(0, 0), so this returns "0.0".
                return _version.ToString();
            }

            internal set
            {
                // Version(string) needs at least two numeric parts. "1.2" parses, while "1" throws
                // ArgumentException, and null throws ArgumentNullException.
                _version = new Version(value);
            }
        }

        /// <summary>
        /// ステータス
        /// </summary>
        public DtStampState State { get; internal set; }

        /// <summary>
        /// ロケール中立状態のスタンプIDを取得する
        /// </summary>
        /// <returns>スタンプID</returns>
        /// <remarks>
        /// ユーザスタンプの場合は、IDと同じものを返す。
        /// </remarks>
        public String NeutralId
        {
            get
            {
                // The match runs from the first underscore that has at least one character after
                // it to the end of the string. "ABC_xyz" and "ABC_x_y" both become "ABC", while
                // "ABC_" and a GUID (which has no underscore) are returned unchanged.
                Regex regEx = new Regex(@"_.+$");
                return regEx.Replace(this.Id, "");
            }
        }

        /// <summary>
        /// スタンプIDがロケール中立状態で出力するか
        /// </summary>
        public bool OutputNeutralId { get; set; }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStampData()
        {
            try
            {
                // The ID stays empty until a setter, ForceUpdateId, ForceChangeId, Copy or
                // DeserializeXml assigns it.
                this._id = "";
                this._attribute = DtStampAttribute.None;
                this._name = "";
                this._positionX = 0;
                this._positionY = 0;
                this._transparent = 0;
                this._version = new Version(0, 0);
                this.State = DtStampState.Valid;
                this.StampFileDirectory = "";
                this.OutputNeutralId = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
        }

        #endregion

        #region public services

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            String toString = String.Empty;
            try
            {
                StringBuilder buf = new StringBuilder();

                // The output has the form "( Id: ..., Attribute: ..., ... OutputNeutralId: ... )"
                // and lists the properties in this fixed order.
                buf.AppendFormat(CultureInfo.CurrentCulture, "( ");
                buf.AppendFormat(CultureInfo.CurrentCulture, "Id: {0}", this.Id);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", Attribute: {0}", this.Attribute);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", StampType: {0}", this.StampType);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", Name: {0}", this.Name);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", PositionX: {0}", this.PositionX);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", PositionY: {0}", this.PositionY);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", Transparent: {0}", this.Transparent);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", StampFileDirectory: {0}", this.StampFileDirectory);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", XmlVersion: {0}", this.XmlVersion);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", State: {0}", this.State);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", OutputNeutralId: {0}", this.OutputNeutralId);
                buf.AppendFormat(CultureInfo.CurrentCulture, " )");

                toString = buf.ToString();
            }
            catch (Exception)
            {
                toString = string.Empty;
                throw;
            }

            return toString;
        }

        /// <summary>
        /// XMLシリアライズ
        /// </summary>
        /// <returns>XML文字列</returns>
        public virtual String SerializeXml()
        {
            StringBuilder serializedData = null;
            try
            {
                serializedData = new StringBuilder();

                // The elements are written as Type, Version, ID, Attribute, State, Name,
                // PositionX, PositionY, Transparent. StampFileDirectory and OutputNeutralId are
                // never written.
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_TYPE, this.StampType));
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_VERSION, this.XmlVersion));
                // In neutral mode a preset ID such as "ABC_xyz" is written as "ABC". When
                // DeserializeXml reads it back with the Preset attribute, it appends the locale
                // current at that time.
                if (this.OutputNeutralId == true)
                {
                    serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ID, this.NeutralId));
                }
                else
                {
                    serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ID, this.Id));
                }
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_ATTRIBUTE, this.Attribute));
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_STATE, this.State));
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_NAME, this.Name));

                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_POSITION_X, this.PositionX));
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_POSITION_Y, this.PositionY));
                serializedData.Append(CDtXmlSerializer.ToXml(XML_ELEMENT_NAME_TRANSPARENT, this.Transparent));
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return serializedData.ToString();
        }

        /// <summary>
        /// XMLデシリアライズ
        /// </summary>
        /// <param name="i_element">XML情報</param>
        /// <remarks>
        /// 本メソッドでは、Attributeで指定された値を元に必要時、IDの再算出を行う。
        /// </remarks>
        public virtual void DeserializeXml(System.Xml.XmlNode i_element)
        {
            try
            {
                // XMLのパラメータバージョン番号のバージョンチェック
                object versionData = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_VERSION);
                // A missing version aborts the load before any field is assigned, so the object is
                // left exactly as it was.
                if (versionData == null)
                {
                    // データVersionが存在しないXMLを復元
                    InvalidDataException exception = new InvalidDataException("データVersionが存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                string xmlVersion = (string)versionData;
                Version checkVersion = new Version(xmlVersion);
                // Only the major part is compared. With the base ceiling of 0, "0.9" is accepted
                // and "1.0" throws CDtStampDataUpperVersionException. Derived classes raise the
                // ceiling by overriding LatestMajorVersion.
                if (checkVersion.Major > LatestMajorVersion)
                {
                    // メジャーVersionが上位のスタンプデータを読み込もうとした
                    CDtStampDataUpperVersionException exception = new CDtStampDataUpperVersionException("メジャーVersionが上位のスタンプデータを読み込もうとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Version以外のパラメータ
                this.XmlVersion = xmlVersion;

                // The remaining elements are checked one at a time. If a later one is missing, the
                // values assigned before it (including XmlVersion) remain changed when the
                // exception propagates.
                object idObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_ID);
                if (idObject == null)
                {
                    // IDが存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("IDが存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Backing fields are assigned directly instead of through the setters. Going
                // through the setters would call updateID and replace the stored ID and attribute
                // with a fresh GUID.
                this._id = (string)idObject;

                object attributeObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_ATTRIBUTE);
                if (attributeObject == null)
                {
                    // 属性が存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("属性が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                this._attribute = (DtStampAttribute)attributeObject;

                object stateObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_STATE);
                if (stateObject == null)
                {
                    // ステータスが存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("ステータスが存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                this.State = (DtStampState)stateObject;

                object nameObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_NAME);
                if (nameObject == null)
                {
                    // スタンプ名が存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("スタンプ名が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                this._name = (string)nameObject;

                object xObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_POSITION_X);
                if (xObject == null)
                {
                    // スタンプ位置Xが存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("スタンプ位置(X)が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // This unboxing cast requires the object to be a boxed double. A boxed int or
                // string here throws InvalidCastException.
                this._positionX = (double)xObject;

                object yObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_POSITION_Y);
                if (yObject == null)
                {
                    // スタンプ位置Yが存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("スタンプ位置(Y)が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                this._positionY = (double)yObject;

                object transparentObject = CDtXmlSerializer.ToObject(i_element, XML_ELEMENT_NAME_TRANSPARENT);
                if (transparentObject == null)
                {
                    // 透過率が存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("スタンプの透過率が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                this._transparent = (int)transparentObject;

                // Only Preset IDs gain a suffix; ModifyPreset and Normal IDs are used as read. For
                // example, "ABC" becomes "ABC_" followed by the current LocaleCode, while
                // "ABC_xyz" already matches and keeps its stored suffix even if the locale has
                // changed.
                if (this._attribute == DtStampAttribute.Preset)
                {
                    // プリセットスタンプの場合
                    Regex regEx = new Regex(@"_.+$");
                    if (regEx.IsMatch(this._id) == false)
                    {
                        StringBuilder buf = new StringBuilder();
                        buf.Append(this._id);
                        buf.Append("_");
                        buf.Append(CIwLanguage.GetCurrentLocale().LocaleCode);
                        this._id = buf.ToString();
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
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="i_copyStampData">コピー対象</param>
        public virtual void Copy(CDtStampData i_copyStampData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null source throws ArgumentNullException before this instance is modified.
                if (i_copyStampData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_copyStampData", "無効なスタンプデータのインスタンスが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Assigning the fields and internal setters directly avoids updateID, so the
                // source ID and attribute are taken verbatim. OutputNeutralId is not copied and
                // keeps this instance's value.
                this._attribute = i_copyStampData.Attribute;
                this._name = i_copyStampData.Name;
                this._positionX = i_copyStampData.PositionX;
                this._positionY = i_copyStampData.PositionY;
                this._transparent = i_copyStampData._transparent;
                this._version = i_copyStampData._version;
                this.StampFileDirectory = i_copyStampData.StampFileDirectory;
                this.State = i_copyStampData.State;
                this._id = i_copyStampData.Id;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 等価判定
        /// </summary>
        /// <param name="obj">判定対象の情報</param>
        /// <returns>true:一致/false:不一致</returns>
        /// <remarks>
        /// ミドルウェアの自動生成ではIDまで一致する必要があるが必ずしも内容が完全に一致する必要はない
        /// </remarks>
        public override bool Equals(object obj)
        {
            bool isEquals = false;
            try
            {
                // This is the full comparison, which includes ID, attribute, StampFileDirectory
                // and State in addition to the settings values.
                isEquals = this.equalsStamp(obj, false);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return isEquals;
        }

        /// <summary>
        /// スタンプ設定データの等価判定
        /// </summary>
        /// <param name="i_stampData">判定対象の情報</param>
        /// <returns>true:一致/false:不一致</returns>
        public virtual bool EqualsSettingsData(object i_stampData)
        {
            bool isEquals = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[] { i_stampData });

                // Settings-only mode ignores ID, attribute, directory and State. Two stamps whose
                // setters generated different GUIDs still compare equal if version, name,
                // positions and transparency match.
                isEquals = this.equalsStamp(i_stampData, true);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[] { isEquals });
            }

            return isEquals;
        }

        /// <summary>
        /// ハッシュコードの算出
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// スタンプデータの種類を取得する
        /// </summary>
        /// <param name="i_element">Xmlデータ</param>
        /// <returns>スタンプの種類</returns>
        public static DtStampDataType GetStampDataType(System.Xml.XPath.IXPathNavigable i_element)
        {
            DtStampDataType outputStampDataType = DtStampDataType.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampData." + MethodBase.GetCurrentMethod().Name);

                // Any argument that is not an XmlNode, including null, is rejected with
                // ArgumentNullException.
                System.Xml.XmlNode xmlNode = i_element as System.Xml.XmlNode;
                if (xmlNode == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_element", "スタンプデータとして不正なNodeが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", new Object[] { exception.Message });
                    throw exception;
                }

                // Only the Type element is read, and no instance is built, so the stamp kind is
                // known before any DeserializeXml call.
                object element = CDtXmlSerializer.ToObject(xmlNode, XML_ELEMENT_NAME_TYPE);
                if (element == null)
                {
                    // スタンプ種類が存在しないXMLを復元した場合
                    InvalidDataException exception = new InvalidDataException("スタンプ種類が存在しないXMLから復元しようとしました");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                outputStampDataType = (DtStampDataType)element;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampData." + MethodBase.GetCurrentMethod().Name);
            }

            return outputStampDataType;
        }

        /// <summary>
        /// スタンプIDを強制的に変更する
        /// </summary>
        /// <param name="i_id">スタンプID</param>
        /// <remarks>
        /// フォントを変更して再作成する必要がある場合のみに使うこと
        /// </remarks>
        public void ForceChangeId(string i_id)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampData." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new Object[] { i_id });

                // Unlike updateID, this leaves the attribute untouched and accepts any string,
                // including null or a value containing a locale suffix.
                this._id = i_id;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampData." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スタンプIDを強制的に更新する
        /// </summary>
        public void ForceUpdateId()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtStampData." + MethodBase.GetCurrentMethod().Name);

                // This gives the same result as editing a property: a new GUID, and the attribute
                // moved to ModifyPreset or Normal.
                this.updateID();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtStampData." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region protected services

        /// <summary>
        /// スタンプの最新メジャーバージョンの取得
        /// </summary>
        protected virtual int LatestMajorVersion
        {
            // DeserializeXml uses this as the highest major version it accepts; data with a larger
            // major part is refused.
            get { return 0; }
        }

        /// <summary>
        /// スタンプの最新マイナーバージョンの取得
        /// </summary>
        protected virtual int LatestMinorVersion
        {
            get { return 0; }
        }

        /// <summary>
        /// IDの再算出
        /// </summary>
        protected void updateID()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A GUID string contains hyphens but no underscore, so NeutralId returns
                // regenerated IDs unchanged.
                Guid guid = Guid.NewGuid();
                this._id = guid.ToString();

                // Preset and ModifyPreset both become ModifyPreset, and every other value (None,
                // Normal or anything else) becomes Normal. A newly constructed stamp whose Name is
                // set therefore ends as Normal.
                if ((this._attribute == DtStampAttribute.Preset) || (this._attribute == DtStampAttribute.ModifyPreset))
                {
                    this._attribute = DtStampAttribute.ModifyPreset;
                }
                else
                {
                    this._attribute = DtStampAttribute.Normal;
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
        /// 等価判定
        /// </summary>
        /// <param name="i_stampData">判定対象の情報</param>
        /// <param name="i_isSettingsDataOnly">スタンプ設定データ判定(true:スタンプ設定データのみ、false:全判定)</param>
        /// <returns>true:等価/false:等価でない</returns>
        protected virtual bool equalsStamp(object i_stampData, bool i_isSettingsDataOnly)
        {
            bool isEquals = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new Object[] { i_stampData, i_isSettingsDataOnly });

                // Null or any object that is not a CDtStampData (or derived from it) yields false,
                // and none of the later checks run because each one is guarded by the previous
                // result.
                CDtStampData target = i_stampData as CDtStampData;
                isEquals = (target != null);
                // Identity fields take part only in the full comparison; settings-only mode starts
                // at the version check.
                if (i_isSettingsDataOnly == false)
                {
                    if (isEquals)
                    {
                        isEquals = (this._id.Equals(target._id));
                    }
                    if (isEquals)
                    {
                        isEquals = (this._attribute.Equals(target._attribute));
                    }
                    if (isEquals)
                    {
                        // The null check on this side prevents a NullReferenceException.
                        // String.Equals here is ordinal and case-sensitive, so "C:\A" and "c:\a"
                        // differ.
                        if (StampFileDirectory == null)
                        {
                            isEquals = (target.StampFileDirectory == null);
                        }
                        else
                        {
                            isEquals = (StampFileDirectory.Equals(target.StampFileDirectory));
                        }
                    }
                    if (isEquals)
                    {
                        isEquals = (this.State.Equals(target.State));
                    }
                }
                if (isEquals)
                {
                    // Version.Equals compares every component, so "1.0" and "1.0.0" are not equal
                    // because the build part is undefined in one of them.
                    isEquals = (this._version.Equals(target._version));
                }
                if (isEquals)
                {
                    if (_name == null)
                    {
                        isEquals = (target._name == null);
                    }
                    else
                    {
                        isEquals = (this._name.Equals(target._name));
                    }
                }
                if (isEquals)
                {
                    // Double.Equals is exact: 0.1 + 0.2 does not equal 0.3. However, it treats NaN
                    // as equal to NaN, unlike the == operator.
                    isEquals = (this._positionX.Equals(target._positionX));
                }
                if (isEquals)
                {
                    isEquals = (this._positionY.Equals(target._positionY));
                }
                if (isEquals)
                {
                    // StampType is not among the compared values, so instances reporting different
                    // stamp kinds can still compare equal here.
                    isEquals = (this._transparent.Equals(target._transparent));
                }
                ;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", new Object[] { isEquals });
            }

            return isEquals;
        }

        #endregion
    }
}
