/*
 * Parses file tokens of the form "url/fileName" into their two parts, and ToString joins them back
 * with '/'.
 */
using System;
using System.IO;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Utilities;


namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class FileToken
    {
        public string Url { get; }

        public string FileName { get; }

        public FileToken(string fileToken)
        {
            // The token must contain exactly one '/'. For example, "abc/x.png" gives Url "abc" and
            // FileName "x.png", while "a/b/c" or a token with no slash throws
            // InvalidDataException.
            var tokenPart = fileToken.Split('/');
            if (tokenPart.Length == 2)
            {
                Url = tokenPart[0];
                FileName = tokenPart[1];
            }
            else
            {
                throw new InvalidDataException("Wrong file token format");
            }
        }

        public override string ToString()
        {
            return string.Format("{0}/{1}", Url, FileName);
        }
    }
}
