using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ProductManagementSDK.Internal
{
    // Posts a PMS request to the analytics server and reports the answer through the request's callbacks.
    // The post runs as a coroutine on PMSServerController, so the callbacks come on the game's main thread.
    public class PMSWWWController
    {
        /// <summary>
        /// One client is shared by every request, so anything set on it applies to all posts.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public void MakeApiCall(PMSRequestData data)
        {
            PMSServerController.SharedInstance().StartCoroutine(Post(data));
        }

        private IEnumerator Post(PMSRequestData data)
        {
            StringContent content = new StringContent(data.JsonData, Encoding.UTF8, "application/json");
            // PostAsync starts the request here, before the first yield. The loop below only polls
            // it once per frame.
            Task<HttpResponseMessage> postTask = client.PostAsync(data.FullUrl, content);
            while (!postTask.IsCompleted)
                yield return null;

            if (postTask.IsFaulted || postTask.IsCanceled)
            {
                // GetBaseException unwraps the task's AggregateException to the first real cause.
                string error = postTask.IsFaulted ? postTask.Exception.GetBaseException().Message : "Request cancelled";
                data.ErrorCallback(data, error);
                yield break;
            }

            HttpResponseMessage response = postTask.Result;
            Task<string> readTask = response.Content.ReadAsStringAsync();
            while (!readTask.IsCompleted)
                yield return null;

            // A failed body read gives empty text. Success still depends only on the status code.
            string responseText = readTask.IsFaulted || readTask.IsCanceled ? "" : readTask.Result;
            if (response.IsSuccessStatusCode)
                data.InvokeSuccessCallback(data, responseText);
            else
                data.ErrorCallback(data, (int)response.StatusCode + " " + response.ReasonPhrase);

            // Only a response that arrived is disposed. The faulted and cancelled path has none.
            response.Dispose();
        }
    }
}
