/*
 * Contract shared by job-specific ticket makers: validate the ticket data, then fill the Resources
 * and Job elements.
 */
using System.Xml;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// 各種アプリが実行するジョブ用XMLのインターフェース
    /// </summary>
    internal interface IDtJobXmlMaker
    {
        void ValidateParameter();
        void AppendResourcesElement(XmlElement i_parentElement);
        void AppendJobElement(XmlElement i_parentElement);
    }
}
