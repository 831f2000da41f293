// Stand-in for UnityEngine.Networking: UnityWebRequest reads local files (plain paths or file:// URLs) and nothing
// else (no network: other URLs end in a connection error). DownloadHandlerAudioClip makes a clip from a WAV header.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public partial class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public float downloadProgress => isDone ? 1 : 0;
        public ulong downloadedBytes { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        /// <summary>
        /// The upload handler is dropped, and method and timeout never change what SendWebRequest
        /// does, whereas Unity sends the body with the chosen verb and honours the timeout.
        /// </summary>
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler = null, object uploadHandler = null) { this.url = url; this.method = method; this.downloadHandler = downloadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer());
        /// <summary>
        /// Headers go nowhere here: set ones are dropped and every lookup gives null, where Unity
        /// sends them and returns the response's.
        /// </summary>
        public void SetRequestHeader(string name, string value) { }
        public string GetResponseHeader(string name) => null;
        public void Abort() { if (!isDone) Finish(Result.ConnectionError, "Request aborted", null); }

        /// <summary>Done at once: the file is read now.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            string path = LocalPath(url);
            if (path == null) Finish(Result.ConnectionError, "Cannot resolve destination host", null);
            else if (!File.Exists(path)) Finish(Result.ConnectionError, "Cannot connect to destination host", null);
            else Finish(Result.Success, null, File.ReadAllBytes(path));
            // The completed event fires here, before the caller can subscribe, so handlers added
            // later never run; Unity calls a handler added after completion at once.
            op.Complete();
            return op;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        void Finish(Result r, string err, byte[] data)
        {
            result = r; error = err; isDone = true;
            responseCode = r == Result.Success ? 200 : 0;
            if (data != null) { downloadedBytes = (ulong)data.Length; downloadHandler?.Received(data, url); }
        }

        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.LocalPath : url.Substring(7);
            if (url.Contains("://")) return null;
            return url;
        }

        public void Dispose() { if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose(); }
    }

    public partial class DownloadHandler : IDisposable
    {
        protected byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        public bool isDone => bytes != null;
        public string error => null;
        internal virtual void Received(byte[] data, string url) => bytes = data;
        public virtual void Dispose() { }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }

    public partial class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly AudioType type;
        AudioClip clipValue;
        public DownloadHandlerAudioClip(string url, AudioType audioType) { type = audioType; }
        public AudioClip audioClip => clipValue;
        public bool streamAudio { get; set; }
        public bool compressed { get; set; }

        internal override void Received(byte[] data, string url)
        {
            base.Received(data, url);
            string name = Path.GetFileNameWithoutExtension(url.Replace("file://", ""));
            // The audio type is ignored: only RIFF WAVE bytes yield samples, and only 8- or 16-bit
            // PCM is copied; Unity decodes the declared format, such as OGG or MP3.
            clipValue = Wav(name, data) ?? AudioClip.Create(name, 0, 1, 44100, false);
        }

        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;

        /// <summary>A clip of the WAV's length with its 8/16-bit PCM samples; null when the bytes aren't a WAV.</summary>
        static AudioClip Wav(string name, byte[] d)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return null;
            int channels = 1, rate = 44100, bits = 16, pos = 12;
            while (pos + 8 <= d.Length)
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4), at = pos + 8;
                if (id == "fmt " && at + 16 <= d.Length) { channels = Math.Max(1, (int)BitConverter.ToInt16(d, at + 2)); rate = BitConverter.ToInt32(d, at + 4); bits = BitConverter.ToInt16(d, at + 14); }
                else if (id == "data")
                {
                    size = Math.Min(size, d.Length - at);
                    int bytesPer = Math.Max(1, bits / 8), frames = size / (bytesPer * channels);
                    var clip = AudioClip.Create(name, frames, channels, rate, false);
                    if (bits == 16 || bits == 8)
                    {
                        var samples = new float[frames * channels];
                        for (int i = 0; i < samples.Length; i++)
                            samples[i] = bits == 16 ? BitConverter.ToInt16(d, at + i * 2) / 32768f : (d[at + i] - 128) / 128f;
                        clip.SetData(samples, 0);
                    }
                    return clip;
                }
                pos = at + size + (size & 1);
            }
            return null;
        }
    }

    public static partial class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
            => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType));
    }
}
