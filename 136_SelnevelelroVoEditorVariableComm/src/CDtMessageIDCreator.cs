using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// メッセージIDの作成情報です。
    /// </summary>
    /// <remarks>
    /// CDtMessageIDManager reads one from MessageIDList.xml with the DataContractSerializer (the
    /// root element is this contract's name) and caches it per application; when the file cannot
    /// be read it hands out a new one, which carries the variable components' keyword.
    /// </remarks>
    [DataContract]
    public class CDtMessageIDCreator
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMessageIDCreator()
        {
            this.KeyWord = CDtDefines.Keyword_MessageIDCreator;
        }

        /// <summary>
        /// キーワード
        /// </summary>
        [DataMember]
        public string KeyWord { get; set; }

        /// <summary>
        /// 文字列表現
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return "Base: " + base.ToString() + " KeyWord: " + this.KeyWord;
        }
    }
}
