/*
 * Caches four storage server URLs in static fields shared by every caller in the process. Each
 * getter asks the server through the passed client leaf only while its field is null or empty,
 * then reuses the stored value until ClearCachStorageUrl empties all four. A missing or empty
 * reply leaves the field unset, so the next call asks again. Chat and default URLs come from the
 * same request type but are cached in separate fields, so filling one leaves the other to be
 * fetched on its own first call.
 */
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using Alsaren.miviVel.Protocol.Messages.Client.Training;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    class StorageUrlHelper
    {
        /// <summary>
        /// Null (initial) or empty (after clearing) both mean "not fetched yet" to the getters.
        /// </summary>
        private static string _chatStorageServerUrl;
        private static string _courseStorageServerUrl;
        private static string _carotidStorageServerUrl;
        private static string _defaultStorageServerUrl;

        /// <summary>
        /// 取得ChatStorageServerUrl
        /// </summary>
        /// <param name="clientLeaf"></param>
        /// <returns></returns>
        public static string GetChatStorageServerUrl(ClientLeaf clientLeaf)
        {
            // A first call sends a request and stores ServerUrl. A second call returns that stored
            // string without touching the network, even if a different leaf is passed.
            if (string.IsNullOrEmpty(_chatStorageServerUrl))
            {
                var request = new GetStorageServerRequest();
                var response = GetStorageServerResult.Convert(clientLeaf.Send(request));
                if (response != null)
                {
                    _chatStorageServerUrl = response.ServerUrl;
                }
            }
            return _chatStorageServerUrl;
        }



        /// <summary>
        /// 取得GetCourseStorageServerUrl
        /// </summary>
        /// <param name="clientLeaf"></param>
        /// <returns></returns>
        public static string GetCourseStorageServerUrl(ClientLeaf clientLeaf)
        {
            if (string.IsNullOrEmpty(_courseStorageServerUrl))
            {
                var request = new GetCourseStorageServerRequest();
                var response = GetCourseStorageServerResult.Convert(clientLeaf.Send(request));
                if (response != null)
                {
                    _courseStorageServerUrl = response.ServerUrl;
                }
            }
            return _courseStorageServerUrl;
        }


        /// <summary>
        /// 取得GetCarotidStorageServerUrl
        /// </summary>
        /// <param name="clientLeaf"></param>
        /// <returns></returns>
        public static string GetCarotidStorageServerUrl(ClientLeaf clientLeaf)
        {
            if (string.IsNullOrEmpty(_carotidStorageServerUrl))
            {
                var request = new GetCarotidStorageUrlRequest();
                // Unlike the other getters, the raw reply is checked for null before Convert, so a
                // null reply from Send leaves the field as it was.
                var message = clientLeaf.Send(request);
                if (message != null)
                {
                    var response = GetCarotidStorageUrlResult.Convert(message);
                    if (response != null)
                    {
                        _carotidStorageServerUrl = response.StorageServerUrl;
                    }
                }
            }
            return _carotidStorageServerUrl;
        }


        /// <summary>
        /// 取得Default StorageServerUrl
        /// </summary>
        /// <param name="clientLeaf"></param>
        /// <returns></returns>
        public static string GetDefaultStorageServerUrl(ClientLeaf clientLeaf)
        {
            if (string.IsNullOrEmpty(_defaultStorageServerUrl))
            {
                // Same request as the chat getter, but its result is cached separately, so it
                // costs its own round trip the first time.
                var request = new GetStorageServerRequest();
                var response = GetStorageServerResult.Convert(clientLeaf.Send(request));
                if (response != null)
                {
                    _defaultStorageServerUrl = response.ServerUrl;
                }
            }
            return _defaultStorageServerUrl;
        }

        /// <summary>
        /// 清除StorageServerUrl
        /// </summary>
        public static void ClearCachStorageUrl()
        {
            // Empty rather than null still triggers a refetch. However, a getter whose fetch then
            // fails returns an empty string here instead of null.
            _chatStorageServerUrl = string.Empty;
            _courseStorageServerUrl = string.Empty;
            _carotidStorageServerUrl = string.Empty;
            _defaultStorageServerUrl = string.Empty;
        }
    }
}
