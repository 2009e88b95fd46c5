// Stand-in for the game's progress server and the Facebook graph, written from the game's calls:
// the profile pictures, tiny PNG images of one colour that the user's id picks.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Builds a complete 8-bit RGB PNG of a single colour, with a zlib-compressed pixel chunk and a
/// CRC-32 per chunk. The colour comes from an FNV-1a hash of the seed (null counts as empty), so
/// each user id always gets the same image rather than a real picture.
/// </summary>
internal static class Png
{
	private static readonly uint[] CrcTable = MakeCrcTable();

	public static byte[] Solid(int width, int height, string seed)
	{
		uint hash = 2166136261;
		foreach (char letter in seed ?? string.Empty)
		{
			hash = (hash ^ letter) * 16777619;
		}
		byte red = (byte)(hash >> 16), green = (byte)(hash >> 8), blue = (byte)hash;

		MemoryStream pixels = new MemoryStream();
		using (ZLibStream deflate = new ZLibStream(pixels, CompressionLevel.Optimal, true))
		{
			byte[] row = new byte[1 + width * 3];
			for (int x = 0; x < width; x++)
			{
				row[1 + x * 3] = red;
				row[2 + x * 3] = green;
				row[3 + x * 3] = blue;
			}
			for (int y = 0; y < height; y++)
			{
				deflate.Write(row, 0, row.Length);
			}
		}

		MemoryStream image = new MemoryStream();
		image.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
		byte[] header = new byte[13];
		WriteBigEndian(header, 0, (uint)width);
		WriteBigEndian(header, 4, (uint)height);
		header[8] = 8;
		header[9] = 2;
		WriteChunk(image, "IHDR", header);
		WriteChunk(image, "IDAT", pixels.ToArray());
		WriteChunk(image, "IEND", new byte[0]);
		return image.ToArray();
	}

	private static void WriteChunk(Stream output, string type, byte[] data)
	{
		byte[] typed = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
		Array.Copy(data, 0, typed, 4, data.Length);
		byte[] number = new byte[4];
		WriteBigEndian(number, 0, (uint)data.Length);
		output.Write(number, 0, 4);
		output.Write(typed, 0, typed.Length);
		WriteBigEndian(number, 0, Crc(typed));
		output.Write(number, 0, 4);
	}

	private static void WriteBigEndian(byte[] buffer, int offset, uint value)
	{
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	private static uint Crc(byte[] data)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte value in data)
		{
			crc = CrcTable[(crc ^ value) & 0xFF] ^ (crc >> 8);
		}
		return crc ^ 0xFFFFFFFF;
	}

	private static uint[] MakeCrcTable()
	{
		uint[] table = new uint[256];
		for (uint n = 0; n < 256; n++)
		{
			uint c = n;
			for (int k = 0; k < 8; k++)
			{
				c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			table[n] = c;
		}
		return table;
	}
}
