using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Empty component; the logging wrappers are in the SendLog namespace below.
/// </summary>
public class WWWFormLog : MonoBehaviour
{
}

namespace SendLog
{
    //==============================================
    // class WWW
    //==============================================
    public class WWW : System.IDisposable
    {    
        /// <summary>
        /// Each wrapper logs the request with local time and then builds a UnityEngine.WWW with the
        /// same arguments.
        /// </summary>
        public UnityEngine.WWW m_WWW;
        private System.DateTime nowData = new System.DateTime();

        public WWW(string url)
        {
            nowData = System.DateTime.Now;
            if (testServerLog.Get != null)
            {
                // Logs are written only when testServerLog.Get is not null.
                testServerLog.Get.Push(string.Format("CreateURL : {0} Time(h,m,s) : {1}:{2}:{3}", url, nowData.Hour, nowData.Minute, nowData.Second));
            }
            m_WWW = new UnityEngine.WWW(url);
        }

        public WWW(string url, WWWForm form)
        {
            nowData = System.DateTime.Now;
            if (testServerLog.Get != null)
            {
                // form.LogData holds every field added through the wrapper form, so field values
                // appear in the log.
                testServerLog.Get.Push(string.Format("CreateURL : {0} From : {1}, Time(h,m,s) : {2}:{3}:{4}", url, form.LogData, nowData.Hour, nowData.Minute, nowData.Second));
            }
            m_WWW = new UnityEngine.WWW(url, form.m_WWWForm);
        }

        public WWW(string url, byte[] postData)
        {
            nowData = System.DateTime.Now;
            // Like the url and form constructors, this one checks testServerLog.Get for null.
            if (testServerLog.Get != null)
            {
                testServerLog.Get.Push(string.Format("CreateURL : {0} From(byte[]) : {1}, Time(h,m,s) : {2}:{3}:{4}", url, postData, nowData.Hour, nowData.Minute, nowData.Second));
            }
            m_WWW = new UnityEngine.WWW(url, postData);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            nowData = System.DateTime.Now;
            // The byte array and header dictionary are formatted with their type names, not their
            // contents.
            if (testServerLog.Get != null)
            {
                testServerLog.Get.Push(string.Format("CreateURL : {0} From(byte[]) : {1}, Header : {2}, Time(h,m,s) : {3}:{4}:{5}", url, postData, headers, nowData.Hour, nowData.Minute, nowData.Second));
            }
            m_WWW = new UnityEngine.WWW(url, postData, headers);
        }

        public UnityEngine.WWW Get
        {
            get { return m_WWW; }
        }

        /// <summary>
        /// The index is ignored; every index returns the same request.
        /// </summary>
        public UnityEngine.WWW this[int i = 0]
        {
            get { return m_WWW; }
        }

        ~WWW()
        {
        }

        // Returns text assets as a UTF8 string, returns raw bytes for anything else.
        public byte[] bytes
        {
            get { return m_WWW.bytes; }
        }

        //Get the number of bytes downloaded so far.
        public int size
        {
            get { return m_WWW.size; }
        }

        //Returns an error message if there was an error during the download process.
        public string error
        {
            get { return m_WWW.error; }
        }

        //Returns a Texture2D to be used as a texture. Supports PNG, JPG, TGA, DDS, ASTC, and KTX formats.
        public Texture2D texture
        {
            get { return m_WWW.texture; }
        }

        //Returns a readable or non-readable Texture2D to be used as a texture (does the same as the previous texture event but allows you to specify a non-readable texture).Supports PNG, JPG, TGA, DDS, ASTC, and KTX formats.
        public Texture2D textureNonReadable
        {
            get { return m_WWW.textureNonReadable; }
        }

        //Returns the loaded audio content.
        [System.Obsolete("Obsolete msg (UnityUpgradable) -> * UnityEngine.WWWAudioExtensions.GetAudioClip(UnityEngine.WWW)", true)]
        public Object audioClip
        {
            get { return m_WWW.audioClip; }
        }

        public float progress
        {
            get { return m_WWW.progress; }
        }

        //Indicates whether the download operation has finished.
        public bool isDone
        {
            get { return m_WWW.isDone; }
        }

        [System.Obsolete("Please use WWW.text instead")]
        public string data
        {
            get { return m_WWW.data; }
        }

        //The progress of data upload to the server (used with POST method).
        public float uploadProgress
        {
            get { return m_WWW.uploadProgress; }
        }

        //Returns the number of bytes downloaded so far.
        public int bytesDownloaded
        {
            get { return m_WWW.bytesDownloaded; }
        }

        //Obsolete msg (UnityUpgradable) -> * UnityEngine.WWWAudioExtensions.GetAudioClip(UnityEngine.WWW)<br>Returns the loaded audio content.
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("Obsolete msg (UnityUpgradable) -> * UnityEngine.WWWAudioExtensions.GetAudioClip(UnityEngine.WWW)", true)]
        public Object oggVorbis
        {
            get { return m_WWW.oggVorbis; }
        }

        //Returns the original URL that was passed to the WWW constructor. This URL will remain unchanged regardless of any server redirects.
        public string url
        {
            get { return m_WWW.url; }
        }

        //Obsolete msg (UnityUpgradable) -> * UnityEngine.WWWAudioExtensions.GetMovieTexture(UnityEngine.WWW)<br>Returns MovieTexture containing requested movie.
        [System.Obsolete("Obsolete msg (UnityUpgradable) -> * UnityEngine.WWWAudioExtensions.GetMovieTexture(UnityEngine.WWW)", true)]
        public Object movie
        {
            get { return m_WWW.movie; }
        }

        //Returns text assets as a UTF8 string.
        public string text
        {
            get { return m_WWW.text; }
        }

        //Sets the thread priority when creating threaded Texture2D assets.
        public ThreadPriority threadPriority { get; set; }

        //Returns the AssetBundle object that was downloaded.
        public AssetBundle assetBundle
        {
            get { return m_WWW.assetBundle; }
        }

        //Retrieves the HTTP response headers received from the server, if available. Also binary data returned by the server may not be captured in Unity Editor..
        public Dictionary<string, string> responseHeaders
        {
            get { return m_WWW.responseHeaders; }
        }

        //Escape a string so that it can safely be included in a URL. UTF-8 encoding is used by default. In special cases a different encoding can be requested, pass an Encoding instance as the second parameter and it will be used instead.
        public static string EscapeURL(string s, System.Text.Encoding e)
        {
            return UnityEngine.WWW.EscapeURL(s, e);
        }

        //Escape a string so that it can safely be included in a URL. UTF-8 encoding is used by default. In special cases a different encoding can be requested, pass an Encoding instance as the second parameter and it will be used instead.
        public static string EscapeURL(string s)
        {
            return UnityEngine.WWW.EscapeURL(s);
        }

        /// <summary>
        /// Starts a logged request for url and returns its texture, as far as it has downloaded.
        /// </summary>
        public static UnityEngine.Texture2D GetTextureFromURL(string url)
        {
            return new WWW(url).texture;
        }

        /// <summary>
        /// Starts a logged request for url and returns its text, as far as it has downloaded.
        /// </summary>
        public static string GetURL(string url)
        {
            return new WWW(url).text;
        }

        //Downloads an AssetBundle from url. After checking the local Cache. Version must be an incrementing number (which could also be a timestamp).
        [UnityEngine.Internal.ExcludeFromDocsAttribute]
        public static UnityEngine.WWW LoadFromCacheOrDownload(string url, UnityEngine.Hash128 hash)
        {
            return UnityEngine.WWW.LoadFromCacheOrDownload(url, hash);
        }

        //Downloads an AssetBundle from url. Even if there is a copy in the Cache with a different version number, that copy is still used. If there is not a copy in the Cache with the given version number, then the AssetBundle is downloaded and stored in the local cache.
        public static UnityEngine.WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return UnityEngine.WWW.LoadFromCacheOrDownload(url, version, crc);
        }

        //Downloads an AssetBundle from url. After checking the local Cache. Version must be an incrementing number (which could also be a timestamp).
        [UnityEngine.Internal.ExcludeFromDocsAttribute]
        public static UnityEngine.WWW LoadFromCacheOrDownload(string url, int version)
        {
            return UnityEngine.WWW.LoadFromCacheOrDownload(url, version);
        }

        //Downloads an AssetBundle from url, caches it and validates the content against the provided CRC in Unity 5.0 and newer.
        public static UnityEngine.WWW LoadFromCacheOrDownload(string url, UnityEngine.Hash128 hash, uint crc)
        {
            return UnityEngine.WWW.LoadFromCacheOrDownload(url, hash, crc);
        }

        //Unescape a URL string by replacing all %nn where nn are hexadecimal numbers with the character it represents. UTF-8 encoding is used by default. In special cases a different encoding can be requested, pass an Encoding instance as the second parameter and it will be used instead.
        public static string UnEscapeURL(string s, System.Text.Encoding e)
        {
            return UnityEngine.WWW.UnEscapeURL(s, e);
        }

        //Unescape a URL string by replacing all %nn where nn are hexadecimal numbers with the character it represents. UTF-8 encoding is used by default. In special cases a different encoding can be requested, pass an Encoding instance as the second parameter and it will be used instead.
        [UnityEngine.Internal.ExcludeFromDocsAttribute]
        public static string UnEscapeURL(string s)
        {
            return UnityEngine.WWW.UnEscapeURL(s);
        }

        //Releases resources loaded by the WWW instance.
        public void Dispose()
        {
            m_WWW.Dispose();
        }

        public void InitWWW(string url, byte[] postData, string[] iHeaders)
        {
            m_WWW.InitWWW(url, postData, iHeaders);
        }

        //Loads image data from downloaded bytes into an existing texture.
        public void LoadImageIntoTexture(Texture2D tex)
        {
            m_WWW.LoadImageIntoTexture(tex);
        }

        //LoadUnityWeb is no longer supported. Please use javascript to reload the web player on a different url instead
        [System.Obsolete("LoadUnityWeb is no longer supported. Please use javascript to reload the web player on a different url instead", true)]
        public void LoadUnityWeb()
        {
            m_WWW.LoadUnityWeb();
        }
    }



    //==============================================
    // class WWWForm
    //==============================================
    public class WWWForm
    {
        /// <summary>
        /// Wraps UnityEngine.WWWForm and records each added field in LogData for the request log.
        /// </summary>
        public UnityEngine.WWWForm m_WWWForm;
        /// <summary>
        /// Grows with every field added and is never cleared, so a reused form keeps older entries.
        /// </summary>
        public string LogData = "";

        public WWWForm()
        {
            m_WWWForm = new UnityEngine.WWWForm();
        }

        // Callers hand the logged form on to WWWUtility.CreateWWW, which takes Unity's form.
        public static implicit operator UnityEngine.WWWForm(WWWForm form)
        {
            return form.m_WWWForm;
        }
        ~WWWForm()
        {
        }


        // Dictionary of headers.
        public Dictionary<string, string> headers
        {
            get { return m_WWWForm.headers; }
        }

        // Form data as binary string.
        public byte[] data
        {
            get { return m_WWWForm.data; }
        }

        // Add binary data to the form.
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            // Binary contents are logged by type name, not by bytes.
            LogData += string.Format("ValueName: {0}, value(byte) :{1}\n", fieldName, contents);
            m_WWWForm.AddBinaryData(fieldName, contents, fileName);
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            LogData += string.Format("ValueName: {0}, value(byte) :{1}\n", fieldName, contents);
            m_WWWForm.AddBinaryData(fieldName, contents);
        }

        // Add binary data to the form.
        public void AddBinaryData(string fieldName, byte[] contents, [UnityEngine.Internal.DefaultValueAttribute("null")] string fileName, [UnityEngine.Internal.DefaultValueAttribute("null")] string mimeType)
        {
            LogData += string.Format("ValueName: {0}, value(byte) :{1}\n", fieldName, contents);
            m_WWWForm.AddBinaryData(fieldName, contents, fileName, mimeType);
        }

        // Add a simple field to the form.
        public void AddField(string fieldName, string value)
        {
            LogData += string.Format("ValueName: {0}, value(string) :{1}\n", fieldName, value);
            m_WWWForm.AddField(fieldName, value);
        }

        //Add a simple field to the form.
        public void AddField(string fieldName, string value, [UnityEngine.Internal.DefaultValueAttribute("System.Text.Encoding.UTF8")] System.Text.Encoding e)
        {
            LogData += string.Format("ValueName: {0}, value(string) :{1}, Encoding:{2}\n", fieldName, value, e);
            m_WWWForm.AddField(fieldName, value, e);
        }

        //Add a simple field to the form.
        public void AddField(string fieldName, int i)
        {
            // Integer values are logged as their decimal text.
            LogData += string.Format("ValueName: {0}, value(int) :{1}\n", fieldName, i);
            m_WWWForm.AddField(fieldName, i);
        }
    }
}
