// Part of the plain stand-in for the Unity engine: UnityWebRequest doing real HTTP GETs with HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public sealed class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        Task task;

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        /// <summary>Sends on a background task. A coroutine yielding the operation resumes in the first frame
        /// after the answer; the frame loop waits for the answer then, so runs stay repeatable.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Task.Run(Send);
            return new UnityWebRequestAsyncOperation { done = () => { task.Wait(); return true; } };
        }

        async Task Send()
        {
            try
            {
                using (var r = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    responseCode = (long)r.StatusCode;
                    downloadHandler.text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
        }
    }
}
