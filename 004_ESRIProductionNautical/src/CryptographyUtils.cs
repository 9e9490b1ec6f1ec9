/*
 * Encrypts and decrypts byte arrays with Rijndael (AES) through a COM-visible class. Each method
 * writes the data through a CryptoStream into a MemoryStream and returns that stream's bytes. On
 * any exception it reports to ExceptionHandler and returns null.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    [Guid("7D1F4D3F-7693-4b0c-A927-22687A51E7C5")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CryptographyUtils: ICryptographyUtils
    {
        public byte[] AESEncrypt(byte[] Key, byte[] IV, byte[] Data)
        {
            MemoryStream MS = new MemoryStream();
            byte[] encryptedData = null;
            try
            {                
                // RijndaelManaged defaults to a 128-bit block, CBC and PKCS7 padding, so the key
                // must be 16, 24 or 32 bytes and the IV 16. For example, 20 data bytes encrypt to
                // 32.
                System.Security.Cryptography.ICryptoTransform transform = new System.Security.Cryptography.RijndaelManaged().CreateEncryptor(Key, IV);
                CryptoStream CS = new CryptoStream(MS, transform, CryptoStreamMode.Write);
                CS.Write(Data, 0, Data.Length);
                // Close flushes the final padded block into MS; calling ToArray before it would
                // miss that block.
                CS.Close();
                encryptedData = MS.ToArray();
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException("CryptographyUtils", ex);
            }
            finally
            {
                MS.Close();
            }
            return encryptedData;
        }

        public byte[] AESDecrypt(byte[] Key, byte[] IV, byte[] Data)
        {
            MemoryStream MS = new MemoryStream();
            byte[] decryptedText = null;
            try
            {
                // A wrong key or IV can fail the padding check, and the catch then returns null
                // instead of bytes.
                System.Security.Cryptography.ICryptoTransform transform = new System.Security.Cryptography.RijndaelManaged().CreateDecryptor(Key, IV);
                CryptoStream CS = new CryptoStream(MS, transform, CryptoStreamMode.Write);
                CS.Write(Data, 0, Data.Length);
                CS.Close();
                decryptedText = MS.ToArray();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("CryptographyUtils", ex);
            }
            finally
            {
                MS.Close();
            }
            return decryptedText;
        }
    }
}
