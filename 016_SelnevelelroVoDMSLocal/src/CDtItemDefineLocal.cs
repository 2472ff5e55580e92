/*
 * Holds the fixed property names for local extended item properties: five text tags, a comment, a
 * date and two numbers. Annotation property names are numbered and built on demand. The class has
 * only constants and one static helper, and its private constructor prevents instances.
 */
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// アイテム固有アイテムプロパティ一覧<br />
    /// </summary>
    internal class CDtItemDefineLocal : CDtItemDefine
    {

        /// <summary>
        /// アイテムプロパティー種類数の最大値<br />
        /// </summary>
        public const int MAX_ITEM_PROPERTY_ANNOTATION = 100;

        #region アイテムプロパティ名
        /// <summary>アイテムプロパティのパス：文字列プロパティ１（Tag1）</summary>
        public const string EXTENSION_ITEM_PROPERTY_TEXT1 = "Selnevel.elroVo.Text1";
        
        /// <summary>アイテムプロパティのパス：文字列プロパティ２（Tag2）</summary>
        public const string EXTENSION_ITEM_PROPERTY_TEXT2 = "Selnevel.elroVo.Text2";
        
        /// <summary>アイテムプロパティのパス：文字列プロパティ３（Tag3）</summary>
        public const string EXTENSION_ITEM_PROPERTY_TEXT3 = "Selnevel.elroVo.Text3";
        
        /// <summary>アイテムプロパティのパス：文字列プロパティ４（Tag4）</summary>
        public const string EXTENSION_ITEM_PROPERTY_TEXT4 = "Selnevel.elroVo.Text4";
        
        /// <summary>アイテムプロパティのパス：文字列プロパティ５（Tag5）</summary>
        public const string EXTENSION_ITEM_PROPERTY_TEXT5 = "Selnevel.elroVo.Text5";
        
        /// <summary>アイテムプロパティのパス：文字列プロパティ６（Subject）</summary>
        public const string EXTENSION_ITEM_PROPERTY_COMMENT = "Selnevel.elroVo.Comment";

        /// <summary>アイテムプロパティのパス：日付プロパティ（Date）</summary>
        public const string EXTENSION_ITEM_PROPERTY_DATETIME = "Selnevel.elroVo.DateTime";
        
        /// <summary>アイテムプロパティのパス：数値プロパティ１（Number1）</summary>
        public const string EXTENSION_ITEM_PROPERTY_DOUBLE1 = "Selnevel.elroVo.Double1";

        /// <summary>アイテムプロパティのパス：数値プロパティ２（Number2）</summary>
        public const string EXTENSION_ITEM_PROPERTY_DOUBLE2 = "Selnevel.elroVo.Double2";

        /// <summary>アイテムプロパティのパス：文字列プロパティ（Annotation{番号}）</summary>
        public static string GetItemPropertyAnnotationName(int i_no)
        {
            // The number is appended with no padding and no range check, so 3 gives the annotation
            // prefix followed by "3", and 12 gives the prefix followed by "12".
            // MAX_ITEM_PROPERTY_ANNOTATION is not applied here.
            return "Selnevel.elroVo.Annotation" + i_no;
        }
        #endregion


        /// <summary>
        /// The constructor is private because the class is used only through its constants and
        /// static method.
        /// </summary>
        private CDtItemDefineLocal() { }


    }
}
