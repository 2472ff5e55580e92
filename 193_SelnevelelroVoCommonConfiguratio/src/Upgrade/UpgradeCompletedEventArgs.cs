/*
 * Carries the per-component status list, the overall OK/NG result and the error text to the
 * completion handler.
 */
using System;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    class UpgradeCompletedEventArgs : EventArgs {
        public CDtComponentUpgradeStatusList UpgradeStatusList { get; set; }
        public UpgradeResultKinds ResultKinds { get; set; }
        public string ErrorMessage { get; set; }
    }
}
