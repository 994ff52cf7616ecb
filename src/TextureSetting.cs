/*
 * Pairs a texture with a chosen size and format, and maps sizes between pixel counts and the
 * TextureSize enum.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureSetting
{
	
	public enum TextureFormat
	{
		COMPRESSED,
		UNCOMPRESSED,
		UNCOMPRESSED_16
	}
	
	public enum TextureSize
	{
		Size_32,
		Size_64,
		Size_128,
		Size_256,
		Size_512,
		Size_1024,
		Size_2048
	}
	
	public Texture2D	texture;
	public TextureSize	size;
	public TextureFormat	format;
	
	public void SetSize(int newSize)
	{
		// Only exact powers of two from 32 to 2048 change size; 100, for example, leaves it as it
		// was.
		if (newSize == 32)
		{
			size = TextureSize.Size_32;
		}
		if (newSize == 64)
		{
			size = TextureSize.Size_64;
		}
		if (newSize == 128)
		{
			size = TextureSize.Size_128;
		}
		if (newSize == 256)
		{
			size = TextureSize.Size_256;
		}
		if (newSize == 512)
		{
			size = TextureSize.Size_512;
		}
		if (newSize == 1024)
		{
			size = TextureSize.Size_1024;				
		}
		if (newSize == 2048)
		{
			size = TextureSize.Size_2048;				
		}
	}
	
	public int GetSize()
	{
		if (size == TextureSize.Size_32)
		{
			return 32;
		}
		if (size == TextureSize.Size_64)
		{
			return 64;
		}
		if (size == TextureSize.Size_128)
		{
			return 128;
		}
		if (size == TextureSize.Size_256)
		{
			return 256;
		}
		if (size == TextureSize.Size_512)
		{
			return 512;
		}
		if (size == TextureSize.Size_1024)
		{
			return 1024;
		}
		// Only Size_2048 reaches here, since every other value returns above.
		return 2048;
	}
}
