/*
 * Thin wrapper over the requester helpers. A static CDtHelper<T> shared by all instances handles
 * process start and requester creation. Each instance owns its own requester, built in the
 * constructor with a new helper, an empty name and -1; Start, Stop, Dispose and
 * DisposeLocalCopyOfClientHandle delegate to it.
 */
using System;

namespace Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper
{
    public class TestNewRequester<T> where T : IDtData
    {
        private static CDtHelper<T> s_helper = new CDtHelper<T>();
        private static CDtRequester<T> s_req;

        public CDtRequester<T> Requester;

        public void ProcessStart(string exePath, EventHandler handler)
        {
            s_helper.ProcessStart(exePath, handler);
        }
        public void JoinProcessStarting()
        {
            s_helper.JoinProcessStarting();
        }

        public CDtRequester<T> CreateRequester()
        {
            s_req = s_helper.CreateRequester();
            return s_req;
        }

        /// <summary>
        /// Uses the static requester set by CreateRequester, so CreateRequester must be called
        /// first.
        /// </summary>
        public string CreatePipeHandle()
        {
            return s_req.CreatePipeHandle();
        }

        public static string Handle { get; set; }

        public TestNewRequester()
        {
            this.Requester = CDtRequester<T>.CreateRequester(new CDtHelper<T>(), "", -1);
        }

        public void DisposeLocalCopyOfClientHandle()
        {
            Requester.DisposeLocalCopyOfClientHandle();
        }

        public void Start()
        {
            Requester.Start();
        }

        public void Stop()
        {
            Requester.Stop();
        }

        public void Dispose()
        {
            Requester.Dispose();
        }
    }
}
