// Stands in for the game's backend (BMS), as the handler of HTTP's client: it holds launch
// configs (version, isShowFullScreen) for each app name, and answers
// GET /common/config/info?app_name=...&version=... with {"code":0,"msg":...,"data":[...]} of that
// app's configs. Any other path is not found.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class BmsBackend : HttpMessageHandler
{
    private readonly Dictionary<string, List<(string version, int isShowFullScreen)>> configs = new Dictionary<string, List<(string, int)>>();

    public void AddLaunchConfig(string appName, string version, int isShowFullScreen)
    {
        if (!configs.ContainsKey(appName))
        {
            configs[appName] = new List<(string, int)>();
        }
        configs[appName].Add((version, isShowFullScreen));
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (request.Method != HttpMethod.Get || request.RequestUri.AbsolutePath != "/common/config/info")
        {
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound));
        }
        string appName = HttpUtility.ParseQueryString(request.RequestUri.Query)["app_name"] ?? "";
        var data = configs.GetValueOrDefault(appName, new List<(string version, int isShowFullScreen)>())
            .Select(c => new { version = c.version, config = new { isShowFullScreen = c.isShowFullScreen } });
        string body = JsonSerializer.Serialize(new { code = 0, msg = "ok", data });
        return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
    }
}
