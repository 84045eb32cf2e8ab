// Stand-in of the engine's textures, text assets and networking: Texture2D (PNG/JPEG size only,
// no pixels kept), TextAsset, GUITexture, WWW and WWWForm (real HTTP or file reads), Ping (real ICMP).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int iWidth, int iHeight) { width = iWidth; height = iHeight; name = ""; }
		/// <summary>
		/// The format and mipmap arguments are ignored, while the engine creates the texture in
		/// that format, with or without mipmaps.
		/// </summary>
		public Texture2D(int iWidth, int iHeight, TextureFormat iFormat, bool iMipmap) : this(iWidth, iHeight) { }

		/// <summary>The PNG's or JPEG's size; null when the bytes are no image.</summary>
		internal static Texture2D FromImage(byte[] iBytes, string iName)
		{
			int l_Width = -1, l_Height = -1;
			if (iBytes.Length >= 24 && iBytes[0] == 0x89 && Encoding.ASCII.GetString(iBytes, 1, 3) == "PNG")
			{
				l_Width = BigEndian(iBytes, 16, 4);
				l_Height = BigEndian(iBytes, 20, 4);
			}
			else if (iBytes.Length > 4 && iBytes[0] == 0xFF && iBytes[1] == 0xD8)
			{
				for (int l_i = 2; l_i + 9 < iBytes.Length && iBytes[l_i] == 0xFF; l_i += 2 + BigEndian(iBytes, l_i + 2, 2))
				{
					byte l_Marker = iBytes[l_i + 1];
					if (l_Marker >= 0xC0 && l_Marker <= 0xCF && l_Marker != 0xC4 && l_Marker != 0xC8 && l_Marker != 0xCC)
					{
						l_Height = BigEndian(iBytes, l_i + 5, 2);
						l_Width = BigEndian(iBytes, l_i + 7, 2);
						break;
					}
				}
			}
			return l_Width <= 0 ? null : new Texture2D(l_Width, l_Height) { name = iName };
		}

		/// <summary>Takes the PNG's or JPEG's size; false when the bytes are no image.</summary>
		public bool LoadImage(byte[] iBytes)
		{
			// Only the size changes, whereas the engine also decodes the pixels. On bytes that are
			// no image, the engine replaces the texture with a small placeholder, while here it
			// keeps its size.
			Texture2D l_Image = FromImage(iBytes, name);
			if (l_Image == null)
				return false;
			width = l_Image.width;
			height = l_Image.height;
			return true;
		}

		private static int BigEndian(byte[] iBytes, int iStart, int iCount)
		{
			int l_Value = 0;
			for (int l_i = 0; l_i < iCount; ++l_i)
				l_Value = (l_Value << 8) | iBytes[iStart + l_i];
			return l_Value;
		}

		/// <summary>A PNG of the texture's size; its pixels are black, as none are kept.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream l_Raw = new MemoryStream();
			using (ZLibStream l_Zip = new ZLibStream(l_Raw, CompressionLevel.Fastest, true))
				for (int l_Row = 0; l_Row < height; ++l_Row)
					l_Zip.Write(new byte[1 + width * 3]);
			MemoryStream l_Png = new MemoryStream();
			l_Png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			byte[] l_Header = new byte[13];
			WriteBigEndian(l_Header, 0, width);
			WriteBigEndian(l_Header, 4, height);
			l_Header[8] = 8;
			l_Header[9] = 2;
			Chunk(l_Png, "IHDR", l_Header);
			Chunk(l_Png, "IDAT", l_Raw.ToArray());
			Chunk(l_Png, "IEND", new byte[0]);
			return l_Png.ToArray();
		}

		private static void WriteBigEndian(byte[] iBytes, int iStart, int iValue)
		{
			for (int l_i = 0; l_i < 4; ++l_i)
				iBytes[iStart + l_i] = (byte)(iValue >> (24 - 8 * l_i));
		}

		private static void Chunk(Stream iStream, string iType, byte[] iData)
		{
			byte[] l_Chunk = new byte[12 + iData.Length];
			WriteBigEndian(l_Chunk, 0, iData.Length);
			Encoding.ASCII.GetBytes(iType, 0, 4, l_Chunk, 4);
			iData.CopyTo(l_Chunk, 8);
			uint l_Crc = 0xFFFFFFFF;
			for (int l_i = 4; l_i < 8 + iData.Length; ++l_i)
			{
				l_Crc ^= l_Chunk[l_i];
				for (int l_Bit = 0; l_Bit < 8; ++l_Bit)
					l_Crc = (l_Crc >> 1) ^ (0xEDB88320 & (uint)-(int)(l_Crc & 1));
			}
			WriteBigEndian(l_Chunk, 8 + iData.Length, (int)~l_Crc);
			iStream.Write(l_Chunk);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string iName, string iValue) { m_Fields.Add(new KeyValuePair<string, string>(iName, iValue)); }
	}

	/// <summary>A GET, or a POST of the form's fields; a file:/// URL reads the local file.</summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private volatile bool m_Done;
		private byte[] m_Bytes;
		private string m_Error;
		private Texture2D m_Texture;
		public string url { get; private set; }

		public WWW(string iURL) : this(iURL, null) { }

		public WWW(string iURL, WWWForm iForm)
		{
			url = iURL;
			Task.Run(() => Fetch(iForm));
		}

		private async Task Fetch(WWWForm iForm)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					string l_Path = url.Substring("file://".Length);
					while (l_Path.StartsWith("//"))
						l_Path = l_Path.Substring(1);
					if (File.Exists(l_Path))
						m_Bytes = File.ReadAllBytes(l_Path);
					else
						m_Error = "Couldn't open file " + l_Path;
				}
				else
				{
					using (HttpResponseMessage l_Response = iForm == null ? await s_Client.GetAsync(url) : await s_Client.PostAsync(url, new FormUrlEncodedContent(iForm.m_Fields)))
					{
						m_Bytes = await l_Response.Content.ReadAsByteArrayAsync();
						if (!l_Response.IsSuccessStatusCode)
							m_Error = (int)l_Response.StatusCode + " " + l_Response.ReasonPhrase;
					}
				}
			}
			catch (Exception l_Exception)
			{
				m_Error = l_Exception.Message;
			}
			m_Done = true;
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && m_Done)
					m_Texture = Texture2D.FromImage(bytes, Path.GetFileName(url));
				return m_Texture;
			}
		}

		/// <summary>Lets go of the response; a texture already handed out stays as it is.</summary>
		public void Dispose()
		{
			m_Bytes = null;
			m_Texture = null;
		}
	}

	/// <summary>A real ICMP echo; isDone once it is answered or has failed.</summary>
	public class Ping
	{
		private volatile bool m_Done;

		public Ping(string iAddress)
		{
			Task.Run(async () =>
			{
				try
				{
					// The engine's Ping takes only an IP address and reports the round trip in its
					// time property. This one passes host names to SendPingAsync as well, and
					// drops the reply and its time.
					using (System.Net.NetworkInformation.Ping l_Ping = new System.Net.NetworkInformation.Ping())
						await l_Ping.SendPingAsync(iAddress, 2000);
				}
				catch (Exception)
				{
				}
				m_Done = true;
			});
		}

		public bool isDone { get { return m_Done; } }
	}
}
