using System;
using System.Text;

/// <summary>
/// Hashes for the save data and the score upload.
/// </summary>
public class MD5
{
	/// <summary>
	/// Lowercase hex MD5 of the text's UTF-8 bytes.
	/// </summary>
	public static string MD5Sum(string text)
	{
		var hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		return BitConverter.ToString(hash).Replace("-", "").ToLower();
	}
}
