/*
 * Prepares the widest tag set, the one used on the server: Initialize runs InitializeTags on
 * thirty tag classes in a fixed sequence and then calls RegisterTags, which reflects over an array
 * of tag classes and registers each non-null static property typed as MessageTag or a subclass
 * with MessageTag.RegisterTag. Once the sequence has finished, the static flag makes later
 * Initialize calls return without doing any work; because the flag is written last, an exception
 * in any step leaves it false, so the next call retries everything.
 */
using System;
using System.Reflection;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Initializers
{
    internal class ServerTagsInitializer
    {
        #region 私有字段

        /// <summary>
        /// False until the first complete Initialize pass has finished.
        /// </summary>
        private static bool _initialized;

        #endregion
        #region 内部方法

        internal static void Initialize()
        {
            if (!_initialized)
            {
                CommandWriteLogTags.InitializeTags();
                LogTags.InitializeTags();
                CommonTags.InitializeTags();
                LoginTags.InitializeTags();
                AccountTags.InitializeTags();
                StorageTags.InitializeTags();
                ChatTags.InitializeTags();
                AddressBookTags.InitializeTags();
                AdminTags.InitializeTags();
                LiveVideoTags.InitializeTags();
                AssignTerminalTags.InitializeTags();
                TerminalVideoTags.InitializeTags();
                UpgradeTags.InitializeTags();
                RemedicalTags.InitializeTags();
                TerminalTags.InitializeTags();
                DisplayTags.InitializeTags();
                WorkOrderTags.InitializeTags();
                ReportTags.InitializeTags();
                AfterSalesTags.InitializeTags();
                RegisterAccountTags.InitializeTags();
                TrainingTags.InitializeTags();
                TimeTags.InitializeTags();
                APITags.InitializeTags();
                VideoTags.InitializeTags();
                LiveTalkingTags.InitializeTags();
                ShareTags.InitializeTags();
                StatisticsTags.InitializeTags();
                CarotidTags.InitializeTags();
                TeachingTags.InitializeTags();
                TerminalTeachingTags.InitializeTags();
                // Must follow the InitializeTags calls: RegisterTags reads the static property
                // values as they are at this moment, and any that are still null are skipped.
                RegisterTags();
                _initialized = true;
            }
        }

        #endregion

        #region 私有方法

        private static void RegisterTags()
        {
            // A tag class that is initialized above but missing from this array never reaches
            // MessageTag.RegisterTag, so a new class has to be added in both places.
            Type[] types = new[]
            {
                typeof(CommandWriteLogTags), typeof(LogTags), typeof(UpgradeTags),
                typeof(CommonTags), typeof(LoginTags), typeof(AccountTags), typeof(StorageTags), typeof(ChatTags), typeof(AddressBookTags), 
                typeof(AdminTags), typeof(TerminalVideoTags), typeof(AssignTerminalTags), typeof(LiveVideoTags), typeof(AccountTags),
                typeof(RemedicalTags), typeof(TerminalTags), typeof(DisplayTags), typeof(WorkOrderTags), typeof(ReportTags), typeof(AfterSalesTags), typeof(RegisterAccountTags),
                typeof(TrainingTags), typeof(TimeTags), typeof(APITags), typeof(VideoTags), typeof(LiveTalkingTags),
                typeof(ShareTags), typeof(StatisticsTags), typeof(CarotidTags), typeof(TeachingTags), typeof(TerminalTeachingTags)
            };

            foreach (var type in types)
            {
                var properties = type.GetRuntimeProperties();
                foreach (var property in properties)
                {
                    // IsSubclassOf returns false for MessageTag itself, which is why the
                    // exact-type comparison is also needed; together the two checks accept a
                    // property declared as MessageTag or as any class derived from it.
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
