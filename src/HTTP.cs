using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Requests to the game's backend. All go through client, which a caller may replace; its handler
/// decides where they go.
/// </summary>
public static class HTTP
{
    public static HttpClient client = new HttpClient();

    /// <summary>
    /// Answers "" when the request fails, since BMSCtrler awaits it outside its try.
    /// </summary>
    public static async Task<string> Get(string url)
    {
        try
        {
            return await client.GetStringAsync(url);
        }
        catch (Exception ex)
        {
            Console.Log("[HTTP][Get] error :", url, ex.Message);
            return "";
        }
    }

    /// <summary>
    /// Posts data, already in the form a=1&amp;b=2, as a form body.
    /// </summary>
    public static async Task<string> Post(string url, string data)
    {
        HttpResponseMessage rsp = await client.PostAsync(url, new StringContent(data, Encoding.UTF8, "application/x-www-form-urlencoded"));
        return await rsp.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// The same request as Post, answered before this returns.
    /// </summary>
    public static Task<string> PostSyncRq(string url, string data)
    {
        return Task.FromResult(Post(url, data).GetAwaiter().GetResult());
    }
}
