using System;
using System.Security.Cryptography;
using System.Text;

namespace DrateFen.Utils
{
    /// <summary>
    /// One-way password encryption. The same text always gives the same value, so a stored
    /// password is checked by encrypting the one typed in.
    /// </summary>
    public static class Encrypt
    {
        public static string encryptPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
        }
    }
}
