/*
 * Static helpers: Triple DES encryption of an ASCII string into an uppercase hex string, hex
 * conversion both ways, and an MD5 digest of a UTF-8 string as lowercase hex.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class Encription
{
	public static string SimpleTripleDes(string Data)
	{
		// Triple DES takes a 16- or 24-byte key and an 8-byte IV, so these ASCII strings must keep
		// those byte lengths.
		byte[] keyArray = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_24CHARS!");
		byte[] ivArray = Encoding.ASCII.GetBytes("IV_PLACE");
		
		byte[] toEncryptArray = Encoding.ASCII.GetBytes(Data);
		byte[] resultArray = new byte[] { };
		
		var tdes = TripleDES.Create();
		
		tdes.IV = ivArray;
		tdes.Key = keyArray;
		tdes.Mode = CipherMode.CBC;
		tdes.Padding = PaddingMode.PKCS7;
		
		var cTransform = tdes.CreateEncryptor();
		// PKCS7 always adds padding, so 8 input bytes become 16 output bytes, which is 32 hex
		// characters.
		resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return ByteArrayToString(resultArray);
	}

	public static string ByteArrayToString(byte[] ba)
	{
		string hex = BitConverter.ToString(ba);
		return hex.Replace("-", "");
	}

	/// <summary>
	/// Expects an even-length hex string; with an odd length the last Substring call throws.
	/// </summary>
	public static byte[] StringToByteArray(string hex)
	{
		int NumberChars = hex.Length;
		byte[] bytes = new byte[NumberChars / 2];
		for (int i = 0; i < NumberChars; i += 2)
			bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
		return bytes;
	}

    public static String Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so 10 becomes "0a" and the 16-byte
            // digest gives 32 characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
