using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;

namespace LibTRANSVERSE.Helper
{
    public static class String_Utils
    {
        const string nomClasse = "String_Utils";

        /// <see cref="https://stackoverflow.com/a/249126"/>
        public static string RemoveDiacritics(this string text)
        {
            return new string(text.Normalize(NormalizationForm.FormD).Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) !=
                    UnicodeCategory.NonSpacingMark).ToArray()).Normalize(NormalizationForm.FormC);
        }

        public static string[] RemoveDiacritics(this string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = RemoveDiacritics(texts[i]);
            }
            return texts;
        }

        #region Compression / Décompression - Crypt / Décrypt
        /// <summary>
        /// Compresser un string
        /// </summary>
        /// <param name="text">le string de base</param>
        /// <returns>le string compressé</returns>
        public static string CompressString(string text)
        {
            try
            {
                if (text == null || text.Length == 0)
                    return string.Empty;

                using (var memoryStream = new MemoryStream())
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(text);
                    using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
                    {
                        gZipStream.Write(buffer, 0, buffer.Length);
                    }

                    memoryStream.Position = 0;

                    var compressedData = new byte[memoryStream.Length];
                    memoryStream.Read(compressedData, 0, compressedData.Length);

                    var gZipBuffer = new byte[compressedData.Length + 4];
                    Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
                    Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
                    return Convert.ToBase64String(gZipBuffer);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse+" > "+MethodInfoHelper.GetCurrentMethod("CompressString"));
                return text;
            }
        }

        /// <summary>
        /// Crypter String
        /// </summary>
        /// <param name="name">string de base</param>
        /// <returns>string crypté</returns>
        public static string CryptString(string name)
        {
            return CompressString(name);
        }

        /// <summary>
        /// Décrypter un string
        /// </summary>
        /// <param name="name">le string crypté extrait de la base de données ou de fichier</param>
        /// <returns>le string décrypté</returns>
        public static string DecrypterStringFromDatabase(this string name)
        {
            return DecompressString(name);
        }

        /// <summary>
        /// Décompresser un string
        /// </summary>
        /// <param name="compressedText">le string compressé</param>
        /// <returns>le string décompressé</returns>
        public static string DecompressString(string compressedText)
        {
            try
            {
                if (compressedText != null && compressedText.Length > 0
                    && IsBase64String(compressedText))
                {

                    //string persistant du flux
                    byte[] gZipBuffer = Convert.FromBase64String(compressedText);

                    using (var memoryStream = new MemoryStream())
                    {
                        //récup longueur
                        int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                        memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                        var buffer = new byte[dataLength];

                        memoryStream.Position = 0;
                        int offset = 0;
                        using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                        {
                            int read;
                            while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                            {
                                offset += read;
                            }
                        }

                        return Encoding.UTF8.GetString(buffer, 0, offset);
                    }
                }
                else
                {
                    return compressedText;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse+" > "+MethodInfoHelper.GetCurrentMethod("DecompressString"));
                return compressedText;
            }
        }

        /// <summary>
        /// Permet de vérifier si un string est encodé en Base64
        /// </summary>
        /// <see cref="https://stackoverflow.com/a/8571649"/>
        /// <param name="s">chaîne à tester</param>
        /// <returns>True s'il est encodé en base 64, False sinon</returns>
        public static bool IsBase64String(string s)
        {
            s = s.Trim();
            return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
        }

        #endregion


        /// <summary>
        /// Serialize a object in base64 string. Object must be serializable.
        /// </summary>
        /// <param name="o">Object serializable</param>
        /// <returns>String contenant l'objet</returns>
        public static string SerializeObject(this Object o)
        {
            try
            {
                // Vérification si l'objet passé en paramètre est sérialisable
                if (!o.GetType().IsSerializable)
                {
                    return null;
                }
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, o);
                    return Convert.ToBase64String(stream.ToArray());
                }
            } catch(Exception ex)
            {
                Monitoring.Exception(ex, nomClasse+" > "+MethodInfoHelper.GetCurrentMethod("SerializeObject"));
            }
            return string.Empty;
        }

        /// <summary>
        /// Deaerialize a base64 serialize string
        /// </summary>
        /// <param name="str">The string to deserialize</param>
        /// <returns>Object deserialized if str is serialize or null</returns>
        public static object DeserializeObject(this string str)
        {
            if (str.Length > 0 && IsBase64String(str))
            {
                byte[] bytes = Convert.FromBase64String(str);
                using (var stream = new MemoryStream(bytes))
                {
                    return new BinaryFormatter().Deserialize(stream);
                }
            }
            else
                return null;
        }
    }
}
