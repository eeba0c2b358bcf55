// Stands in for the engine's rendering: cameras, textures, materials, renderers and sprites keep their values.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		// Orthographic: the screen's height spans twice orthographicSize, centred on the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// Rotation and the orthographic flag are ignored, so any camera maps as an unrotated
			// orthographic one, whereas Unity uses the camera's real projection.
			Vector3 d = position - transform.position;
			float k = Screen.height / (2f * orthographicSize);
			return new Vector3(d.x * k + Screen.width / 2f, d.y * k + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = 2f * orthographicSize / Screen.height;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture
	{
		byte[] image;

		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>
		/// No pixels are decoded and true is returned for any data. Only a PNG header sets width
		/// and height, and other formats leave the size unchanged, whereas Unity decodes PNG or JPG
		/// data and returns false when it fails.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			image = data;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		/// <summary>
		/// Nothing is read from the screen here. The call only drops a loaded image, so EncodeToPNG
		/// then gives a black picture, whereas Unity copies the pixels of source into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { image = null; }

		// A loaded image comes back as it was; otherwise a blank (black) picture of the texture's size.
		public byte[] EncodeToPNG()
		{
			if (image != null) return image;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, width);
			Put(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] len = new byte[4];
			Put(len, 0, body.Length);
			s.Write(len, 0, 4);
			byte[] typed = new byte[4 + body.Length];
			for (int i = 0; i < 4; i++) typed[i] = (byte)type[i];
			Array.Copy(body, 0, typed, 4, body.Length);
			s.Write(typed, 0, typed.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			Put(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; }
	}

	public class Sprite : Object { }
}
