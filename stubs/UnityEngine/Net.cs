// Stands in for Unity's WWW and WWWForm: the request really goes out (GET, or a form POST) on a
// background task; a coroutine that yields the WWW resumes once isDone. Images are not decoded:
// texture is a blank placeholder.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        string body, failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage answer = form == null ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                    {
                        body = await answer.Content.ReadAsStringAsync();
                        if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                    }
                }
                catch (System.Exception e)
                {
                    failure = e.Message;
                }
            });
        }

        public bool isDone => task.IsCompleted;
        public string text => isDone ? body ?? "" : "";
        public string error => isDone ? failure : null;
        public Texture2D texture => new Texture2D(128, 128);
    }
}
