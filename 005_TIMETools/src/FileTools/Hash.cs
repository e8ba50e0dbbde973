/*
 * Produces lowercase hexadecimal digests with MD5, SHA-1, SHA-256, SHA-384 or SHA-512, either of a
 * file's contents or of a string's UTF-8 bytes. The public methods hashFile and hashString switch
 * on the chosen enum member and forward to one private helper per algorithm and input kind. Each
 * helper computes the raw digest with the framework class and turns every byte into two hex
 * characters. On any exception a helper returns the fixed text "Could Not Hash File" instead of
 * throwing, so callers must compare the result against that text to detect failure.
 */
using System.Security.Cryptography;
using System.IO;

namespace TIME.Tools.FileTools
{
    public class Hash
    {
        /// <summary>
        /// Selects the digest; each member maps to one file helper and one string helper in the
        /// switches below.
        /// </summary>
        public enum hashTypeToUse
        {
            MD5,
            SHA1,
            SHA256,
            SHA384,
            SHA512
        }

        /// <summary>
        /// Dispatches on hashToUse. The hex result is twice the digest size in characters: 32 for
        /// MD5, 40 for SHA1, 64 for SHA256, 96 for SHA384 and 128 for SHA512.
        /// </summary>
        public static string hashFile(string fileName, hashTypeToUse hashToUse)
        {
            switch (hashToUse)
            {
                case hashTypeToUse.MD5:
                    return md5Hash(fileName);
                case hashTypeToUse.SHA1:
                    return sha1Hash(fileName);
                case hashTypeToUse.SHA256:
                    return sha256Hash(fileName);
                case hashTypeToUse.SHA384:
                    return sha384Hash(fileName);
                case hashTypeToUse.SHA512:
                    return sha512Hash(fileName);
                default:
                    // Reached only for a value outside the five defined members, such as a cast
                    // integer; unlike the helpers, this throws rather than returning the failure
                    // text.
                    throw new System.Exception("Not a recognised Hash Method");
            }
        }
        /// <summary>
        /// Same dispatch as hashFile, but over the string's UTF-8 encoding, so the same text always
        /// gives the same digest whatever the platform code page.
        /// </summary>
        public static string hashString(string stringToHash, hashTypeToUse hashToUse)
        {
            switch (hashToUse)
            {
                case hashTypeToUse.MD5:
                    return md5HashString(stringToHash);
                case hashTypeToUse.SHA1:
                    return sha1HashString(stringToHash);
                case hashTypeToUse.SHA256:
                    return sha256HashString(stringToHash);
                case hashTypeToUse.SHA384:
                    return sha384HashString(stringToHash);
                case hashTypeToUse.SHA512:
                    return sha512HashString(stringToHash);
                default:
                    throw new System.Exception("Not a recognised Hash Method");
            }
        }

        private static string md5Hash(string fileName)
        {
            try
            {
                // FileMode.Open fails when the file is missing, and the two-argument constructor
                // asks for read and write access. Either failure lands in the catch below and
                // returns the failure text.
                using (FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
                {
                    MD5 md5 = new MD5CryptoServiceProvider();
                    string hash = "";
                    // ComputeHash reads from the stream's current position to its end; a freshly
                    // opened stream starts at byte 0, so the whole file is hashed.
                    byte[] retVal = md5.ComputeHash(file);
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        // Format x2 writes each byte as two lowercase hex digits with a leading
                        // zero, e.g. 10 becomes 0a and 255 becomes ff, which keeps the output
                        // length fixed.
                        hash = hash + string.Format("{0:x2}", retVal[i]);
                    }
                    file.Close();
                    return hash;
                }
            }
            catch
            {
                // Any failure, such as a missing file, denied access or a read error, yields this
                // text rather than an exception.
                return "Could Not Hash File";
            }
        }
        private static string md5HashString(string inString)
        {
            try
            {
                // UTF8.GetBytes throws on a null string; that also ends in the catch and its
                // failure text.
                byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(inString);
                byte[] hashArray = new byte[32];
                MD5 md5 = new MD5CryptoServiceProvider();

                string hash = "";
                hashArray = md5.ComputeHash(inputArray);

                for (int i = 0; i < hashArray.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", hashArray[i]);
                }
                return hash;
            }
            catch
            {
                // A failure here returns the same text as the file helpers.
                return "Could Not Hash File";
            }
        }

        private static string sha1Hash(string fileName)
        {
            try
            {
                using (FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
                {
                    // The SHA1 digest is 20 bytes, so the loop below emits 40 hex characters.
                    SHA1Managed sha1 = new SHA1Managed();
                    string hash = "";
                    byte[] retVal = sha1.ComputeHash(file);
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        hash = hash + string.Format("{0:x2}", retVal[i]);
                    }
                    file.Close();
                    return hash;
                }
            }
            catch
            {
                return "Could Not Hash File";
            }
        }
        private static string sha1HashString(string inString)
        {
            try
            {
                byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(inString);
                byte[] hashArray = new byte[32];
                // A new hasher is created on each call, so concurrent calls share no hasher state.
                SHA1Managed sha1 = new SHA1Managed();
                string hash = "";
                hashArray = sha1.ComputeHash(inputArray);

                for (int i = 0; i < hashArray.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", hashArray[i]);
                }
                return hash;
            }
            catch
            {
                return "Could Not Hash File";
            }
        }


        private static string sha256Hash(string fileName)
        {
            try
            {
                using (FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
                {
                    // The SHA256 digest is 32 bytes, giving 64 hex characters.
                    SHA256 sha256 = new SHA256Managed();
                    string hash = "";
                    byte[] retVal = sha256.ComputeHash(file);
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        hash = hash + string.Format("{0:x2}", retVal[i]);
                    }
                    file.Close();
                    return hash;
                }
            }
            catch
            {
                return "Could Not Hash File";
            }
        }
        private static string sha256HashString(string inString)
        {
            try
            {
                byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(inString);
                byte[] hashArray = new byte[32];
                SHA256 sha256 = new SHA256Managed();
                string hash = "";
                hashArray = sha256.ComputeHash(inputArray);

                for (int i = 0; i < hashArray.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", hashArray[i]);
                }
                return hash;
            }
            catch
            {
                return "Could Not Hash File";
            }
        }

        private static string sha384Hash(string fileName)
        {
            try
            {
                FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                SHA384 sha384 = new SHA384Managed();
                string hash = "";
                // The SHA384 digest is 48 bytes, giving 96 hex characters.
                byte[] retVal = sha384.ComputeHash(file);
                for (int i = 0; i < retVal.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", retVal[i]);
                }
                file.Close();
                return hash;
            }
            catch
            {
                return "Could Not Hash File";
            }
        }
        private static string sha384HashString(string inString)
        {
            try
            {
                byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(inString);
                byte[] hashArray = new byte[32];
                SHA384 sha384 = new SHA384Managed();
                string hash = "";
                // The loop below runs over the returned digest's own length, which is 48 bytes for
                // SHA384.
                hashArray = sha384.ComputeHash(inputArray);

                for (int i = 0; i < hashArray.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", hashArray[i]);
                }
                return hash;
            }
            catch
            {
                return "Could Not Hash File";
            }
        }

        private static string sha512Hash(string fileName)
        {
            try
            {
                FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                SHA512 sha512 = new SHA512Managed();
                string hash = "";
                // The SHA512 digest is 64 bytes, giving 128 hex characters.
                byte[] retVal = sha512.ComputeHash(file);
                for (int i = 0; i < retVal.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", retVal[i]);
                }
                file.Close();
                return hash;
            }
            catch
            {
                return "Could Not Hash File";
            }
        }
        private static string sha512HashString(string inString)
        {
            try
            {
                byte[] inputArray = System.Text.Encoding.UTF8.GetBytes(inString);
                byte[] hashArray = new byte[32];
                SHA512 sha512 = new SHA512Managed();
                string hash = "";
                // The returned digest is 64 bytes, so the string result is 128 hex characters.
                hashArray = sha512.ComputeHash(inputArray);

                for (int i = 0; i < hashArray.Length; i++)
                {
                    hash = hash + string.Format("{0:x2}", hashArray[i]);
                }
                return hash;
            }
            catch
            {
                return "Could Not Hash File";
            }
        }
    }
}
