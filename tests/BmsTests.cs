/*
 * Checks how BMSCtrler reads the launch config when it is constructed. A fake backend answers
 * through a replaced HTTP.client, and ProjectCfg.isShowFullScreen is read afterwards. The flag
 * should follow the entry whose app name and version match. It should keep its value when no entry
 * matches or when the answer is not JSON.
 */
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class BmsTests
{
    /// <summary>
    /// Counts the async void methods started under it, so that a test can wait for them to end.
    /// </summary>
    private sealed class Running : SynchronizationContext
    {
        /// <summary>
        /// Changed through Interlocked because async continuations can complete on thread-pool
        /// threads.
        /// </summary>
        public int count;

        public override void OperationStarted() => Interlocked.Increment(ref count);

        public override void OperationCompleted() => Interlocked.Decrement(ref count);
    }

    private sealed class TextHandler : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("<html>busy</html>") });
        }
    }

    /// <summary>
    /// The constructor starts async void work. Installing Running during construction counts that
    /// work, and the spin waits up to five seconds for the count to return to zero. The context is
    /// cleared straight after construction, so only the constructor's work is counted.
    /// </summary>
    private static void Construct(HttpMessageHandler backend)
    {
        HTTP.client = new HttpClient(backend);
        Running running = new Running();
        SynchronizationContext.SetSynchronizationContext(running);
        new BMSCtrler("uid", "1.0.0");
        SynchronizationContext.SetSynchronizationContext(null);
        Assert.True(SpinWait.SpinUntil(() => running.count == 0, 5000));
    }

    private static BmsBackend Backend(string version, int isShowFullScreen)
    {
        BmsBackend backend = new BmsBackend();
        backend.AddLaunchConfig(SDKConst.BMS_APP_NAME, version, isShowFullScreen);
        // The other app carries the opposite value (1 - 1 = 0, 1 - 0 = 1), so reading the wrong
        // app's entry would flip the result.
        backend.AddLaunchConfig("another app", "1.0.0", 1 - isShowFullScreen);
        return backend;
    }

    [Fact]
    public void LaunchConfigOfItsVersionSetsFullScreen()
    {
        ProjectCfg.isShowFullScreen = false;
        Construct(Backend("1.0.0", 1));
        Assert.True(ProjectCfg.isShowFullScreen);

        Construct(Backend("1.0.0", 0));
        Assert.False(ProjectCfg.isShowFullScreen);
    }

    [Fact]
    public void FullScreenStaysWithoutAnEntryForItsVersionOrAJsonAnswer()
    {
        ProjectCfg.isShowFullScreen = true;
        Construct(Backend("2.0.0", 0));
        Assert.True(ProjectCfg.isShowFullScreen);

        // The HTML body cannot parse as JSON, so an error line should be logged and the flag left
        // unchanged.
        string log = Play.Log(() => Construct(new TextHandler()));
        Assert.True(ProjectCfg.isShowFullScreen);
        Assert.Contains("[BMSCtrler][GetLaunchConfig][error]", log);
    }
}
