/*
 * Encrypts and decrypts text with TripleDES in ECB mode with PKCS7 padding, keyed by the MD5 hash
 * of a UTF-8 passphrase. Encrypt puts a caller-chosen flag in front of the Base64 ciphertext.
 * Decrypt strips that flag by length before decoding, and IsEncrypted tests for it. The same
 * passphrase and flag must be used in both directions.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class Security {

	/// <summary>
	/// Encrypt the string Message, based on it's passphrase, and result
	/// a encrypted string starting by EncryptionFlag.
	/// </summary>
	/// <param name="Message"></param>
	/// <param name="Passphrase"></param>
	/// <param name="EncryptionFlag"></param>
	/// <returns></returns>
	public static string Encrypt( string Message, string Passphrase, string EncryptionFlag ) {
		// Encoding unicode string- Gets the MD5 hash key from the key
		byte[] results;
		UTF8Encoding UTF8 = new UTF8Encoding();
		MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
		// MD5 gives 16 bytes, which TripleDES accepts as a two-part key, so a given passphrase
		// maps to the same key every time.
		byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
		TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
		TDESAlgorithm.Key = TDESKey;
		TDESAlgorithm.Mode = CipherMode.ECB;
		TDESAlgorithm.Padding = PaddingMode.PKCS7;
	
		byte[] DataToEncrypt = UTF8.GetBytes(Message);
		try
		{
			ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
			// PKCS7 pads to whole 8-byte blocks, so a 5-byte message becomes 8 bytes (12 Base64
			// characters), and an empty message still yields one block.
			results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
		}
		finally
		{
			TDESAlgorithm.Clear();
			HashProvider.Clear();
		}
		return EncryptionFlag + System.Convert.ToBase64String(results);
	}
	
	public static string Decrypt( string Message, string Passphrase, string EncryptionFlag  ) {
		byte[] results;
		UTF8Encoding UTF8 = new UTF8Encoding();
		MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
		byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
		TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
		TDESAlgorithm.Key = TDESKey;
		TDESAlgorithm.Mode = CipherMode.ECB;
		TDESAlgorithm.Padding = PaddingMode.PKCS7;	
	
		// Cut off the flag (remove it)
		if (Message.Length > EncryptionFlag.Length) {
			Message = Message.Substring(EncryptionFlag.Length);
		}
		
		byte[] DataToDecrypt = System.Convert.FromBase64String(Message);
		try
		{
			ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
			results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
		}
		finally
		{
			TDESAlgorithm.Clear();
			HashProvider.Clear();
		}
		return UTF8.GetString(results);
	}
	
	public static bool IsEncrypted( string Encrypted, string EncryptionFlag ) {
		// Strings shorter than the flag return false instead of reaching Substring.
		if (Encrypted.Length >= EncryptionFlag.Length) {
			string flag = Encrypted.Substring(0, EncryptionFlag.Length); 
			return flag.Equals(EncryptionFlag);
		}
		return false;
	}
}
