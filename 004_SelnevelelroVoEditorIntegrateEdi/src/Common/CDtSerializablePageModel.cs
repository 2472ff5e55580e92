using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ページのコピー・ドラッグ＆ドロップでエディタ間 (プロセス間) に受け渡すページ情報
    /// </summary>
    /// <remarks>
    /// The clipboard carries it as text: <see cref="Serialize"/> writes the object with the binary
    /// formatter and encodes it in Base64, <see cref="Deserialize"/> reads it back, accepting only
    /// the page model types of this assembly and the framework types their fields hold.
    /// </remarks>
    [Serializable]
    public class CDtSerializablePageModel
    {
        #region コンストラクタ

        /// <summary>
        /// ページ情報を生成する
        /// </summary>
        public CDtSerializablePageModel()
        {
            this.DataID = Guid.NewGuid();
            this.EditorID = string.Empty;
            this.SourcePageIndexList = new List<int>();
        }

        #endregion

        #region プロパティ

        /// <summary>受け渡しデータの識別子</summary>
        public Guid DataID { get; set; }

        /// <summary>受け渡し元エディタの識別子</summary>
        public string EditorID { get; set; }

        /// <summary>受け渡すページの編集可否 (全ページ共通)</summary>
        public DtPagePossibleEdit PossibleEdit { get; set; }

        /// <summary>受け渡し元のビューの型</summary>
        public Type SenderViewType { get; set; }

        /// <summary>受け渡すページのインデックス</summary>
        public IList<int> SourcePageIndexList { get; set; }

        /// <summary>ページを書き出した一時フォルダ</summary>
        public string TempfolderPath { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字列にシリアライズする
        /// </summary>
        /// <returns>Base64 文字列</returns>
        public string Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, this);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// 文字列からデシリアライズした内容をこのインスタンスに設定する
        /// </summary>
        /// <param name="i_serializedData">Serialize で作った Base64 文字列</param>
        /// <exception cref="SerializationException">ページ情報でないデータ</exception>
        public void Deserialize(string i_serializedData)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(i_serializedData)))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new CDtPageModelBinder();
                CDtSerializablePageModel source = formatter.Deserialize(stream) as CDtSerializablePageModel;
                if (source == null)
                {
                    throw new SerializationException("Not a page model.");
                }

                this.DataID = source.DataID;
                this.EditorID = source.EditorID;
                this.PossibleEdit = source.PossibleEdit;
                this.SenderViewType = source.SenderViewType;
                this.SourcePageIndexList = source.SourcePageIndexList;
                this.TempfolderPath = source.TempfolderPath;
            }
        }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} EditorID: {1} PossibleEdit: {2} Pages: {3} TempfolderPath: {4}",
                base.ToString(), this.EditorID, this.PossibleEdit, (this.SourcePageIndexList != null) ? this.SourcePageIndexList.Count : 0, this.TempfolderPath);
        }

        #endregion

        #region 内部クラス

        /// <summary>
        /// デシリアライズできる型をページ情報とそのフィールドの型に限るバインダ
        /// </summary>
        private sealed class CDtPageModelBinder : SerializationBinder
        {
            /// <summary>
            /// 型を解決する
            /// </summary>
            /// <param name="assemblyName">アセンブリ名</param>
            /// <param name="typeName">型名</param>
            /// <returns>型</returns>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !isAllowedType(type))
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }

                return type;
            }

            /// <summary>
            /// 許可された型かどうか (ページ情報とその派生型、フィールドが持つ型)
            /// </summary>
            /// <param name="i_type">型</param>
            /// <returns>許可する場合 true</returns>
            private static bool isAllowedType(Type i_type)
            {
                return typeof(CDtSerializablePageModel).IsAssignableFrom(i_type)
                    || i_type == typeof(Guid)
                    || i_type == typeof(DtPagePossibleEdit)
                    || i_type == typeof(List<int>)
                    || i_type == typeof(int[])
                    || i_type.FullName == "System.UnitySerializationHolder";
            }
        }

        #endregion
    }
}
