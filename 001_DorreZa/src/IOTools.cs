/*
 * Static helpers that build a Hashtable or a string Dictionary from alternating key and value
 * arguments, read and write whole files as UTF-8 text, and return Unity's device identifier. The
 * read helpers raise an IOException when the file is missing. The write helpers create the file or
 * overwrite it. In every helper the catch rethrows the IOException, so callers still receive it.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Tools about IO operate and stream.
/// </summary>
public static class IOTools
{
    //创建参数哈希表
    public static Hashtable CreateHash(params object[] parmList)
    {
        Hashtable table = new Hashtable();
        // Arguments are consumed in pairs: CreateHash("id", 5, "name", "a") gives {"id": 5,
        // "name": "a"}. An odd count indexes past the end of the array, and a repeated key makes
        // Add throw.
        for (int i = 0; i < parmList.Length; i += 2)
        {
            table.Add(parmList[i].ToString(), parmList[i+1]);
        }
        return table;
    }

    public static Dictionary<string, string> CreateDictionary(params object[] parmList)
    {
        Dictionary<string, string> table = new Dictionary<string, string>();
        for (int i = 0; i < parmList.Length; i += 2)
        {
            // Values also pass through ToString here, so a null value throws, whereas CreateHash
            // stores the value as it is.
            table.Add(parmList[i].ToString(), parmList[i + 1].ToString());
        }
        return table;
    }

    /// <summary>
    /// Reads the string from file.
    /// </summary>
    /// <returns>The string from file.</returns>
    /// <param name="path">Path.</param>
    public static string ReadStringFromFile(string path)
    {
        try
        {
            // The existence check raises an IOException for a missing file before any stream is
            // opened.
            if(!File.Exists(path))
                throw new IOException("File not exists!");

            using(FileStream fs= new FileStream(path, FileMode.Open))
            {
                // The whole file is decoded as UTF-8 in a single ReadToEnd.
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                string text = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                fs.Close();
                fs.Dispose();
                return text;
            }
        }
        catch (IOException e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Goes through the same steps as ReadStringFromFile and returns the text exactly as it was
    /// read.
    /// </summary>
    public static string ReadDecryptStringFromFile(string path)
    {
        try
        {
            if (!File.Exists(path))
                throw new IOException("File not exists!");

            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                string text = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                fs.Close();
                fs.Dispose();
                return text;
            }
        }
        catch (IOException e)
        {
            throw e;
        }
    }


    public static void WriteEncryptStringToFile(string path, string text)
    {
        try
        {
            // FileMode.Create truncates an existing file, so the previous contents are replaced.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                // The string returned by MyEncrypt.Encrypt is written, not the original text.
                sw.Write(MyEncrypt.Encrypt(text));
                sw.Flush();
                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
            }
        }
            catch (IOException e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Writes the string to file.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="text">Text.</param>
    public static void WriteStringToFile(string path, string text)
    {
        try
        {
            // An existing file is overwritten and not appended to.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                sw.Write(text);
                sw.Flush();
                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
            }
        }
        catch (IOException e)
        {
            throw e;
        }
    }

    public static string GetDeviceID()
    {
        // Returns Unity's SystemInfo.deviceUniqueIdentifier.
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }
}
