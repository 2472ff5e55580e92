/*
 * Carries drag-source information (item type, item index list and move/clone possibility, plus the
 * page fields of the base class) and turns it into a Base64 string and back. Serialize writes this
 * whole object with BinaryFormatter into memory and Base64-encodes the bytes. Deserialize reverses
 * this with a nested SerializationBinder that resolves only listed types, then copies each value
 * of the decoded object onto this instance. Both methods write start and end log entries around
 * the work, and the end entry is written even when an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;


namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// ドキュメントアイテム間で保持する情報
    /// Ｔｙｐｅ：ドキュメントアイテム間の関係情報
    /// </summary>
    [Serializable()]
    class CDtDocumentItemsSourceData : CDtSerializablePageModel
    {
        /// <summary>
        /// ログ：クラス名
        /// </summary>
        private const string LOG_CLASS_NAME =
            "CDtDocumentItemsSourceData";


        /// <summary>
        /// ドキュメントアイテムソースのフォーマット
        /// </summary>
        public const string ITEMS_SOURCE_DATA_FORMAT =
            "Selnevel-elroVo-Document-Items-Source-Data";

        /// <summary>
        /// Drag元のアイテム種別
        /// </summary>
        public DtItemType SourceItemType { get; set; }

        /// <summary>
        /// Drag元のアイテム番号
        /// </summary>
        /// <remarks>
        /// Note: Getterのみ作成し Setterを作らない場合『SerializationExceptionクラスの例外がスローされました』発生
        /// </remarks>
        public IList<int> SourceItemIndexList { get; set; }

        /// <summary>
        /// Drag元のアイテムのDrop先への移動／クローン可否
        /// </summary>
        public DtPossibleMoveAndClone SourceItemPossibleMoveAndClone { get; set; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDocumentItemsSourceData()
            : base()
        {
            //ドキュメントアイテム種別の初期化
            this.SourceItemType = DtItemType.None;

            //ドキュメントアイテム番号リストの初期化
            this.SourceItemIndexList = new List<int>();

            //ドキュメントアイテムのDrop先への移動／クローン可否の初期化
            this.SourceItemPossibleMoveAndClone = DtPossibleMoveAndClone.None;
        }

        /// <summary>
        /// シリアライズメソッド
        /// </summary>
        /// <returns>シリアライズ形式の文字列</returns>
        public string Serialize()
        {
            // 結果データ用
            String result = String.Empty;
            // The finally block writes the end log even if serialization throws; in that case
            // result is still String.Empty when it is logged.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CDtDocumentItemsSourceData.LOG_CLASS_NAME + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The object is serialized into memory rather than to a file, so the binary form
                // exists only as the array that is encoded below.
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf =
                        new BinaryFormatter();
                    // BinaryFormatter writes the whole object graph, including the fields
                    // inherited from CDtSerializablePageModel, so every type reachable from this
                    // object must be serializable.
                    bf.Serialize(ms, this);
                    ms.Position = 0;
                    // Base64 turns the binary stream into plain text characters; Deserialize
                    // expects exactly this encoding, since it calls Convert.FromBase64String on
                    // its input.
                    result = Convert.ToBase64String(ms.GetBuffer());
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CDtDocumentItemsSourceData.LOG_CLASS_NAME + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Return = " + result);
            }

            return result;

        }

        /// <summary>
        /// デシリアライズメソッド
        /// </summary>
        /// <param name="i_serializedData">シリアライズデータ</param>
        public void Deserialize(string i_serializedData)
        {
            // As in Serialize, the try/finally makes sure the end log is written when decoding or
            // type checking throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CDtDocumentItemsSourceData.LOG_CLASS_NAME + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = " + i_serializedData);
                // Input that is not valid Base64 makes Convert.FromBase64String throw
                // FormatException before any field of this instance is touched.
                using (MemoryStream ms =
                    new MemoryStream(
                        Convert.FromBase64String(i_serializedData)))
                {
                    BinaryFormatter bf =
                        new BinaryFormatter();
                    // The binder must be set before Deserialize, so that every type named in the
                    // stream passes through BindToType. A type that is not allowed throws
                    // SerializationException, and this instance keeps its old values.
                    bf.Binder = new CDtItemsSourceDataBinder();
                    // Deserialization builds a new object rather than filling this one, so its
                    // values are copied over this instance field by field below.
                    CDtDocumentItemsSourceData sourceData =
                        bf.Deserialize(ms) as CDtDocumentItemsSourceData;

                    //bindingも作り直す
                    this.DataID = sourceData.DataID;
                    // Copies the base-class values and then this class's three properties. The
                    // lists are assigned by reference, so this instance shares the lists created
                    // by deserialization.
                    this.EditorID = sourceData.EditorID;
                    this.PossibleEdit = sourceData.PossibleEdit;
                    this.SenderViewType = sourceData.SenderViewType;
                    this.SourcePageIndexList = sourceData.SourcePageIndexList;
                    this.TempfolderPath = sourceData.TempfolderPath;
                    this.SourceItemType = sourceData.SourceItemType;
                    this.SourceItemIndexList = sourceData.SourceItemIndexList;
                    this.SourceItemPossibleMoveAndClone = sourceData.SourceItemPossibleMoveAndClone;

                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CDtDocumentItemsSourceData.LOG_CLASS_NAME + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }

            return;

        }
        /// <summary>
        /// Formats the base text and the three properties with the current culture; the index list
        /// appears as whatever its own ToString returns.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, " +
                "SourceItemType: {1}, " +
                "SourceItemIndexList: {2}, " +
                "SourceItemPossibleMoveAndClone: {3}",
                base.ToString(),
                this.SourceItemType,
                this.SourceItemIndexList,
                this.SourceItemPossibleMoveAndClone);
        }

        /// <summary>
        /// デシリアライズ可能な型を制限するバインダ
        /// </summary>
        private sealed class CDtItemsSourceDataBinder : SerializationBinder
        {
            /// <summary>
            /// 型の解決
            /// </summary>
            /// <param name="assemblyName">アセンブリ名</param>
            /// <param name="typeName">型名</param>
            /// <returns>型</returns>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false to Type.GetType makes an unresolvable name return null instead of
                // throwing, and that null is reported as the same SerializationException as a type
                // that is not allowed.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !isAllowedType(type))
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// 許可された型か判定
            /// </summary>
            /// <param name="i_type">型</param>
            /// <returns>許可／不許可</returns>
            private static bool isAllowedType(Type i_type)
            {
                // Arrays are judged by their element type; for example, int[] passes because int
                // is a primitive in the core library.
                if (i_type.IsArray)
                {
                    return isAllowedType(i_type.GetElementType());
                }
                // Every generic argument must pass on its own, and then the open definition is
                // checked. For example, List<int>: int passes, List<> lives in the core library
                // under System.Collections.Generic, so the type passes.
                if (i_type.IsGenericType)
                {
                    foreach (Type argument in i_type.GetGenericArguments())
                    {
                        if (!isAllowedType(argument))
                        {
                            return false;
                        }
                    }
                    i_type = i_type.GetGenericTypeDefinition();
                }
                // Types from the core library are limited to primitives, enums, string, Guid,
                // DateTime, TimeSpan, decimal and the generic collection namespace.
                if (i_type.Assembly == typeof(object).Assembly)
                {
                    return i_type.IsPrimitive || i_type.IsEnum ||
                        i_type == typeof(string) || i_type == typeof(Guid) ||
                        i_type == typeof(DateTime) || i_type == typeof(TimeSpan) ||
                        i_type == typeof(decimal) ||
                        i_type.Namespace == "System.Collections.Generic";
                }
                // Types from any other assembly are accepted only by an ordinal prefix match on
                // the assembly's simple name.
                string name = i_type.Assembly.GetName().Name;
                return name.StartsWith("elroVo.", StringComparison.Ordinal) ||
                    name.StartsWith("iW.", StringComparison.Ordinal);
            }
        }

    }
}
