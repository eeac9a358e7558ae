/*
 * Static helpers for the HotelBeds integration and the API's own security. Two methods read the
 * AppSettings section on every call: one picks a content endpoint URL by content type, the other
 * adds HotelBeds key and SHA-256 signature headers built with ComputeHash. Two query-string
 * builders turn a dictionary, or an object's public properties, into an escaped URI. The rest
 * cover AES encryption with a PBKDF2-derived or supplied Base64 key, JWT validation into a
 * ClaimsPrincipal, and parsing UTF-8 JSON bytes into a JObject. The last two return null on any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Claims;
using System.Text;
using System.IO;
using System.IO.Compression;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.Security.Authentication;
using Microsoft.AspNetCore.Http.Features;
using System.Security.Cryptography.X509Certificates;
using System.Linq.Expressions;
using Microsoft.Extensions.Options;

namespace WebApplicationBedsRateApi.Helpers
{
    public static class Utils
    {
        /// <summary>
        /// Each member maps to one AppSettings URL in GetContentApiUrl; a member added here without
        /// a matching case there yields an empty string.
        /// </summary>
        public enum ContentTypes
        {
            Accommodations,
            Boards,
            BoardGroups,
            categories,
            Chains,
            Classifications,
            Currencies,
            Facilities,
            FacilityGroups,
            FacilityTypologies,
            GroupCategories,
            ImageTypes,
            HotelIssues,
            Languages,
            Promotions,
            RateCommentDetails,
            RateComments,
            Rooms,
            Segments,
            Terminals
        }


        public static string GetContentApiUrl(IConfiguration configuration, ContentTypes contentType)
        {
            var appSettingsSection = configuration.GetSection("AppSettings");
            AppSettings appSettings = appSettingsSection.Get<AppSettings>();

            switch (contentType)
            {
                case ContentTypes.Accommodations:
                    return appSettings.HotelBedsHotelContentTypesAccommodationsUrl;
                case ContentTypes.Boards:
                    return appSettings.HotelBedsHotelContentTypesBoardsUrl;
                case ContentTypes.BoardGroups:
                    return appSettings.HotelBedsHotelContentTypesBoardGroupsUrl;
                case ContentTypes.categories:
                    return appSettings.HotelBedsHotelContentTypesCategoriesUrl;
                case ContentTypes.Chains:
                    return appSettings.HotelBedsHotelContentTypesChainsUrl;
                case ContentTypes.Classifications:
                    return appSettings.HotelBedsHotelContentTypesClassificationsUrl;
                case ContentTypes.Currencies:
                    return appSettings.HotelBedsHotelContentTypesCurrenciesUrl;
                case ContentTypes.Facilities:
                    return appSettings.HotelBedsHotelContentTypesFacilitiesUrl;
                case ContentTypes.FacilityGroups:
                    return appSettings.HotelBedsHotelContentTypesFacilitygroupsUrl;
                case ContentTypes.FacilityTypologies:
                    return appSettings.HotelBedsHotelContentTypesFacilitytypologiesUrl;
                case ContentTypes.GroupCategories:
                    return appSettings.HotelBedsHotelContentTypesGroupcategoriesUrl;
                case ContentTypes.ImageTypes:
                    return appSettings.HotelBedsHotelContentTypesImagetypesUrl;
                case ContentTypes.HotelIssues:
                    return appSettings.HotelBedsHotelContentTypesIssuesUrl;
                case ContentTypes.Languages:
                    return appSettings.HotelBedsHotelContentTypesLanguagesUrl;
                case ContentTypes.Promotions:
                    return appSettings.HotelBedsHotelContentTypesPromotionsUrl;
                case ContentTypes.RateCommentDetails:
                    return appSettings.HotelBedsHotelContentTypesRatecommentdetailsUrl;
                case ContentTypes.RateComments:
                    return appSettings.HotelBedsHotelContentTypesRatecommentsUrl;
                case ContentTypes.Rooms:
                    return appSettings.HotelBedsHotelContentTypesRoomsUrl;
                case ContentTypes.Segments:
                    return appSettings.HotelBedsHotelContentTypesSegmentsUrl;
                case ContentTypes.Terminals:
                    return appSettings.HotelBedsHotelContentTypesTerminalsUrl;

                // Reached only by a value outside the declared members, such as a cast integer;
                // the caller gets an empty string rather than an exception.
                default:
                    return "";
            }

        }

        /// <summary>
        /// Returns the SHA-256 digest of the UTF-8 bytes of text as 64 lowercase hex characters,
        /// two per byte via the "x2" format; a null text makes GetBytes throw.
        /// </summary>
        public static string ComputeHash(String text)
        {
            using (SHA256 hash = SHA256.Create())
            {
                return String.Concat(hash
                    .ComputeHash(Encoding.UTF8.GetBytes(text))
                    .Select(item => item.ToString("x2")));
            }
        }

        public static void HotelBedsAuthentication(IConfiguration configuration, ref HttpRequestMessage request )
        {
            var appSettingsSection = configuration.GetSection("AppSettings");
            AppSettings appSettings = appSettingsSection.Get<AppSettings>();

            // Unix time in whole seconds: the milliseconds since 1970 plus 0.5, divided by 1000
            // and floored, so 12345.6 ms gives floor(12.3461) = 12.
            TimeSpan ts = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1);
            double unixDate = Math.Floor((ts.TotalMilliseconds + 0.5) / 1000);

            request.Headers.Add("Api-key", appSettings.HotelBedsTestPrivateKey);
            // The concatenation order is key, secret, then seconds as a decimal string; changing
            // the order or the number format changes the hash.
            var combinedString = (appSettings.HotelBedsTestPrivateKey + appSettings.HotelBedstestSecret) + unixDate.ToString();
            var computedHash = ComputeHash( combinedString );
            request.Headers.Add("X-Signature", computedHash);
        }

        /// <summary>
        /// Extension for any enum value: returns the text of its first DescriptionAttribute, or an
        /// empty string when the member has none. A value that matches no declared member makes
        /// GetField return null, and the call throws.
        /// </summary>
        public static string ToDescriptionString(this Enum val)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return string.Empty;
            }
            else
            {
                return attributes[0].Description;
            }
        }


        /// <summary>
        /// Appends only entries with a non-null value, the first after "?" and the rest after
        /// "&amp;", escaping values but not keys. For example, {a:"x y", b:null, c:"1"} gives
        /// requestUri?a=x%20y&amp;c=1.
        /// </summary>
        public static string GetUriWithQueryString(string requestUri, Dictionary<string, string> queryStringParams)
        {
            bool flag = false;
            StringBuilder stringBuilderUri = new StringBuilder();
            stringBuilderUri.Append(requestUri);

            foreach (KeyValuePair<string, string> entry in queryStringParams)
            {
                if (entry.Value != null)
                {
                    //Only on the first one add the "?" for query strings
                    stringBuilderUri.Append(flag ? '&' : '?');
                    stringBuilderUri.Append(entry.Key);
                    stringBuilderUri.Append('=');
                    stringBuilderUri.Append(Uri.EscapeDataString(entry.Value));
                    flag = true;
                }
            }
            return stringBuilderUri.ToString();
        }

        /// <summary>
        /// Appends every public property of T, including null ones, which produce a bare "name=".
        /// The separator is "&amp;" once the built string already holds "?", so a requestUri with
        /// its own query is extended rather than restarted.
        /// </summary>
        public static string GetUriWithQueryString<T>(string requestUri, T queryStringParams)
            where T : new()
        {
            StringBuilder stringBuilderUri = new StringBuilder(requestUri);


            foreach (var property in typeof(T).GetProperties())
            {
                var valueObject = property.GetValue(queryStringParams);
                var typeObject = property.PropertyType.ToString();

                stringBuilderUri.Append(stringBuilderUri.ToString().Contains("?") ? "&" : "?");
                stringBuilderUri.Append(property.Name);
                stringBuilderUri.Append("=");

                // Array properties are detected by the type name containing "[]". Their non-null
                // elements are escaped one by one and joined with unescaped commas, so an int[]
                // {1, 2} named hotel gives hotel=1,2.
                if (typeObject.Contains("[]"))
                {
                    if (valueObject != null)
                    {
                        stringBuilderUri.Append(string.Join(",", ((System.Array)valueObject).Cast<object>().Where(value => value != null).Select(value => Uri.EscapeDataString(value.ToString()))));
                    }
                }
                else if (valueObject != null)
                {
                    stringBuilderUri.Append(Uri.EscapeDataString(valueObject.ToString()));
                }
            }
            return stringBuilderUri.ToString();
        }

        /// <summary>
        /// Fixed salt fed to the PBKDF2 derivation in Encrypt and Decrypt.
        /// </summary>
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("SALT_PLACEHOLDER");

        /// <summary>
        /// Derives the key and IV from one PBKDF2 stream over the value and the salt with 10000
        /// iterations: the first 32 bytes become the AES-256 key and the next 16 the IV. It then
        /// encrypts the UTF-8 bytes with the default CBC mode and PKCS7 padding and returns the
        /// result as Base64.
        /// </summary>
        public static string Encrypt(string value)
        {
            var asBytes = Encoding.UTF8.GetBytes(value);
            using var aes = Aes.Create();
            var pdb = new Rfc2898DeriveBytes(value, salt, 10000);
            aes.Key = pdb.GetBytes(32);
            aes.IV = pdb.GetBytes(16);
            using var encryptedStream = new MemoryStream();
            // Disposing the CryptoStream flushes the final padded block, so the array is read only
            // after this block ends.
            using (var cs = new CryptoStream(encryptedStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(asBytes, 0, asBytes.Length);
            }
            var encryptedBytes = encryptedStream.ToArray();
            return Convert.ToBase64String(encryptedBytes);
        }

        /// <summary>
        /// Base64-decodes the value and draws a 32-byte key and 16-byte IV from PBKDF2 over the
        /// value string with the same salt and count. A final block whose padding does not check
        /// out raises a CryptographicException when the CryptoStream is disposed.
        /// </summary>
        public static string Decrypt(string value)
        {
            var encryptedBytes = Convert.FromBase64String(value);
            using var aes = Aes.Create();
            var pdb = new Rfc2898DeriveBytes(value, salt, 10000);
            aes.Key = pdb.GetBytes(32);
            aes.IV = pdb.GetBytes(16);
            using var decryptedStream = new MemoryStream();
            using (var cs = new CryptoStream(decryptedStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cs.Write(encryptedBytes, 0, encryptedBytes.Length);
            }
            var decryptedBytes = decryptedStream.ToArray();
            return Encoding.UTF8.GetString(decryptedBytes);
        }

        /// <summary>
        /// Encrypts with AES-CBC under the caller's Base64 key, which must decode to a valid AES
        /// key length. The Base64 result is a fresh random 16-byte IV followed by the ciphertext,
        /// the layout DecryptSecure reads back.
        /// </summary>
        public static string EncriptarSecure(string plainText, string key)
        {
            byte[] iv = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(iv);
                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Mode = CipherMode.CBC;
                    aesAlg.KeySize = 256; // AES_256_CBC
                    aesAlg.BlockSize = 128;
                    aesAlg.Key = Convert.FromBase64String(key);
                    aesAlg.IV = iv;
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        // The IV is written first and unencrypted, ahead of the CryptoStream, so
                        // each ciphertext carries its own IV.
                        msEncrypt.Write(iv, 0, iv.Length);
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plainText);
                            }
                        }
                        return Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
        }

        public static string DecryptSecure(string cipherText, string key)
        {
            // Expects the EncriptarSecure layout: the first 16 bytes are the IV, and the rest,
            // read through a MemoryStream window, is the ciphertext. Input shorter than 16 bytes
            // makes BlockCopy throw.
            byte[] fullCipher = Convert.FromBase64String(cipherText);
            var iv = new byte[16];
            Buffer.BlockCopy(fullCipher, 0, iv, 0, iv.Length);
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.KeySize = 256; // AES_256_CBC
                aesAlg.BlockSize = 128;
                aesAlg.Key = Convert.FromBase64String(key);
                aesAlg.IV = iv;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msDecrypt = new MemoryStream(fullCipher, iv.Length, fullCipher.Length - iv.Length))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Checks the signature against a symmetric key made from the UTF-8 bytes of secret and
        /// does not check issuer or audience; lifetime checking keeps the handler's default. A bad
        /// signature, malformed token or any other validation error returns null instead of
        /// throwing.
        /// </summary>
        public static ClaimsPrincipal? GetPrincipalFromToken(string token, string secret)
        {
            JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
            try
            {
                var principal = tokenHandler.ValidateToken(token,
                    new TokenValidationParameters
                    {
                        ValidateIssuerSigningKey = true,
                        ValidateIssuer = false,
                        ValidateAudience = false,
                        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secret)),
                    },
                    out SecurityToken validatedToken);
                return principal;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes the bytes with the StreamReader's default UTF-8 and BOM detection, then parses a
        /// JSON object. A top-level array or invalid JSON throws inside and yields null.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject? GetJsonStructureResponse(byte[] jsonBytes)
        {
            try
            {
                MemoryStream byteStream = new MemoryStream(jsonBytes);
                using StreamReader reader = new StreamReader(byteStream);
                String draft = reader.ReadToEnd().ToString();
                var jsonStructureResult = Newtonsoft.Json.Linq.JObject.Parse(draft);

                return jsonStructureResult;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
