using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 他のエディタとの通信を依頼するコールバック
    /// </summary>
    /// <param name="i_editorComunicationData">通信データ</param>
    public delegate void RequestCommunicationEditor(CDtEditorComunicationData i_editorComunicationData);
}
