using System.IO;
using System;

namespace ValleRia.Utils {
    public static class StreamExtensions {
        public const int DefaultBufferLength = 4096;

        /// <summary>
        /// Copies the contents of input to output. Doesn't close either stream.
        /// </summary>
        public static void CopyTo(this Stream _from, Stream _to) {
            CopyTo(_from, _to, null, DefaultBufferLength);
        }

        /// <summary>
        /// Copies the contents of input to output. Doesn't close either stream.
        /// </summary>
        public static void CopyTo(this Stream _from, Stream _to, Action<int> _progress) {
            CopyTo(_from, _to, _progress, DefaultBufferLength);
        }

        /// <summary>
        /// Copies the contents of input to output. Doesn't close either stream.
        /// </summary>
        public static void CopyTo(this Stream _from, Stream _to, int _bufferLength) {
            CopyTo(_from, _to, null, _bufferLength);
        }

        /// <summary>
        /// Copies the contents of input to output. Doesn't close either stream.
        /// </summary>
        public static void CopyTo(this Stream _from, Stream _to, Action<int> _progress, int _bufferLength) {
            var buffer = new byte[_bufferLength];
            int read;
            while ((read = _from.Read(buffer, 0, buffer.Length)) > 0) {
                _to.Write(buffer, 0, read);
                _progress?.Invoke(read);
            }
        }
    }
}
