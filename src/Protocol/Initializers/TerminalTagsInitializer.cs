/*
 * Prepares the message tags for the terminal side: thirteen tag classes are initialized, then
 * RegisterTags reads their static MessageTag-typed property values by reflection and registers the
 * non-null ones. A static flag means the sequence runs only once, unless a step throws.
 */
using System;
using System.Reflection;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Initializers
{
    internal class TerminalTagsInitializer
    {
        #region 私有字段

        private static bool _initialized;

        #endregion
        #region 内部方法

        internal static void Initialize()
        {
            if (!_initialized)
            {
                CommandWriteLogTags.InitializeTags();
                CommonTags.InitializeTags();
                UpgradeTags.InitializeTags();
                LoginTags.InitializeTags();
                StorageTags.InitializeTags();
                TerminalVideoTags.InitializeTags();
                TerminalTags.InitializeTags();
                WorkOrderTags.InitializeTags();
                ReportTags.InitializeTags();
                AfterSalesTags.InitializeTags();
                LiveVideoTags.InitializeTags();
                AssignTerminalTags.InitializeTags();
                TerminalTeachingTags.InitializeTags();
                // Placed after the InitializeTags calls, since RegisterTags sees only the values
                // present at this point and skips nulls.
                RegisterTags();
                _initialized = true;
            }
        }

        #endregion

        #region 私有方法

        private static void RegisterTags()
        {
            // The tag classes whose static properties are scanned; each class initialized above
            // needs to appear here, otherwise its tags are initialized but not registered.
            Type[] types = new[] { typeof(CommandWriteLogTags), typeof(UpgradeTags), typeof(CommonTags), typeof(LoginTags), typeof(StorageTags), typeof(TerminalVideoTags),
                typeof(TerminalTags), typeof(WorkOrderTags), typeof(ReportTags), typeof(AfterSalesTags), typeof(LiveVideoTags), typeof(AfterSalesTags), typeof(AssignTerminalTags) ,
                typeof(TerminalTeachingTags)};
            foreach (var type in types)
            {
                var properties = type.GetRuntimeProperties();
                foreach (var property in properties)
                {
                    // Matches properties declared as MessageTag or as a subclass of it; a property
                    // typed as, for example, int is passed over without being read.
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
