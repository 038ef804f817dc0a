/*
 * Turns text into Base64 ciphertext and back with a Rijndael cipher in CBC mode, using the static
 * KEY and INIT_VECTOR_BYTES on every call. Encrypt and Decrypt each build a fresh algorithm object
 * through GetSymmetricAlgorithm. The two agree only while they share those fields and that mode,
 * so text encrypted under other key bytes will not decrypt here.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;


namespace Com.Sellato.Utils
{
	/// <summary>
	/// Summary description for EncryptionUtilities.
	/// </summary>
    public class EncryptionUtilities
	{
		// Recommended that the encryption key generated programmatically e.g. using the System.Security.Cryptography.RNGCryptoServiceProvider class.
		// The key provided is only for demonstration.
		private static readonly byte[] KEY = new ASCIIEncoding().GetBytes("PLACEHOLDER-ENCRYPTION-KEY-32CHR");

		// Do not share or publish init vectors
		private static readonly byte[] INIT_VECTOR_BYTES = new ASCIIEncoding().GetBytes("PLACEHOLDER-IV-18C");

		#region EncryptionUtilities() - default constructor
		/// <summary>
		///  Default constructor
		/// </summary>
		public EncryptionUtilities(){}
		#endregion

		/// <summary>
		/// The data goes from UTF-8 bytes into an encrypting CryptoStream that writes into a
		/// MemoryStream, and the collected bytes are returned as Base64. A null argument throws in
		/// GetBytes before any cipher work starts.
		/// </summary>
		public static string Encrypt(string unEncryptedText){
			byte[] unEncryptedTextBytes = new UTF8Encoding().GetBytes(unEncryptedText);
			SymmetricAlgorithm symmetricAlgorithm = GetSymmetricAlgorithm();

			// Now that have our unencrypted bytes, and the symmetric algorithm object, 
			//	create specific mechanism to encrypt, and then simply read out encrypted stream.

			ICryptoTransform encryptorICryptoTransform = symmetricAlgorithm.CreateEncryptor(KEY, INIT_VECTOR_BYTES);

			MemoryStream encryptMemoryStream = new MemoryStream();
			CryptoStream encryptCryptoStream = new CryptoStream(
				encryptMemoryStream, 
				encryptorICryptoTransform, 
				CryptoStreamMode.Write
				);

			encryptCryptoStream.Write(unEncryptedTextBytes, 0, unEncryptedTextBytes.Length);
			// FlushFinalBlock pads and writes the last block. If the MemoryStream were read before
			// this step, the ciphertext would lack its final block, and Decrypt could not undo it.
			encryptCryptoStream.FlushFinalBlock();
			byte[] encryptedTextBytes = encryptMemoryStream.ToArray();

			encryptCryptoStream.Close();
			encryptMemoryStream.Close();

			// Base64 lets the binary ciphertext travel as a string, and Decrypt undoes this step
			// first.
			string encryptedText = Convert.ToBase64String(encryptedTextBytes);
			return encryptedText;
		}

		public static string Decrypt(string encryptedText){
			// Text that is not valid Base64 throws here, before any decryption is tried.
			byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);

			SymmetricAlgorithm symmetricAlgorithm = GetSymmetricAlgorithm();

			// Now that have our encrypted bytes, and the symmetric algorithm object, 
			//	create specific mechanism to decrypt, and then simply read out encrypted text.

			ICryptoTransform encryptorICryptoTransform = symmetricAlgorithm.CreateDecryptor(KEY, INIT_VECTOR_BYTES);

			MemoryStream decryptMemoryStream = new MemoryStream(encryptedTextBytes);
			CryptoStream decryptCryptoStream = new CryptoStream(
				decryptMemoryStream, 
				encryptorICryptoTransform, 
				CryptoStreamMode.Read
				);

			// NOTE : the actual memory stream size of the unencrypted text will 
			//		be smaller than the encrypted text, so we are safe in creating
			//		an array with encryptedTextBytes.Length
			//
			//	e.g. text =  "hello" (5 length)
			//		encrypted text = "UMVXeq9OdD8KsP83ulM97g==" (length 24)
			//
			//  We create a bigger array and then trim to the correct byte size. A read may give
			//  only part of the text, so reading goes on until the stream ends.
			byte[] decryptedTextBytes = new byte[encryptedTextBytes.Length];
			int decryptedTextBytesCount = 0;
			int readCount;
			// Each Read fills the buffer from the current count onward and returns 0 once the
			// stream ends, so the total ends up in decryptedTextBytesCount.
			while((readCount = decryptCryptoStream.Read(decryptedTextBytes, decryptedTextBytesCount, decryptedTextBytes.Length - decryptedTextBytesCount)) > 0) {
				decryptedTextBytesCount += readCount;
			}

			decryptMemoryStream.Close();
			decryptCryptoStream.Close();

			// Only the counted bytes are decoded. The rest of the buffer stays zero and would
			// otherwise add NUL characters to the text.
			string decryptedText = new UTF8Encoding().GetString(decryptedTextBytes, 0, decryptedTextBytesCount);
			return decryptedText;
		}

		private static SymmetricAlgorithm GetSymmetricAlgorithm(){
			// CBC chains each block to the one before it, which is why the encryptor and the
			// decryptor must be given the same init vector.
			SymmetricAlgorithm symmetricAlgorithmObject = System.Security.Cryptography.Rijndael.Create();
			symmetricAlgorithmObject.Mode = CipherMode.CBC;
			return symmetricAlgorithmObject;
		}
	}
}
