using System.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.WebBrowserPreview;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The web browser preview process (111) watching whether the browser it serves is still running.
    /// </summary>
    public class WebBrowserPreviewTest
    {
        [Fact]
        public void ThePreviewProcessSeesTheBrowserRunningOnlyWhileTheBrowserHoldsItsMutex()
        {
            using (var held = new ManualResetEvent(false))
            using (var release = new ManualResetEvent(false))
            {
                // The browser process owns the main browser mutex for as long as it runs.
                var browser = new Thread(() =>
                {
                    using (Mutex mutex = CDtBrowserUtility.CreateMainBrowserMutex())
                    {
                        mutex.WaitOne();
                        held.Set();
                        release.WaitOne();
                        mutex.ReleaseMutex();
                    }
                });
                browser.Start();
                held.WaitOne();

                Assert.True(CDtBrowserProcessManager.IsRunningBrowserProcess());

                release.Set();
                browser.Join();

                // The check takes the free mutex only for the moment of the check and gives it back.
                Assert.False(CDtBrowserProcessManager.IsRunningBrowserProcess());
                Assert.False(CDtBrowserProcessManager.IsRunningBrowserProcess());
            }
        }
    }
}
