/*
 * Prepares the tag set of the after-sales client: five tag classes get InitializeTags, then their
 * static MessageTag properties are registered through MessageTag.RegisterTag, and a static flag
 * keeps the work from running again.
 */
using System;
using System.Reflection;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Initializers
{
    internal class AfterSalesClientTagsInitializer
    {
        #region 私有字段

        private static bool _initialized;

        #endregion
        #region 内部方法

        internal static void Initialize()
        {
            if (!_initialized)
            {
                AfterSalesTags.InitializeTags();
                AccountTags.InitializeTags();
                CommonTags.InitializeTags();
                LoginTags.InitializeTags();
                StorageTags.InitializeTags();
                RegisterTags();
                _initialized = true;
            }
        }

        #endregion

        #region 私有方法

        private static void RegisterTags()
        {
            // Names the same five classes initialized above; a class left out of this array would
            // have its tags initialized but never registered.
            Type[] types = new[] { typeof(AfterSalesTags), typeof(AccountTags), typeof(CommonTags), typeof(LoginTags), typeof(StorageTags) };
            foreach (var type in types)
            {
                var properties = type.GetRuntimeProperties();
                foreach (var property in properties)
                {
                    // Accepts properties declared as MessageTag or as a subclass of it; a property
                    // of any other type, such as a string, is ignored.
                    if (property.PropertyType.GetTypeInfo().IsSubclassOf(typeof(MessageTag)) || property.PropertyType == typeof(MessageTag))
                    {
                        var messageTag = property.GetValue(null) as MessageTag;
                        if (messageTag != null)
                        {
                            MessageTag.RegisterTag(messageTag);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
