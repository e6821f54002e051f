// Stand-in for the engine (UnityEngine): WWW without a network. A local file (file:// URL or path) is read at once; any other
// address gives no bytes and an 8x8 blank texture. It is done when created, so yielding it waits for nothing.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        readonly byte[] _bytes;
        Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            string path = url != null && url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (!string.IsNullOrEmpty(path) && File.Exists(path)) _bytes = File.ReadAllBytes(path);
        }

        public string url { get; private set; }
        public byte[] bytes { get { return _bytes ?? new byte[0]; } }

        /// <summary>The size comes from a PNG header; anything else is an 8x8 blank.</summary>
        public Texture2D texture
        {
            get
            {
                if (_texture != null) return _texture;
                byte[] b = bytes;
                bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                _texture = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
                _texture.name = url;
                return _texture;
            }
        }

        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

        public void Dispose() { }
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return false; }
        void IEnumerator.Reset() { }
    }
}
