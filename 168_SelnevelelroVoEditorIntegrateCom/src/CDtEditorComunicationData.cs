/*
 * Carries one message between editors: source and destination editor IDs, a kind typed as any
 * enum, and an untyped payload. All are plain settable properties with no checks.
 */
using System;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// エディタ間通信イベントデータ
    /// </summary>
    public class CDtEditorComunicationData
    {        
        public string SourceEditorID
        {
            get;
            set;
        }        
        public string DestinationEditorID
        {
            get;
            set;
        }
        public Enum ComunicationKind
        {
            get;
            set;
        }
        public Object ComunicationData
        {
            get;
            set;
        }

    }
}
