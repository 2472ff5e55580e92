/*
 * Keeps one shared list of protocol handler wrappers and a shared lock object behind a singleton
 * that is created on first access. The list lives in a static field, so
 * GetProtocolHandlerWrapperList works without the instance and creates the list itself if it is
 * still null.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
  public sealed class CDtProtocolHandlerManager
  {
    private static CDtProtocolHandlerManager s_instance = null;

    private static IList<CDtProtocolHandlerWrapper> s_protocolHandlerWrapperList = null;

    public static CDtProtocolHandlerManager Instance
    {
      get 
      {
        if (s_instance == null)
        {
          s_instance = new CDtProtocolHandlerManager();
        }

        return s_instance;
      }
    }

    private static object s_lockObject = new object();

    public static object LockObject
    {
      get { return CDtProtocolHandlerManager.s_lockObject; }
    }

    private CDtProtocolHandlerManager()
    {
      // Creating the instance assigns a new list. A list obtained from
      // GetProtocolHandlerWrapperList before the first Instance access is then no longer the
      // shared one.
      s_protocolHandlerWrapperList = new List<CDtProtocolHandlerWrapper>();
    }

    public static IList<CDtProtocolHandlerWrapper> GetProtocolHandlerWrapperList()
    {
      if (s_protocolHandlerWrapperList == null)
      {
        s_protocolHandlerWrapperList = new List<CDtProtocolHandlerWrapper>();
      }

      return s_protocolHandlerWrapperList;
    }
  }
}
