// Stand-in for Unity's rendering, audio and asset types (LineRenderer, TextMesh, MeshRenderer,
// ParticleSystem, AudioSource, Texture2D, TextAsset, Resources): they keep state only, nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Each type keeps only the values set on it, so tests read back state such as LineRenderer
    /// positions, ParticleSystem.isPlaying or AudioSource.played instead of seeing output.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> _positions = new List<Vector3>();
        public int numCornerVertices { get; set; }

        public int positionCount
        {
            get { return _positions.Count; }
            set
            {
                value = Math.Max(0, value);
                if (value < _positions.Count)
                {
                    _positions.RemoveRange(value, _positions.Count - value);
                }
                while (_positions.Count < value)
                {
                    _positions.Add(Vector3.zero);
                }
            }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= _positions.Count)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return Vector3.zero;
            }
            return _positions[index];
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop; in Unity it also turns false once the system
            // finishes.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Stand-in only: the clips PlayOneShot played, in order (a disabled or inactive source plays nothing).
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1.0f);
        }

        /// <summary>
        /// volumeScale is ignored here.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                played.Add(clip);
            }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Empty here: unlike Unity, no pixels are copied, so the texture stays black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // A valid PNG of the texture's size, all black (8-bit RGB): there are no pixels to read.
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; ++y)
                {
                    zlib.Write(row);
                }
            }
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            var buffer = new byte[12 + data.Length];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            for (int i = 0; i < 4; ++i)
            {
                buffer[4 + i] = (byte)type[i];
            }
            data.CopyTo(buffer, 8);
            WriteBigEndian(buffer, 8 + data.Length, Crc32(buffer, 4, 4 + data.Length));
            png.Write(buffer);
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; ++i)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; ++bit)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        // Reads Resources/<path>.txt beside the program; null when there is no such file.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}
