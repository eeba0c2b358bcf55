using System;
using System.Text;

/// <summary>
/// Reversible encoding of stored values and of the save file: Base64 of the UTF-8 text.
/// </summary>
public static class Coder
{
	public static string Encoder(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	public static string Decoder(string code)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(code.Trim()));
	}
}
