// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (the engine is the host and is not rebuilt here): real
// HTTP with System.Net.Http; the reply is applied on the main thread in the frame after it arrived.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public const string kHttpVerbGET = "GET";

        private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>();
        private Dictionary<string, string> m_ResponseHeaders;
        private CancellationTokenSource m_Cancel;
        private UnityWebRequestAsyncOperation m_Operation;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public void SetRequestHeader(string name, string value) => m_RequestHeaders[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            m_Operation = new UnityWebRequestAsyncOperation(this);
            m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            var request = BuildRequest();
            var token = m_Cancel.Token;
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false))
                    {
                        var body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                        var headers = response.Headers.Concat(response.Content.Headers)
                            .GroupBy(h => h.Key).ToDictionary(g => g.Key, g => string.Join(", ", g.SelectMany(h => h.Value)));
                        Engine.PostToMainThread(() => Finish((long)response.StatusCode, response.ReasonPhrase, body, headers, null));
                    }
                }
                catch (OperationCanceledException)
                {
                    Engine.PostToMainThread(() => Finish(0, null, null, null, m_Aborted ? "Request aborted" : "Request timeout"));
                }
                catch (Exception e)
                {
                    Engine.PostToMainThread(() => Finish(0, null, null, null, e.InnerException?.Message ?? e.Message));
                }
            });
            return m_Operation;
        }

        private HttpRequestMessage BuildRequest()
        {
            var request = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
            var data = uploadHandler?.data;
            if (data != null)
            {
                request.Content = new ByteArrayContent(data);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var h in m_RequestHeaders)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                {
                    request.Content ??= new ByteArrayContent(Array.Empty<byte>());
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            return request;
        }

        private bool m_Aborted;

        private void Finish(long code, string reason, byte[] body, Dictionary<string, string> headers, string connectionError)
        {
            if (isDone) return;
            responseCode = code;
            m_ResponseHeaders = headers;
            if (connectionError != null) { result = Result.ConnectionError; error = connectionError; }
            else
            {
                downloadedBytes = (ulong)body.Length;
                string handlerError = downloadHandler?.Receive(body);
                if (code >= 400) { result = Result.ProtocolError; error = $"HTTP/1.1 {code} {reason}"; }
                else if (handlerError != null) { result = Result.DataProcessingError; error = handlerError; }
                else result = Result.Success;
            }
            isDone = true;
            m_Operation.Complete();
        }

        public void Abort()
        {
            m_Aborted = true;
            m_Cancel?.Cancel();
        }

        public void Dispose()
        {
            m_Cancel?.Dispose();
            m_Cancel = null;
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }
}
