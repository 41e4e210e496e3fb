/*
 * Prepares the message tags a client build uses, in two phases that must stay in this order:
 * Initialize first calls InitializeTags on two dozen tag classes, then RegisterTags collects their
 * static MessageTag property values by reflection and passes each non-null one to
 * MessageTag.RegisterTag. The static _initialized flag turns repeat calls into no-ops, and it is
 * set last, so a failure part-way leaves it false and the next call starts over.
 */
using System;
using System.Reflection;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Initializers
{
    internal class ClientTagsInitializer
    {
        #region 私有字段

        /// <summary>
        /// Static, so one once-only guard is shared by all callers in the process rather than kept
        /// per instance.
        /// </summary>
        private static bool _initialized;

        #endregion
        #region 内部方法

        internal static void Initialize()
        {
            if (!_initialized)
            {
                CommandWriteLogTags.InitializeTags();
                AccountTags.InitializeTags();
                RemedicalTags.InitializeTags();
                TerminalTags.InitializeTags();
                ReportTags.InitializeTags();
                WorkOrderTags.InitializeTags();
                CommonTags.InitializeTags();
                LoginTags.InitializeTags();
                DisplayTags.InitializeTags();
                StorageTags.InitializeTags();
                ChatTags.InitializeTags();
                AddressBookTags.InitializeTags();
                LiveVideoTags.InitializeTags();
                AssignTerminalTags.InitializeTags();
                UpgradeTags.InitializeTags();
                RegisterAccountTags.InitializeTags();
                TrainingTags.InitializeTags();
                TimeTags.InitializeTags();
                VideoTags.InitializeTags();
                LiveTalkingTags.InitializeTags();
                AfterSalesTags.InitializeTags();
                ShareTags.InitializeTags();
                CarotidTags.InitializeTags();
                TeachingTags.InitializeTags();
                // Registration comes after all InitializeTags calls because a static property that
                // is still null when read is skipped, not registered.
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
                typeof(CommandWriteLogTags), typeof(AccountTags), typeof(RemedicalTags), typeof(TerminalTags),
                typeof(CommonTags), typeof(LoginTags), typeof(DisplayTags), typeof(StorageTags), typeof(ChatTags), 
                typeof(AddressBookTags), typeof(LiveVideoTags), typeof(UpgradeTags), typeof(DisplayTags), 
                typeof(WorkOrderTags), typeof(ReportTags), typeof(RegisterAccountTags), typeof(AssignTerminalTags),
                typeof(TrainingTags), typeof(TimeTags), typeof(VideoTags), typeof(LiveTalkingTags),
                typeof(AfterSalesTags), typeof(ShareTags), typeof(CarotidTags), typeof(TeachingTags)
            };

            foreach (var type in types)
            {
                // GetRuntimeProperties lists the properties declared on the type together with
                // inherited ones, public or not; only those typed as MessageTag get past the
                // filter below.
                var properties = type.GetRuntimeProperties();
                foreach (var property in properties)
                {
                    if (property.PropertyType.GetTypeInfo().IsSubclassOf(typeof(MessageTag)) || property.PropertyType == typeof(MessageTag))
                    {
                        // A null target reads the property as a static one; a null result is
                        // skipped rather than passed to RegisterTag.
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
