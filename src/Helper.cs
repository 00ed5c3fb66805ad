/*
 * Extension helpers that turn an object into XML text and back with XmlSerializer, plus string
 * encryption. Encrypt and Decrypt derive the same Triple DES key from the hash string, so text
 * encrypted by one decrypts with the other only while that string is unchanged.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;

public static class Helper {

	public static string Serialize<T>(this T toSerialize){
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		StringWriter textWriter = new StringWriter();
		xmlSerializer.Serialize(textWriter,toSerialize);
		return textWriter.ToString();
	}

	public static T Deserialize<T>(this string toDeserialize){
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		StringReader textReader = new StringReader(toDeserialize);
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, the reader does not fetch external resources named in the XML.
		settings.XmlResolver = null;
		using(XmlReader xmlReader = XmlReader.Create(textReader, settings)){
			return (T) xmlSerializer.Deserialize(xmlReader);
		}
	}

	/// <summary>
	/// Changing this string changes the derived key, so data encrypted before the change cannot be
	/// decrypted after it.
	/// </summary>
	private static string hash = "<ENCRYPTION_KEY>";

	public static string Encrypt(string input){
	    byte[] data = UTF8Encoding.UTF8.GetBytes(input);
	    using(MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()) {
	       // MD5 gives 16 bytes, a two-key Triple DES key; ECB with PKCS7 pads to 8-byte blocks,
	       // so 5 input bytes encrypt to 8 and 8 bytes to 16.
	       byte[] keys = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));
	       using(TripleDESCryptoServiceProvider tripDes = 
	        	new TripleDESCryptoServiceProvider() { 
	        		Key = keys, 
	        		Mode = CipherMode.ECB, 
	        		Padding=PaddingMode.PKCS7 
	        	}){
	       		ICryptoTransform transform = tripDes.CreateEncryptor(); 
	         	byte[] results = transform.TransformFinalBlock(data, 0, data.Length);
	         	return System.Convert.ToBase64String(results,0,results.Length);
	       }
	    }
 	}

  public static string Decrypt(string input){
      // Input must be Base64 text; anything else throws here.
      byte[] data = System.Convert.FromBase64String(input);
      using(MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()) {
         byte[] keys = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));
         using(TripleDESCryptoServiceProvider tripDes = 
            new TripleDESCryptoServiceProvider() { 
              Key = keys, 
              Mode = CipherMode.ECB, 
              Padding=PaddingMode.PKCS7 
            }){
            ICryptoTransform transform = tripDes.CreateDecryptor(); 
            byte[] results = transform.TransformFinalBlock(data, 0, data.Length);
            return UTF8Encoding.UTF8.GetString(results);
         }
      }
  }


}
