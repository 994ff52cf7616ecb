/*
 * String helpers for MD5 hashing, zero padding and thousands grouping.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class StringExtensions {

    public static string MD5(this string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte digest gives 32
            // characters.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }



    public static string ZeroPadLeft(this string target, int count)
    {
        // Prepends zeros until count is reached, so "7" with 3 gives "007"; longer strings return
        // unchanged.
        while (target.Length<count)
        {
            target = "0" + target;
        }

        return target;
    }

    public static string ThousandSeperate(this int target)
    {
        // Uses the current culture's group separator and no decimals, for example 1234567 as
        // "1,234,567" under an English culture.
        return string.Format("{0:#,0}", target);
    }

    public static string ThousandSeperate(this float target)
    {
        return string.Format("{0:#,0}", target);
    }

}
