/*
 * Brings the admin-side message tags into a usable state: Initialize calls InitializeTags on each
 * listed tag class, then RegisterTags walks those classes by reflection and hands every non-null
 * static property value typed as MessageTag, or a subclass of it, to MessageTag.RegisterTag. A
 * static flag makes later calls return at once.
 */
using System;
using System.Reflection;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Initializers
{
    internal class AdminTagsInitializer
    {
        #region 私有字段

        /// <summary>
        /// Set only after every step has finished, so if any InitializeTags or registration call
        /// throws, the flag stays false and the next Initialize call reruns the whole sequence.
        /// </summary>
        private static bool _initialized;

        #endregion
        #region 内部方法

        internal static void Initialize()
        {
            if (!_initialized)
            {
                // These calls run before RegisterTags because RegisterTags reads the static
                // property values as they are at that moment and skips any that are still null.
                CommandWriteLogTags.InitializeTags();
                CommonTags.InitializeTags();
                LoginTags.InitializeTags();
                AdminTags.InitializeTags();
                AccountTags.InitializeTags();
                RemedicalTags.InitializeTags();
                ReportTags.InitializeTags();
                TrainingTags.InitializeTags();
                AssignTerminalTags.InitializeTags();
                StorageTags.InitializeTags();
                APITags.InitializeTags();
                RegisterTags();
                _initialized = true;
            }
        }

        #endregion

        #region 私有方法

        private static void RegisterTags()
        {
            Type[] types = new[]
            {
                typeof(CommandWriteLogTags), typeof(CommonTags), typeof(LoginTags),
                typeof(AdminTags), typeof(AccountTags), typeof(RemedicalTags), typeof(ReportTags), 
                typeof(TrainingTags), typeof(AssignTerminalTags), typeof(StorageTags), typeof(APITags)
            };

            foreach (var type in types)
            {
                var properties = type.GetRuntimeProperties();
                foreach (var property in properties)
                {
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
