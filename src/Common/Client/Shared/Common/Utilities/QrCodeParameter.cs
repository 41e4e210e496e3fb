using System.Collections.Generic;
using Alsaren.IUS.Common.Utilities;
using Newtonsoft.Json;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    /// <summary>
    /// The items a QR code carries, written as one JSON object; encrypted items hold their value
    /// DES-encrypted (base64).
    /// </summary>
    public class QrCodeParameter
    {
        private readonly Dictionary<string, string> _items = new Dictionary<string, string>();

        public void AddItem(string key, string value)
        {
            _items[key] = value;
        }

        public void AddEncryptItem(string key, string value)
        {
            _items[key] = DesBuilder.Encrypt(value ?? string.Empty);
        }

        public string SerializeToString()
        {
            return JsonConvert.SerializeObject(_items);
        }
    }
}
