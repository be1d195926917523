// Stand-in for Unity's WWW: a real HTTP GET, started at once, that a coroutine can wait on.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private object stateLock = new object();
        private bool done;
        private string body = string.Empty;
        private string errorMessage;
        private HttpClient client;

        /// <summary>
        /// Starts a GET of url at once, on another thread. Its own HttpClient, so each request takes
        /// HttpClient.DefaultProxy (the http_proxy setting) as it is when the request starts.
        /// </summary>
        public WWW(string url)
        {
            client = new HttpClient();
            Task.Run(() => Get(url));
        }

        public bool isDone
        {
            get
            {
                lock (stateLock)
                {
                    return done;
                }
            }
        }

        /// <summary>
        /// The response's body; empty until done, or when no response came.
        /// </summary>
        public string text
        {
            get
            {
                lock (stateLock)
                {
                    return done ? body : string.Empty;
                }
            }
        }

        /// <summary>
        /// Null until done and on success; else why it failed: the connection, or a status that isn't success.
        /// </summary>
        public string error
        {
            get
            {
                lock (stateLock)
                {
                    return done ? errorMessage : null;
                }
            }
        }

        public override bool keepWaiting
        {
            get
            {
                return !isDone;
            }
        }

        /// <summary>
        /// Ends the request if it is still running (it is then done with an error).
        /// </summary>
        public void Dispose()
        {
            client.Dispose();
        }

        /// <summary>
        /// Escaped for a URL query, UTF-8, a space as '+'.
        /// </summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        private void Get(string url)
        {
            string responseBody = string.Empty;
            string responseError = null;
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    responseBody = reader.ReadToEnd();
                    if (!response.IsSuccessStatusCode)
                    {
                        responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                responseError = e.Message;
            }
            finally
            {
                client.Dispose();
            }

            lock (stateLock)
            {
                body = responseBody;
                errorMessage = responseError;
                done = true;
            }
        }
    }
}
