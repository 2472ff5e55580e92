/*
 * Parses a VFDF XML stream into a CDtVFDFData tree by walking a single forward-only XmlTextReader.
 * ReadVFDFXml looks for the Variable_field_Properties element and hands the reader to
 * ReadVariableFieldProperties. That method reads the root's attributes and then passes each known
 * child element to a nested reader: record preview, default format, or a field definition whose
 * name starts with FieldID. The field readers go on down into attributes, size, colour, position,
 * font, margin, and number, currency and date formats. Readers for elements with children read
 * their own attributes first, then loop over Read() until their own end tag. The caller therefore
 * resumes right after that subtree. Numeric values are parsed with the invariant culture, and a
 * failed parse leaves the target property as the new object was constructed.
 */
using System;
using System.Drawing;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Globalization;

using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.DBConnector;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    /// <summary>
    /// Holds no mutable state of its own. Each read works only on the XmlTextReader passed in, the
    /// objects it creates, and the default font settings read by GetVFDFFont.
    /// </summary>
    internal static class CDtVFDFXmlManager
    {
        #region Inner Class

        // XML属性值 定义类
        internal static class CDtXmlDefine
        {
            // 节点名定义
            internal const string VARIABLE_FIELD_PROPERTIES = "Variable_field_Properties";
            // Default.Format 缺省格式
            internal const string DEFAULT_FORMAT = "Default.Format";
            /// <summary>
            /// Element names are compared with == against XmlTextReader.Name, so matching is
            /// case-sensitive and must equal the name exactly as it appears in the file.
            /// </summary>
            internal const string RECORD_PREVIEW = "Record.Preview";
            internal const string ORDER_KEYS = "Order.Keys";
            internal const string DB_FILTER = "DB.Filter";
            /// <summary>
            /// FieldID is used as a prefix, not as an exact name. Field elements are named FieldID
            /// followed by an id, and whatever follows these seven characters becomes the field's
            /// FieldID. For example, FieldID12 gives 12.
            /// </summary>
            internal const string FIELDID_X = "FieldID";
            internal const string ATTRIBUTES = "Attributes";
            internal const string FIELDSIZE = "FieldSize";
            internal const string COLOR = "Color";
            internal const string FIELDPOSITION = "FieldPosition";
            internal const string FONT = "Font";
            internal const string MARGIN = "Margin";
            /// <summary>
            /// Format closes a per-field format block and Default.Format closes the document-wide
            /// one. ReadFormat ends on either end tag, so both callers share it.
            /// </summary>
            internal const string FORMAT = "Format";
            internal const string NUMBER = "Number";
            internal const string CURRENCY = "Currency";
            internal const string DATE_TIME = "Date.Time";

            // Variable_field_Properties 变量域属性设定
            internal static class CDtVariableFieldProperties
            {
                /// <summary>
                /// Attribute names on the Variable_field_Properties element. Query, Current.Version
                /// and Supported.Version have their own cases in ReadVariableFieldProperties, but
                /// nothing is stored for them.
                /// </summary>
                internal const string QUERY = "Query";
                internal const string FILENAMEORDSN = "FileNameOrDSN";
                internal const string ISDATAEMBEDED = "IsDataEmbeded";
                internal const string CURRENT_VERSION = "Current.Version";
                internal const string SUPPORTED_VERSION = "Supported.Version";

                /// <summary>
                /// These fields are typed with the nested constant classes and follow the element
                /// nesting. The reader methods reach the constants through qualified names such as
                /// CDtXmlDefine.CDtRecordPreview.TABLE_NAME.
                /// </summary>
                internal static CDtRecordPreview RecordPreview;
                internal static CDtFieldProperty FieldProperty;
            }

            // Record.Preview 预览记录
            internal class CDtRecordPreview
            {
                /// <summary>
                /// The only attribute of Record.Preview that gets stored, as TableName. Outside
                /// CDtXmlDefine these nested classes are not in scope, so the simple name
                /// CDtRecordPreview in the reader methods binds to the separate data type that
                /// ReadRecordPreview creates and fills.
                /// </summary>
                internal const string TABLE_NAME = "Table.Name";
                internal static CDtOrderKeys OrderKeys;
                internal static CDtDBFilter DBFilter;
            }
            // Order.Keys 排序优先级Key
            internal class CDtOrderKeys
            {
                /// <summary>
                /// Names of the Order.Keys children. ReadRecordPreview parses only DB.Filter, so
                /// Order.Keys content is passed over node by node.
                /// </summary>
                internal const string ORDER_KEY1 = "Order.Key1";
                internal const string ORDER_KEY2 = "Order.Key2";
            }
            // DB.Filter DB筛选器
            internal class CDtDBFilter
            {
                /// <summary>
                /// FIELD and FIELD_X hold the same text. FIELD matches the Field child elements of
                /// DB.Filter exactly. FIELD_X is tested as a prefix on attribute names, so any
                /// attribute starting with Field, such as Field.1, sets the filter's DBField.
                /// </summary>
                internal const string FIELD = "Field";
                internal const string FIELD_X = "Field";
                internal const string DESCRIPTOR = "Descriptor";
                internal const string VALUE = "Value";
                internal const string SEPARATOR = "Separator";
            }
            // Field区域定义  适用于第一层不包括第一层
            internal class CDtFieldProperty
            {
                internal static CDtAttributes Attributes;
                internal static CDtFormat Format;
            }
            // Attributes
            internal class CDtAttributes
            {
                // 通用定义
                internal const string FIELDNAME = "FieldName";
                /// <summary>
                /// Common attributes handled directly in ReadAttributes. Names not matched there
                /// fall through to ReadAttributesFieldLimitation.
                /// </summary>
                internal const string TRANSPARENCY = "Transparency";
                internal const string FRAMEWIDTH = "FrameWidth";
                internal const string ROTATIONANGLE = "RotationAngle";

                /// <summary>
                /// Line.Style holds a digit code translated by GetLineStyle. LineType and CommonID
                /// have cases in ReadAttributes but are skipped without storing anything.
                /// </summary>
                internal const string LINE_STYLE = "Line.Style";
                internal const string FIELDLOGIC = "FieldLogic";
                internal const string Z_ORDER = "Z_Order";
                internal const string LINETYPE = "LineType";
                internal const string COMMONID = "CommonID";
                internal const string FIELDTYPE = "FieldType";

                // 文本域专用
                internal const string HORIZONTAL_ALIGNMENT = "Horizontal.Alignment";
                /// <summary>
                /// Text-field attributes handled in ReadAttributesFieldLimitation. Char.Space and
                /// ScriptDirection match no case there, so their values are not stored.
                /// </summary>
                internal const string VERTICAL_ALIGNMENT = "Vertical.Alignment";
                internal const string LINE_SPACE = "Line.Space";
                internal const string CHAR_SPACE = "Char.Space";
                internal const string SCRIPTDIRECTION = "ScriptDirection";
                internal const string REMOVE_BLANK_LINE = "Remove.Blank.Line";

                // 图像域专用
                internal const string ALIGNMENT = "Alignment";
                /// <summary>
                /// Image-field attributes. Alignment, Fitting.Method and Directory are all stored
                /// as the raw attribute text.
                /// </summary>
                internal const string FITTING_METHOD = "Fitting.Method";
                internal const string DIRECTORY = "Directory";

                /// <summary>
                /// FieldSize, Color, FieldPosition, Font and Margin are child elements of
                /// Attributes, not XML attributes. ReadNodesInAttributes reads them after the
                /// attribute loop has finished.
                /// </summary>
                internal static CDtFieldSize FieldSize;
                internal static CDtColor Color;
                internal static CDtFieldPosition FieldPosition;
                internal static CDtFont Font;
                internal static CDtMargin Margin;
                
            }
            // FieldSize
            internal class CDtFieldSize
            {
                /// <summary>
                /// Width and Height are parsed as invariant-culture doubles by ReadFieldSize, so a
                /// comma is taken as a thousands separator, not a decimal mark.
                /// </summary>
                internal const string HEIGHT = "Height";
                internal const string WIDTH = "Width";
            }
            // Color
            internal class CDtColor
            {
                /// <summary>
                /// Both colours are written in the file as decimal integers whose hex digits are in
                /// blue-green-red order. ReadColor turns them into #RRGGBB text.
                /// </summary>
                internal const string FILLINGCOLOR = "FillingColor";
                internal const string FRAMECOLOR = "FrameColor";
            }
            // FieldPosition
            internal class CDtFieldPosition
            {
                /// <summary>
                /// Parsed as invariant-culture doubles by ReadFieldPosition; an unparseable
                /// coordinate keeps the constructed value.
                /// </summary>
                internal const string X = "X";
                internal const string Y = "Y";
            }
            // Font
            internal class CDtFont
            {
                /// <summary>
                /// Font.Size goes through a unit conversion and an upper cap in ReadFont.
                /// Font.Color is kept as six hex digits, without the byte swap or leading # that
                /// ReadColor applies.
                /// </summary>
                internal const string FONT_NAME = "Font.Name";
                internal const string FONT_SIZE = "Font.Size";
                internal const string FONT_STYLE = "Font.Style";
                internal const string FONT_ORNAMENT = "Font.Ornament";
                internal const string FONT_COLOR = "Font.Color";
            }
            // Margin
            internal class CDtMargin
            {
                /// <summary>
                /// Margins are parsed as invariant-culture doubles. The FORMAT constant in this
                /// class has no case in ReadMargin.
                /// </summary>
                internal const string TOP = "Top";
                internal const string BOTTOM = "Bottom";
                internal const string LEFT = "Left";
                internal const string RIGHT = "Right";
                internal const string FORMAT = "Format";
            }
            // Format
            internal class CDtFormat
            {
                /// <summary>
                /// Format groups the Number, Currency and Date.Time child elements that ReadFormat
                /// dispatches on.
                /// </summary>
                internal static CDtNumber Number;
                internal static CDtCurrency Currency;
                internal static CDtDateTime DateTime;
            }
            // Number
            internal class CDtNumber
            {
                /// <summary>
                /// Decimal.Symbol, Grouping.Symbol and Negative.Sign are kept as text. The
                /// Disit.Group name must match the file's spelling, and only the codes 0, 3 and 32
                /// are turned into arrays.
                /// </summary>
                internal const string DECIMAL_SYMBOL = "Decimal.Symbol";
                internal const string GROUPING_SYMBOL = "Grouping.Symbol";
                internal const string DECIMAL_PLACES = "Decimal.Places";
                internal const string DISIT_GROUP = "Disit.Group";
                internal const string NEGATIVE_FORMAT = "Negative.Format";
                internal const string LEADING_ZEROES = "Leading.Zeroes";
                internal const string NEGATIVE_SIGN = "Negative.Sign";
            }
            // Currency
            internal class CDtCurrency
            {
                /// <summary>
                /// Currency attributes. Grouping uses the same three codes as Disit.Group, and
                /// Leading.Zeroes uses the same 0-means-false rule as Number.
                /// </summary>
                internal const string CURRENCY_SYMBOL = "Currency.Symbol";
                internal const string DECIMAL_SYMBOL = "Decimal.Symbol";
                internal const string POSITIVE_FORMAT = "Positive.Format";
                internal const string NEGATIVE_FORMAT = "Negative.Format";
                internal const string DECIMAL_PLACES = "Decimal.Places";
                internal const string THOUSAND_SEPARATOR = "Thousand.Separator";
                internal const string LEADING_ZEROES = "Leading.Zeroes";
                internal const string GROUPING = "Grouping";
            }
            // Date.Time
            internal class CDtDateTime
            {
                /// <summary>
                /// Calendar.Type is the one date attribute parsed as an integer, with codes 2 and 3
                /// exchanged on read. The other date attributes are stored as text.
                /// </summary>
                internal const string DISPLAY_TYPE = "Display.Type";
                internal const string DATE_FORMAT = "Date.Format";
                internal const string TIME_FORMAT = "Time.Format";
                internal const string AM_SYMBOL = "AM.Symbol";
                internal const string PM_SYMBOL = "PM.Symbol";
                internal const string CALENDAR_TYPE = "Calendar.Type";
            }

        }
        #endregion
        #region Declare private variable
        // Default FontSize In LayoutMetrics
        private const double MaxFontSize = 72;
        /// <summary>
        /// Floor applied to Line.Space in ReadAttributesFieldLimitation: any parsed value of 1 or
        /// less is stored as 1.
        /// </summary>
        private const double MinLineSpace = 1;

        #endregion

        /// <summary>
        ///  读取VFDF xml 
        /// </summary>
        /// <param name="i_Stream"></param>
        /// <returns></returns>
        internal static CDtVFDFData ReadVFDFXml(Stream i_Stream)
        {
            // Stays null when the stream holds no Variable_field_Properties element, so callers
            // must handle a null result.
            CDtVFDFData lv_VFDFData = null;

            using (XmlTextReader reader = new XmlTextReader(i_Stream))
            {
                // With a null XmlResolver the reader does not fetch external DTDs or entity files
                // named in the document.
                reader.XmlResolver = null;
                // Scans the whole document from the stream's current position. If several
                // Variable_field_Properties elements appear, each is parsed and the last one
                // replaces the earlier results.
                while (reader.Read())
                {
                    var nodeType = reader.NodeType;
                    if (nodeType == XmlNodeType.Element)
                    {
                        var elementName = reader.Name;
                        if (elementName == CDtXmlDefine.VARIABLE_FIELD_PROPERTIES)
                        {
                            // ReadVariableFieldProperties reads through the root's end tag, so
                            // this scan resumes after the whole subtree.
                            lv_VFDFData = ReadVariableFieldProperties(reader);
                        }
                    }
                }
            }

            return lv_VFDFData;
        }

        #region private method
        /// <summary>
        /// 读取变量域属性
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFData ReadVariableFieldProperties(XmlTextReader i_Reader)
        {
            // A new result object is created per root element. RecordPreview is set in advance so
            // that a document without a Record.Preview element still yields a non-null preview.
            CDtVFDFData lv_VFDFData = new CDtVFDFData();
            lv_VFDFData.RecordPreview = new CDtRecordPreview();

            // 读取属性
            while (i_Reader.MoveToNextAttribute())
            {
                // Attributes are read while the reader is on the start tag. MoveToNextAttribute
                // leaves it on the last attribute, and the next Read() moves on to the first child
                // node.
                string xmlName = i_Reader.Name;

                switch (xmlName)
                {
                    case CDtXmlDefine.CDtVariableFieldProperties.FILENAMEORDSN:
                        lv_VFDFData.FileNameOrDSN = i_Reader.Value;
                        break;

                    case CDtXmlDefine.CDtVariableFieldProperties.ISDATAEMBEDED:
                        int iIsDataEmbeded = 0;
                        // IsDataEmbeded must parse as an integer such as 0 or 1. On failure the
                        // property keeps the value it was constructed with.
                        if (int.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iIsDataEmbeded))
                        {
                            lv_VFDFData.IsDataEmbeded = iIsDataEmbeded;
                        }
                        break;
                    // 暂时不考虑，Query 由系统自行生成
                    case CDtXmlDefine.CDtVariableFieldProperties.QUERY:
                        break;

                    // [现在尚不知晓Version存储的数据类型]
                    case CDtXmlDefine.CDtVariableFieldProperties.CURRENT_VERSION:
                        // 现有版本号
                        // [现在尚不知晓Version存储的数据类型]
                        break;

                    case CDtXmlDefine.CDtVariableFieldProperties.SUPPORTED_VERSION:
                        // 适用版本支持
                        // [现在尚不知晓Version存储的数据类型]
                        break;
                }
            }

            // 读取子节点
            bool bIsEnd = false;
            // Walks the root's child nodes. Recognised children are read through their own end
            // tags by the nested readers. Unrecognised elements are not consumed, so their
            // descendants also pass through here and are ignored unless they look like field
            // elements.
            while (i_Reader.Read())
            {
                switch (i_Reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string xmlName = i_Reader.Name;
                        switch (xmlName)
                        {
                            // Default.Format
                            case CDtXmlDefine.DEFAULT_FORMAT:
                                // A self-closing Default.Format has no end tag, and ReadFormat
                                // only stops on one. So ReadFormat is called only when the element
                                // has content; an empty one leaves DefaultFormat as constructed.
                                if (!i_Reader.IsEmptyElement)
                                {
                                    lv_VFDFData.DefaultFormat = ReadFormat(i_Reader);
                                }
                                break;

                            // Record.Preview
                            case CDtXmlDefine.RECORD_PREVIEW:
                                // Called even for an empty element, because ReadRecordPreview
                                // checks IsEmptyElement itself before reading children.
                                lv_VFDFData.RecordPreview = ReadRecordPreview(i_Reader);
                                break;

                            default:
                                // Any element whose name starts with FieldID is a field
                                // definition. Its content is read in full before the id is taken
                                // from the name.
                                if (i_Reader.Name.StartsWith(CDtXmlDefine.FIELDID_X, StringComparison.Ordinal))
                                {
                                    // 域定义
                                    CDtVFDFFieldProperty fieldProperty = ReadVFDFFieldProperty(i_Reader);
                                    // Name is read after ReadVFDFFieldProperty returns, when the
                                    // reader sits on the matching end tag, which carries the same
                                    // name. For FieldID7 the name length is 8 and the prefix
                                    // length 7, so the id is the one-character substring 7.
                                    int iFieldIDLength = CDtXmlDefine.FIELDID_X.Length;
                                    fieldProperty.FieldID = i_Reader.Name.Substring(iFieldIDLength, i_Reader.Name.Length - iFieldIDLength);
                                    if (fieldProperty != null)
                                    {
                                        // Fields are appended in document order; two elements with
                                        // the same id both produce entries.
                                        lv_VFDFData.FieldProperties.Add(fieldProperty);
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        string endElementName = i_Reader.Name;

                        // Only the root's own end tag ends the loop. End tags of skipped children
                        // fall through without effect.
                        if (endElementName == CDtXmlDefine.VARIABLE_FIELD_PROPERTIES)
                        {
                            bIsEnd = true;
                        }
                        break;
                }

                // 读到 Variable_field_Properties 结束节点 跳出循环
                if (true == bIsEnd)
                {
                    break;
                }
            }

            return lv_VFDFData;
        }

        /// <summary>
        /// 读取RecordPreview
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtRecordPreview ReadRecordPreview(XmlTextReader i_Reader)
        {
            #region initialize var
            CDtRecordPreview lv_RecordPreview = new CDtRecordPreview();
            // IsEmptyElement must be captured before the attribute loop, because once the reader
            // is on an attribute it reports false even for a self-closing element.
            bool lv_IsEndElement = i_Reader.IsEmptyElement;
            #endregion

            // 读取属性
            while (i_Reader.MoveToNextAttribute())
            {
                string xmlName = i_Reader.Name;
                switch (xmlName)
                {
                    case CDtXmlDefine.CDtRecordPreview.TABLE_NAME:
                        lv_RecordPreview.TableName = i_Reader.Value;
                        break;
                }
            }

            // 读取子节点
            if (true == lv_IsEndElement)
            {
                // A self-closing Record.Preview has no child nodes and no end tag, so the method
                // returns straight after the attributes. Looping on Read() here would run past the
                // element.
                return lv_RecordPreview;
            }

            bool bIsEnd = false;
            // Only DB.Filter children are parsed. Other content, such as Order.Keys, passes node
            // by node until the Record.Preview end tag.
            while (i_Reader.Read())
            {
                switch (i_Reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string xmlName = i_Reader.Name;
                        switch (xmlName)
                        {
                            // DB.Filter
                            case CDtXmlDefine.DB_FILTER:
                                // Same rule as Default.Format: a self-closing DB.Filter has no end
                                // tag for ReadDBFilter to stop on, so it is skipped and DBFilter
                                // keeps its constructed value.
                                if (!i_Reader.IsEmptyElement)
                                {
                                    lv_RecordPreview.DBFilter = ReadDBFilter(i_Reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        string endElementName = i_Reader.Name;

                        if (endElementName == CDtXmlDefine.RECORD_PREVIEW)
                        {
                            bIsEnd = true;
                        }
                        break;
                }

                // 读到 Record.Preview 结束节点 跳出循环
                if (true == bIsEnd)
                {
                    break;
                }
            }

            return lv_RecordPreview;
        }

        /// <summary>
        /// 读取DB.Filter
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtDBFilter ReadDBFilter(XmlTextReader i_Reader)
        {
            CDtDBFilter lv_DBFilter = new CDtDBFilter();
            //一个节点即可
            bool bIsEnd = false;
            // Adds one filter function per Field child, in document order, until the DB.Filter end
            // tag. The caller ensures the element is not self-closing.
            while (i_Reader.Read())
            {
                XmlNodeType nodeType = i_Reader.NodeType;

                switch (nodeType)
                {
                    case XmlNodeType.Element:

                        string xmlName = i_Reader.Name;
                        
                        switch (xmlName)
                        {
                            case CDtXmlDefine.CDtDBFilter.FIELD:
                                // ReadFilterFunc reads only the attributes of the Field element.
                                // The loop then moves past it with the next Read().
                                lv_DBFilter.FilterFuncs.Add(ReadFilterFunc(i_Reader));
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:

                        string endElementName = i_Reader.Name;
                        if ( endElementName == CDtXmlDefine.DB_FILTER )
                        {
                            bIsEnd = true;
                        }
                        break;
                }

                // 读到 DB.Filter 结束节点 跳出循环
                if (true == bIsEnd)
                {
                    break;
                }
            }

            return lv_DBFilter;

        }

        /// <summary>
        /// Read FilterFunc
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtFilterFunc ReadFilterFunc(XmlTextReader i_Reader)
        {
            CDtFilterFunc lv_FilterFunc = new CDtFilterFunc();

            // 读取属性
            // [Field.*] [Field] [Descriptor] [Value] [Separator],其中Field域名会变化，所以并不能简单通过GetAttribute(Descriptor)赋值
            while (i_Reader.MoveToNextAttribute())
            {
                // Exact names are tested first, so only names other than Descriptor, Value and
                // Separator reach the prefix test. If several Field-prefixed attributes exist, the
                // last one read sets DBField.
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtDBFilter.DESCRIPTOR:
                        lv_FilterFunc.Descriptor = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDBFilter.VALUE:
                        lv_FilterFunc.Value = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDBFilter.SEPARATOR:
                        lv_FilterFunc.Separator = i_Reader.Value;
                        break;
                    default:
                        if (i_Reader.Name.StartsWith(CDtXmlDefine.CDtDBFilter.FIELD_X, StringComparison.Ordinal))
                        {
                            lv_FilterFunc.DBField = i_Reader.Value;
                        }
                        break;
                }
            }

            // Returns with the reader on the last attribute. Any child nodes of the Field element
            // are then seen, and ignored, by ReadDBFilter's loop.
            return lv_FilterFunc;
        }

        /// <summary>
        /// 读取FieldProperty
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFFieldProperty ReadVFDFFieldProperty(XmlTextReader i_Reader)
        {
            CDtVFDFFieldProperty lv_VFDFFieldProperty = new CDtVFDFFieldProperty();

            // 读取子节点
            bool bIsEnd = false;
            // Reads the field's children until an end tag whose name starts with FieldID.
            // ReadAttributes and ReadFormat consume their own subtrees, so the first such end tag
            // reached is this field's own.
            while (i_Reader.Read())
            {
                switch (i_Reader.NodeType)
                {
                    case XmlNodeType.Element:

                        switch (i_Reader.Name)
                        {
                            case CDtXmlDefine.ATTRIBUTES:
                                // ReadAttributes reads both the XML attributes of the Attributes
                                // element and its child elements, up to the Attributes end tag.
                                lv_VFDFFieldProperty.Attributes = ReadAttributes(i_Reader);
                                break;
                            case CDtXmlDefine.FORMAT:
                                // A self-closing Format is skipped for the same reason as
                                // Default.Format: ReadFormat needs an end tag to stop.
                                if (!i_Reader.IsEmptyElement)
                                {
                                    lv_VFDFFieldProperty.Format = ReadFormat(i_Reader);
                                }
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (i_Reader.Name.StartsWith(CDtXmlDefine.FIELDID_X, StringComparison.Ordinal))
                        {
                            bIsEnd = true;
                        }
                        break;
                }

                // 读到 FieldID 结束节点 跳出循环
                if (true == bIsEnd)
                {
                    break;
                }

            }

            return lv_VFDFFieldProperty;
        }

        /// <summary>
        /// 读取Attributes
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtAttributes ReadAttributes(XmlTextReader i_Reader)
        {
            CDtAttributes lv_attributes = new CDtAttributes();

            #region 读取属性
            while (i_Reader.MoveToNextAttribute())
            {
                
                // Scratch values are reset for each attribute, and each property is assigned only
                // when its TryParse succeeds.
                double dValue = 0;
                int iValue = 0;
                switch (i_Reader.Name)
                {
                    // 通用定义
                    case CDtXmlDefine.CDtAttributes.FIELDNAME:
                        lv_attributes.FieldName = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtAttributes.TRANSPARENCY:
                        // Only the exact text 1 means true; 0, empty text or anything else gives
                        // false.
                        if (i_Reader.Value == "1")
                            lv_attributes.Transparency = true;
                        else
                            lv_attributes.Transparency = false;
                        break;
                    case CDtXmlDefine.CDtAttributes.FRAMEWIDTH:
                        // The invariant culture with thousands and exponent styles allowed means
                        // "1,5" parses as 15 and "1e1" as 10. Text that fails to parse leaves
                        // FrameWidth unchanged.
                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_attributes.FrameWidth = dValue;
                        }
                        break;
                    case CDtXmlDefine.CDtAttributes.ROTATIONANGLE:
                        if (double.TryParse(i_Reader.Value
                           , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_attributes.RotationAngle = dValue;
                        }
                        break;
                    case CDtXmlDefine.CDtAttributes.LINE_STYLE:
                        // GetLineStyle returns None for any code it does not know, so an
                        // unrecognised value overwrites the style with None rather than leaving
                        // it.
                        lv_attributes.LineStyle = GetLineStyle(i_Reader.Value);
                        break;
                    case CDtXmlDefine.CDtAttributes.FIELDLOGIC:
                        lv_attributes.FieldLogic = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtAttributes.Z_ORDER:
                        // NumberStyles.Number accepts whitespace, a sign, group separators and a
                        // decimal point, but the result must be integral. For example, 3.0 parses
                        // as 3 and 3.5 fails.
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_attributes.Z_Order = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtAttributes.FIELDTYPE:
                        // 0 selects Image and 1 selects Text. Any other code leaves FieldType as
                        // constructed.
                        if (i_Reader.Value == "0")
                        {
                            lv_attributes.FieldType = DtVFDFFieldType.Image;
                        }
                        else if (i_Reader.Value == "1")
                        {
                            lv_attributes.FieldType = DtVFDFFieldType.Text;
                        }
                        break;
                    // 无此定义 [灌入Default]
					case CDtXmlDefine.CDtAttributes.LINETYPE:
						// LineType and CommonID are consumed here so they do not reach the
						// field-specific handler.
						break;
					// 无此定义 [ID]
					case CDtXmlDefine.CDtAttributes.COMMONID:
                        break;
                    default:
                        // Names not listed above go to the field-specific handler. It returns the
                        // same object, with one more property set when the name is recognised.
                        lv_attributes = ReadAttributesFieldLimitation(lv_attributes, i_Reader);
                        break;
                }
            }


            #endregion

            #region  无属性节点

            // Must come after the attribute loop, because the child elements follow the start tag.
            // This call reads through the Attributes end tag.
            lv_attributes = ReadNodesInAttributes(i_Reader, lv_attributes);
            
            #endregion


            // 处理读取属性时的特殊逻辑
            // 边框颜色 为None时，忽略线型
            if (lv_attributes.Color.FrameNone)
            {
                // This runs after the child nodes have been read, so it takes effect whatever the
                // order of Line.Style and Color in the file. ReadColor sets FrameNone when
                // FrameColor has more than six hex digits.
                lv_attributes.LineStyle = DtLineTypes.None;
            }

            return lv_attributes;
        }

        /// <summary>
        /// 读取Attributes
        /// </summary>
        /// <param name="i_attributes"></param>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtAttributes ReadAttributesFieldLimitation(CDtAttributes i_attributes, XmlTextReader i_Reader)
        {

            switch (i_Reader.Name)
            {
                // 文本域专用
                case CDtXmlDefine.CDtAttributes.HORIZONTAL_ALIGNMENT:
                    string value = i_Reader.Value;
                    // Codes map 1 to Left, 2 to Right, 5 to Center and 7 to Justify. Any other
                    // code keeps the current alignment.
                    switch (value)
                    {
                        case "1":
                            i_attributes.HorizontalAlignment = TextAlignment.Left;
                            break;
                        case "2":
                            i_attributes.HorizontalAlignment = TextAlignment.Right;
                            break;
                        case "5":
                            i_attributes.HorizontalAlignment = TextAlignment.Center;
                            break;
                        case "7":
                            i_attributes.HorizontalAlignment = TextAlignment.Justify;
                            break;
                    }
                    break;
                case CDtXmlDefine.CDtAttributes.VERTICAL_ALIGNMENT:
                    // Vertical.Alignment is kept as raw text, unlike the horizontal code mapping
                    // above.
                    i_attributes.VerticalAlignment = i_Reader.Value;
                    break;
                case CDtXmlDefine.CDtAttributes.LINE_SPACE:
                    int iValue = 0;
                    // Line.Space is parsed as an integer. For example, 0 or 1 become MinLineSpace
                    // (1), and 4 stays 4. Text that fails to parse leaves LineSpace unchanged.
                    if( int.TryParse( i_Reader.Value , NumberStyles.Number, CultureInfo.InvariantCulture, out iValue ))
                    {
                        if (iValue > MinLineSpace)
                        {
                            i_attributes.LineSpace = iValue;
                        }
                        else
                        {
                            i_attributes.LineSpace = MinLineSpace;
                        }
                    }

                    break;

                case CDtXmlDefine.CDtAttributes.REMOVE_BLANK_LINE:
                    // The same rule as Transparency: only 1 enables removal of blank lines.
                    if (i_Reader.Value == "1")
                        i_attributes.RemoveBlankLine = true;
                    else
                        i_attributes.RemoveBlankLine = false;
                    break;
				// 文本域专用 图像域
				case CDtXmlDefine.CDtAttributes.ALIGNMENT:
					// Alignment, Fitting.Method and Directory are stored unparsed for the image
					// field.
					i_attributes.Alignment = i_Reader.Value;
					break;
				case CDtXmlDefine.CDtAttributes.FITTING_METHOD:
					i_attributes.FittingMethod = i_Reader.Value;
					break;
				case CDtXmlDefine.CDtAttributes.DIRECTORY:
					i_attributes.Directory = i_Reader.Value;
					break;
            }

            // The same instance that was passed in is returned, so the caller's reassignment keeps
            // its reference unchanged.
            return i_attributes;
        }

        /// <summary>
        /// 读取Attributes中无属性的节点
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <param name="i_attributes"></param>
        /// <returns></returns>
        private static CDtAttributes ReadNodesInAttributes(XmlTextReader i_Reader, CDtAttributes i_attributes)
        {
            bool bIsEnd = false;
            // Reads the child elements of Attributes until its end tag. Each child reader reads
            // only attributes, so any nested content or end tags of those children pass through
            // this loop and are ignored.
            while (i_Reader.Read())
            {
                XmlNodeType nodeType = i_Reader.NodeType;

                switch (nodeType)
                {
                    case XmlNodeType.Element:

                        switch (i_Reader.Name)
                        {
                            case CDtXmlDefine.FIELDSIZE:
                                // A repeated child element replaces the earlier object, so the
                                // last FieldSize, Color, FieldPosition, Font or Margin wins.
                                i_attributes.FieldSize = ReadFieldSize(i_Reader);
                                break;
                            case CDtXmlDefine.COLOR:
                                i_attributes.Color = ReadColor(i_Reader);
                                break;
                            case CDtXmlDefine.FIELDPOSITION:
                                i_attributes.FieldPosition = ReadFieldPosition(i_Reader);
                                break;
                            case CDtXmlDefine.FONT:
                                i_attributes.Font = ReadFont(i_Reader);
                                break;
                            case CDtXmlDefine.MARGIN:
                                i_attributes.Margin = ReadMargin(i_Reader);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:

                        string endElementName = i_Reader.Name;
                        // Only the Attributes end tag stops the loop. End tags of the five known
                        // children and of unknown elements are passed over.
                        if (endElementName == CDtXmlDefine.ATTRIBUTES)
                        {
                            bIsEnd = true;
                        }
                        break;
                }

                // 读到 Attributes 结束节点 跳出循环
                if (true == bIsEnd)
                {
                    break;
                }
            }

            return i_attributes;


        }

        /// <summary>
        /// 解析线型值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static DtLineTypes GetLineStyle(string value)
        {
            // An empty or unknown code gives None, the same result as having no line.
            var result = DtLineTypes.None;
            switch (value)
            {
                // Codes 0 to 4 map in order to Solid, Dash, DashDot, DashDotDot and Dot.
                case "0":
                    result = DtLineTypes.Solid;
                    break;
                case "1":
                    result = DtLineTypes.Dash;
                    break;
                case "2":
                    result = DtLineTypes.DashDot;
                    break;
                case "3":
                    result = DtLineTypes.DashDotDot;
                    break;
                case "4":
                    result = DtLineTypes.Dot;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 读取FieldSize
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFFieldSize ReadFieldSize(XmlTextReader i_Reader)
        {
            CDtVFDFFieldSize lv_fieldSize = new CDtVFDFFieldSize();

            // Width and Height keep the constructor values when absent or unparseable. A decimal
            // point, not a comma, marks fractions under the invariant culture.
            while (i_Reader.MoveToNextAttribute())
            {
                double dValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtFieldSize.WIDTH:

                        if (double.TryParse(i_Reader.Value
                           , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_fieldSize.Width = dValue;
                        }
                        break;
                    case CDtXmlDefine.CDtFieldSize.HEIGHT:
                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_fieldSize.Height = dValue;
                        }
                        break;
                }
            }
            return lv_fieldSize;
        }


        /// <summary>
        /// 读取Color
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFColor ReadColor(XmlTextReader i_Reader)
        {
            CDtVFDFColor lv_color = new CDtVFDFColor();

            while (i_Reader.MoveToNextAttribute())
            {
                
                int iValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtColor.FILLINGCOLOR:
                        // Worked example: FillingColor="255" formats as "0000FF". The pairs are
                        // taken as blue 00, green 00, red FF, giving "#FF0000".
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_color.FillingColor = iValue.ToString("X6", CultureInfo.InvariantCulture);
                        }

                        // 将BGR值转换为#RRGGBB形式
                        if (lv_color.FillingColor.Length > 6)
                        {
                            // More than six hex digits counts as no fill. This covers a negative
                            // value such as -1, which formats as "FFFFFFFF", and anything above
                            // 16777215. The colour becomes the eight-digit "#00FFFFFF", whose
                            // leading 00 is a zero alpha.
                            lv_color.FillingColor = "#00FFFFFF";
                        }
                        else
                        {
                            // The substrings are reassembled in reverse order, turning the file's
                            // blue-green-red digits into the red-green-blue order after the #.
                            string b = lv_color.FillingColor.Substring(0, 2);
                            string g = lv_color.FillingColor.Substring(2, 2);
                            string r = lv_color.FillingColor.Substring(4, 2);
                            lv_color.FillingColor = "#" + r + g + b;
                        }
                        break;
                    case CDtXmlDefine.CDtColor.FRAMECOLOR:
                        iValue = 0;
                        // Unlike FillingColor, the conversion runs only when parsing succeeds. An
                        // unparseable FrameColor leaves both FrameColor and FrameNone as
                        // constructed.
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_color.FrameColor = iValue.ToString("X6", CultureInfo.InvariantCulture);

                            if (lv_color.FrameColor.Length > 6)
                            {
                                // The same out-of-range rule as for the fill, but here it marks
                                // the frame as absent. ReadAttributes then forces LineStyle to
                                // None.
                                lv_color.FrameColor = "#000000";
                                lv_color.FrameNone = true;
                            }
                            else
                            {
                                // Byte order is swapped as for the fill. For example, 65280 gives
                                // "00FF00" and stays "#00FF00", because green sits in the middle.
                                string b = lv_color.FrameColor.Substring(0, 2);
                                string g = lv_color.FrameColor.Substring(2, 2);
                                string r = lv_color.FrameColor.Substring(4, 2);
                                lv_color.FrameColor = "#" + r + g + b;

                                // A colour of six digits or fewer means a visible frame, so the
                                // line style read from Line.Style is kept.
                                lv_color.FrameNone = false;
                            }
                        }
                        break;
                }
            }

            return lv_color;
        }

        /// <summary>
        /// 读取FieldPosition
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFFieldPosition ReadFieldPosition(XmlTextReader i_Reader)
        {
            CDtVFDFFieldPosition lv_fieldPosition = new CDtVFDFFieldPosition();

            while (i_Reader.MoveToNextAttribute())
            {
              
                double dValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtFieldPosition.X:

                        // X and Y keep their constructed values when missing or unparseable.
                        // Exponent and thousands forms are accepted as for FrameWidth.
                        if (double.TryParse(i_Reader.Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_fieldPosition.X = dValue;
                        }
                        break;
                    case CDtXmlDefine.CDtFieldPosition.Y:
                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_fieldPosition.Y = dValue;
                        }
                        break;
                }
            }

            return lv_fieldPosition;
        }

        /// <summary>
        /// 读取Font
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFFont ReadFont(XmlTextReader i_Reader)
        {
            // Starts from the default font, so an element without Font.Name or Font.Size keeps the
            // default name and size.
            CDtVFDFFont lv_font = GetVFDFFont();

            while (i_Reader.MoveToNextAttribute())
            {
                int iValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtFont.FONT_NAME:
                        lv_font.FontName = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtFont.FONT_SIZE:
                        // If Font.Size fails to parse, the default size from GetVFDFFont is still
                        // converted below. The conversion runs only when the attribute is present,
                        // so a missing Font.Size leaves the default size unconverted.
                        double dSizeValue = 0;
                        if (double.TryParse(i_Reader.Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dSizeValue))
                        {
                            lv_font.FontSize = dSizeValue;
                        }
                        
                        // 制帖的字体大小受解像度影响
                        lv_font.FontSize = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(lv_font.FontSize));
                        // 超过最大值，采用最大值
                        if (lv_font.FontSize > 666.6667)
                        {
                            // Upper bound on the converted size: any larger result is clamped to
                            // 666.6667.
                            lv_font.FontSize = 666.6667;
                        }
                        break;
                    case CDtXmlDefine.CDtFont.FONT_STYLE:
                        // Font.Style is kept as raw text; no style flags are parsed here.
                        lv_font.FontStyle = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtFont.FONT_ORNAMENT:
                        iValue = 0;
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            // Font.Ornament must be an integer; unparseable text leaves
                            // FontOrnament as the constructor set it.
                            lv_font.FontOrnament = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtFont.FONT_COLOR:
                        iValue = 0;
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            // FontColor keeps only the X6 hex text, so 255 becomes "0000FF".
                            // Unlike ReadColor there is no byte swap, no # prefix and no
                            // more-than-six-digit handling.
                            lv_font.FontColor = iValue.ToString("X6", CultureInfo.InvariantCulture);
                        }

                        break;
                }
            }

            return lv_font;
        }

        /// <summary>
        /// 得到默认字体
        /// </summary>
        /// <returns></returns>
        private static CDtVFDFFont GetVFDFFont()
        {
            CDtVFDFFont lv_font = new CDtVFDFFont();
            try
            {
                // Defaults come from CDtDefaultSetting.DefaultProperty.TextFontSetting. Any
                // exception while reading them is logged, and the font keeps its constructor
                // values so that parsing can continue.
                CDtTextFontSetting lv_TextFontSetting = CDtDefaultSetting.DefaultProperty.TextFontSetting;

                lv_font.FontSize = lv_TextFontSetting.FontSize;
                lv_font.FontName = lv_TextFontSetting.FontName;
            }
            catch (Exception e)
            {
                // For Error Display
                CDtDefines.Logger.LogErrorException(e);
            }
            return lv_font;
        }
        /// <summary>
        /// 读取Margin
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFMargin ReadMargin(XmlTextReader i_Reader)
        {
            #region initialize var
            // dValue is shared across the cases. A failed TryParse writes 0 into it, but the
            // property is assigned only on success.
            double dValue = 0;
            CDtVFDFMargin lv_margin = new CDtVFDFMargin();
            #endregion

            // [对应的值为空] 值无法转换为double
            while (i_Reader.MoveToNextAttribute())
            {
                // Top, Bottom, Left and Right each keep the constructed value when missing or
                // unparseable. The other attribute names are ignored.
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtMargin.TOP:

                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_margin.Top = dValue;
                        }

                        break;
                    case CDtXmlDefine.CDtMargin.BOTTOM:
                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_margin.Bottom = dValue;
                        }

                        break;
                    case CDtXmlDefine.CDtMargin.LEFT:
                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_margin.Left = dValue;
                        }


                        break;
                    case CDtXmlDefine.CDtMargin.RIGHT:
                        if (double.TryParse(i_Reader.Value
                            , NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out dValue))
                        {
                            lv_margin.Right = dValue;
                        }

                        break;
                }

            }
            return lv_margin;
        }

        /// <summary>
        ///  读取Format
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtFormat ReadFormat(XmlTextReader i_Reader)
        {
            CDtFormat lv_format = new CDtFormat();

            bool bIsEnd = false;
            // Ends on either the Default.Format or the Format end tag, so the same routine serves
            // the document default and each field. Callers must not pass a self-closing element,
            // which has no end tag.
            while (i_Reader.Read())
            {
                XmlNodeType nodeType = i_Reader.NodeType;

                switch (nodeType)
                {
                    case XmlNodeType.Element:

                        switch (i_Reader.Name)
                        {
                            case CDtXmlDefine.NUMBER:
                                // Number, Currency and Date.Time readers take only attributes. A
                                // repeated element replaces the earlier result.
                                lv_format.Number = ReadNumber(i_Reader);
                                break;
                            case CDtXmlDefine.CURRENCY:
                                lv_format.Currency = ReadCurrency(i_Reader);
                                break;
                            case CDtXmlDefine.DATE_TIME:
                                lv_format.DateTime = ReadDateTime(i_Reader);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:

                        switch (i_Reader.Name)
                        {
                            case CDtXmlDefine.DEFAULT_FORMAT:
                                bIsEnd = true;
                                break;
                            case CDtXmlDefine.FORMAT:
                                bIsEnd = true;
                                break;
                        }
                        break;
                }

                // 读到 Format 结束节点 跳出循环
                if (true == bIsEnd)
                {
                    break;
                }

            }

            return lv_format;
        }

        /// <summary>
        /// 读取Number
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFNumber ReadNumber(XmlTextReader i_Reader)
        {
            CDtVFDFNumber lv_number = new CDtVFDFNumber();

            while (i_Reader.MoveToNextAttribute())
            {
                int iValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtNumber.DECIMAL_SYMBOL:
                        lv_number.DecimalSymbol = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtNumber.GROUPING_SYMBOL:
                        lv_number.GroupingSymbol = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtNumber.DECIMAL_PLACES:
                        // Decimal.Places must be integral; for example, 2 sets two places, and
                        // text like 2.5 fails and leaves the constructed value.
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_number.DecimalPlaces = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtNumber.DISIT_GROUP:
                        // Only 0, 3 and 32 are recognised. "32" becomes the two-entry array {2,
                        // 3}; the other two become a single entry. Any other text leaves
                        // DisitGroup unchanged.
                        switch (i_Reader.Value)
                        {
                            case "0":
                                lv_number.DisitGroup = new int[1];
                                lv_number.DisitGroup[0] = 0;
                                break;
                            case "3":
                                lv_number.DisitGroup = new int[1];
                                lv_number.DisitGroup[0] = 3;
                                break;
                            case "32":
                                lv_number.DisitGroup = new int[2];
                                lv_number.DisitGroup[0] = 2;
                                lv_number.DisitGroup[1] = 3;
                                break;
                        }
                        break;
                    case CDtXmlDefine.CDtNumber.NEGATIVE_FORMAT:
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_number.NegativeFormat = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtNumber.LEADING_ZEROES:
                        // The default runs the opposite way to Transparency: only 0 gives false,
                        // so empty or unknown text turns leading zeroes on.
                        if (i_Reader.Value == "0")
                            lv_number.LeadingZeroes = false;
                        else
                            lv_number.LeadingZeroes = true;
                        break;
                    case CDtXmlDefine.CDtNumber.NEGATIVE_SIGN:
                        lv_number.NegativeSign = i_Reader.Value;
                        break;
                }
            }

            return lv_number;
        }


        /// <summary>
        /// 读取Currency
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFCurrency ReadCurrency(XmlTextReader i_Reader)
        {
            CDtVFDFCurrency lv_currency = new CDtVFDFCurrency();

            while (i_Reader.MoveToNextAttribute())
            {
                int iValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtCurrency.CURRENCY_SYMBOL:
                        lv_currency.CurrencySymbol = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtCurrency.DECIMAL_SYMBOL:
                        lv_currency.DecimalSymbol = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtCurrency.POSITIVE_FORMAT:
                        // Positive.Format and Negative.Format are integer codes stored as parsed,
                        // with no range check here.
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_currency.PositiveFormat = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtCurrency.NEGATIVE_FORMAT:
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_currency.NegativeFormat = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtCurrency.DECIMAL_PLACES:
                        if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
                        {
                            lv_currency.DecimalPlaces = iValue;
                        }
                        break;
                    case CDtXmlDefine.CDtCurrency.THOUSAND_SEPARATOR:
                        lv_currency.ThousandSeparator = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtCurrency.LEADING_ZEROES:
                        if (i_Reader.Value == "0")
                            lv_currency.LeadingZeroes = false;
                        else
                            lv_currency.LeadingZeroes = true;
                        break;
                    case CDtXmlDefine.CDtCurrency.GROUPING:
                        // The same code mapping as Disit.Group in ReadNumber: "32" gives {2, 3},
                        // "0" and "3" a single entry, and other text leaves Grouping unchanged.
                        switch (i_Reader.Value)
                        {
                            case "0":
                                lv_currency.Grouping = new int[1];
                                lv_currency.Grouping[0] = 0;
                                break;
                            case "3":
                                lv_currency.Grouping = new int[1];
                                lv_currency.Grouping[0] = 3;
                                break;
                            case "32":
                                lv_currency.Grouping = new int[2];
                                lv_currency.Grouping[0] = 2;
                                lv_currency.Grouping[1] = 3;
                                break;
                        }
                        break;
                }
            }
            return lv_currency;
        }

        /// <summary>
        /// 读取DateTime
        /// </summary>
        /// <param name="i_Reader"></param>
        /// <returns></returns>
        private static CDtVFDFDateTime ReadDateTime(XmlTextReader i_Reader)
        {
            CDtVFDFDateTime lv_dateTime = new CDtVFDFDateTime();

            while (i_Reader.MoveToNextAttribute())
            {
                int iValue = 0;
                switch (i_Reader.Name)
                {
                    case CDtXmlDefine.CDtDateTime.DISPLAY_TYPE:
                        // Display.Type, the date and time formats and the AM and PM symbols are
                        // kept exactly as written in the file.
                        lv_dateTime.DisplayType = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDateTime.DATE_FORMAT:
                        lv_dateTime.DateFormat = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDateTime.TIME_FORMAT:
                        lv_dateTime.TimeFormat = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDateTime.AM_SYMBOL:
                        lv_dateTime.AMSymbol = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDateTime.PM_SYMBOL:
                        lv_dateTime.PMSymbol = i_Reader.Value;
                        break;
                    case CDtXmlDefine.CDtDateTime.CALENDAR_TYPE:

						// Calendar.Type values 2 and 3 are exchanged before storing, so a file
						// value of 2 is stored as 3. Every other integer is stored unchanged, and
						// unparseable text leaves CalendarType as constructed.
						if (Int32.TryParse(i_Reader.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out iValue))
						{

							// It seems that something wrong with the DCOCX
							if (iValue == 2)
							{
								iValue = 3;
							}
							else if (iValue == 3)
							{
								iValue = 2;
							}

							lv_dateTime.CalendarType = iValue;
						}

                        break;
                }
            }
            return lv_dateTime;
        }

        #endregion

    }

}
