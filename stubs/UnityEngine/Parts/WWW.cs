// Stand-in for the Unity engine's WWW: a real HTTP request through HttpClient, run on a background task.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    /// <summary>
    /// Sends the request on a thread-pool task as soon as the object is built. keepWaiting turns
    /// false only after Send finishes, so error and responseHeaders are complete once a coroutine
    /// stops waiting, and any exception thrown while sending is reported through error.
    /// </summary>
    public class WWW : CustomYieldInstruction {
        static readonly HttpClient _client = new HttpClient();
        volatile bool _isDone;
        string _error;
        Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
            Task.Run(() => Send(url, postData, headers));
        }

        public string error => _error;
        public Dictionary<string, string> responseHeaders => _responseHeaders;
        public override bool keepWaiting => !_isDone;

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers) {
            try {
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null) {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (var header in headers ?? new Dictionary<string, string>()) {
                    if (request.Headers.TryAddWithoutValidation(header.Key, header.Value) || request.Content == null) continue;
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using HttpResponseMessage response = await _client.SendAsync(request);
                var received = new Dictionary<string, string> {
                    ["STATUS"] = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}"
                };
                foreach (var header in response.Headers.Concat(response.Content.Headers)) {
                    received[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                }
                _responseHeaders = received;
                if (!response.IsSuccessStatusCode) _error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            } catch (Exception e) {
                _error = e.Message;
            }
            _isDone = true;
        }
    }
}
