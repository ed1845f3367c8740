// Engine stand-in: UnityEngine.WWW (a real HTTP GET in the background).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool m_Done;
        string m_Text = "", m_Error;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await s_Client.GetAsync(url))
                    {
                        byte[] b = await r.Content.ReadAsByteArrayAsync();
                        m_Text = System.Text.Encoding.UTF8.GetString(b);
                        if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
                m_Done = true;
            });
        }

        public bool isDone { get { return m_Done; } }
        public string text { get { return m_Done ? m_Text : ""; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public override bool keepWaiting { get { return !m_Done; } }
    }
}
