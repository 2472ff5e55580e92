/*
 * Adapts CDtNotificationProviders by overriding StartNew, StartUpdate, Stop, Suspend and Resume
 * with empty bodies, so none of them starts or stops any notification work. Construction and
 * disposal are passed straight to the base class, and the adapter keeps no fields of its own.
 */
using Selnevel.elroVo.DMS.DBManager.DAO;

using CIW = Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    public class CDtCcNotificationProvidersAdapter : CDtNotificationProviders
    {
        /// <summary>
        /// All four arguments are handed to the base constructor unchanged.
        /// </summary>
        public CDtCcNotificationProvidersAdapter(string dir, CDtDaoController controller, CDtUpdater updater, CDtDbmLibrarySettingsSMB settings)
            : base(dir, controller, updater, settings)
        {
        }

        public override void StartNew(bool connected)
        {
            //変換対象なし
        }

        public override void StartUpdate(bool connected)
        {
            //変換対象なし
        }

        public override void Stop()
        {
            //変換対象なし
        }

        public override void Suspend()
        {
            //変換対象なし
        }

        public override void Resume()
        {
            //変換対象なし
        }

        /// <summary>
        /// Adds nothing to the base disposal, because this class holds no resources of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
