// Stand-in for Unity's Texture2D: an image of real pixels. ReadPixels copies what the render
// target holds, which is blank (opaque black) as nothing is rendered; EncodeToPNG writes a real PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static uint[] s_crcTable;

        private readonly TextureFormat m_format;
        private readonly Color32[] m_pixels;

        public Texture2D(int _width, int _height) : this(_width, _height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mip-chain flag is ignored, so no mip levels are ever made, unlike Unity, which
        /// builds them when it is true.
        /// </summary>
        public Texture2D(int _width, int _height, TextureFormat _format, bool _mipChain) {
            width = _width;
            height = _height;
            m_format = _format;
            m_pixels = new Color32[_width * _height];
        }

        /// <summary>Copies the source rectangle of the active render target to (destX, destY).</summary>
        public void ReadPixels(Rect _source, int _destX, int _destY) {
            // Only the size of the source rectangle is used; its x and y are ignored, unlike
            // Unity, which reads from that corner of the render target.
            for (int y = 0; y < (int)_source.height; y++) {
                for (int x = 0; x < (int)_source.width; x++) {
                    int _px = _destX + x, _py = _destY + y;
                    if (_px >= 0 && _py >= 0 && _px < width && _py < height) {
                        m_pixels[_py * width + _px] = new Color32(0, 0, 0, 255);
                    }
                }
            }
        }

        /// <summary>The pixels as a PNG file (RGB for RGB24, else RGBA), top row first.</summary>
        public byte[] EncodeToPNG() {
            bool _alpha = m_format != TextureFormat.RGB24;
            MemoryStream _raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--) {
                _raw.WriteByte(0);
                for (int x = 0; x < width; x++) {
                    Color32 _c = m_pixels[y * width + x];
                    _raw.WriteByte(_c.r);
                    _raw.WriteByte(_c.g);
                    _raw.WriteByte(_c.b);
                    if (_alpha) {
                        _raw.WriteByte(_c.a);
                    }
                }
            }
            MemoryStream _compressed = new MemoryStream();
            using (ZLibStream _zlib = new ZLibStream(_compressed, CompressionLevel.Optimal, true)) {
                _raw.WriteTo(_zlib);
            }
            MemoryStream _png = new MemoryStream();
            _png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] _header = new byte[13];
            WriteBigEndian(_header, 0, (uint)width);
            WriteBigEndian(_header, 4, (uint)height);
            _header[8] = 8;
            _header[9] = (byte)(_alpha ? 6 : 2);
            WriteChunk(_png, "IHDR", _header);
            WriteChunk(_png, "IDAT", _compressed.ToArray());
            WriteChunk(_png, "IEND", new byte[0]);
            return _png.ToArray();
        }

        private static void WriteChunk(Stream _png, string _type, byte[] _data) {
            byte[] _chunk = new byte[_data.Length + 12];
            WriteBigEndian(_chunk, 0, (uint)_data.Length);
            Encoding.ASCII.GetBytes(_type, 0, 4, _chunk, 4);
            Array.Copy(_data, 0, _chunk, 8, _data.Length);
            WriteBigEndian(_chunk, _data.Length + 8, Crc32(_chunk, 4, _data.Length + 4));
            _png.Write(_chunk, 0, _chunk.Length);
        }

        private static void WriteBigEndian(byte[] _buffer, int _offset, uint _value) {
            _buffer[_offset] = (byte)(_value >> 24);
            _buffer[_offset + 1] = (byte)(_value >> 16);
            _buffer[_offset + 2] = (byte)(_value >> 8);
            _buffer[_offset + 3] = (byte)_value;
        }

        private static uint Crc32(byte[] _data, int _offset, int _count) {
            if (s_crcTable == null) {
                uint[] _table = new uint[256];
                for (uint n = 0; n < 256; n++) {
                    uint _c = n;
                    for (int k = 0; k < 8; k++) {
                        _c = (_c & 1) != 0 ? 0xEDB88320u ^ (_c >> 1) : _c >> 1;
                    }
                    _table[n] = _c;
                }
                s_crcTable = _table;
            }
            uint _crc = 0xFFFFFFFFu;
            for (int i = _offset; i < _offset + _count; i++) {
                _crc = s_crcTable[(_crc ^ _data[i]) & 0xFF] ^ (_crc >> 8);
            }
            return _crc ^ 0xFFFFFFFFu;
        }
    }
}
