// Stand-in for the Unity engine (UnityEngine.Networking): requests handed on to HttpClient, finished on the frame loop; see README.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Hands the request to one shared HttpClient that has no client-wide timeout, and applies the
    /// timeout property in seconds only when it is above zero. Status, error and body are copied
    /// into the request at the first frame start after the reply arrives. chunkedTransfer is
    /// ignored, and a failure with no HTTP reply gives code 0 and an error text.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient _client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private Task<(long code, byte[] body, string error)> _task;
        private UnityWebRequestAsyncOperation _operation;
        private bool _done;

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var upload = new UploadHandlerRaw(formData.data) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_task != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            message.Headers.ExpectContinue = useHttpContinue;
            if (uploadHandler?.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null)
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            _task = Send(message, timeout);
            _operation = new UnityWebRequestAsyncOperation();
            EngineHost.FrameStarted += TryFinish;
            return _operation;
        }

        private static async Task<(long, byte[], string)> Send(HttpRequestMessage message, int timeoutSeconds)
        {
            using (var cancel = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource())
            {
                try
                {
                    using (HttpResponseMessage response = await _client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                        string error = response.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                        return ((long)response.StatusCode, body, error);
                    }
                }
                catch (OperationCanceledException)
                {
                    return (0, null, "Request timeout");
                }
                catch (Exception e)
                {
                    return (0, null, "Cannot connect to destination host: " + e.Message);
                }
                finally
                {
                    message.Dispose();
                }
            }
        }

        // The answer arrives on a worker thread; it is taken over on the frame loop's thread.
        private void TryFinish()
        {
            if (_done || _task == null || !_task.IsCompleted)
                return;
            EngineHost.FrameStarted -= TryFinish;
            (long code, byte[] body, string error) answer = _task.Result;
            _done = true;
            responseCode = answer.code;
            error = answer.error;
            if (downloadHandler != null)
                downloadHandler.Received = answer.body ?? new byte[0];
            _operation.Complete();
        }

        public void Dispose()
        {
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }
}
