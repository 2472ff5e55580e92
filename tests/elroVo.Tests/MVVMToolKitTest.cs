/*
 * Checks that CDtRelayCommand asks its predicate in CanExecute and passes the parameter to its
 * action in Execute.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The relay command that view-model buttons and menu items are bound to.
    /// </summary>
    public class MVVMToolKitTest
    {
        [Fact]
        public void RelayCommandAsksItsPredicateAndRunsWithTheParameter()
        {
            object executedWith = null;
            var guarded = new CDtRelayCommand(p => executedWith = p, p => "ok".Equals(p));
            var unguarded = new CDtRelayCommand(p => { });

            Assert.True(guarded.CanExecute("ok"));
            Assert.False(guarded.CanExecute("no"));
            // Without a predicate, CanExecute returns true, even for a null parameter.
            Assert.True(unguarded.CanExecute(null));
            guarded.Execute("ok");
            Assert.Equal("ok", executedWith);
        }
    }
}
