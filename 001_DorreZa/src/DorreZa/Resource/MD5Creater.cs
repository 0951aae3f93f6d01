/*
 * Computes the MD5 hash of a file, opened read-only with shared read access. It returns the hash
 * as uppercase hexadecimal byte pairs separated by hyphens.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace DorreZa.Resource
{
	public class MD5Creater
	{
        public static string GenerateMd5Code(string filePathName)
        {
            using MD5CryptoServiceProvider m5 = new MD5CryptoServiceProvider();
            using FileStream file = new FileStream(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] md5Hash = m5.ComputeHash(file);
            // BitConverter.ToString gives 16 hyphen-joined pairs for the 16-byte hash.
            string md5_str = System.BitConverter.ToString(md5Hash);
            file.Close();
            return md5_str;
        }

    }
}
