/*
 * Describes a scoring item together with the evaluators who agreed or disagreed with its rating,
 * and defines the evaluator message nested inside it. ScoreItemMessage writes its id and name as
 * strings, its qualified state as an integer, and two list elements holding EvaluatorMessage
 * instances. EvaluatorMessage writes an id, a name and an integer ability level. Each class is
 * read back through its own Convert, which checks the tag and calls a private constructor.
 * ScoreItemMessage's constructor runs EvaluatorMessage.Convert over each list entry, so nested
 * evaluators are rebuilt the same way.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 评分项
    /// </summary>
    public class ScoreItemMessage : DictionaryMessage
    {
        /// <summary>
        /// 评分项Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 评分项名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否合格
        /// </summary>
        public QualifiedState IsQualified { get; set; }
        /// <summary>
        /// 同意他人评分的人员
        /// </summary>
        public List<EvaluatorMessage> AgreeEvaluators { get; set; }
        /// <summary>
        /// 不同意他人评分的人员
        /// </summary>
        public List<EvaluatorMessage> DisAgreeEvaluators { get; set; }
        /// <summary>
        /// 评分项
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="isQualified"></param>
        /// <param name="agreeEvaluators"></param>
        /// <param name="disAgreeEvaluators"></param>
        public ScoreItemMessage(string id, string name, QualifiedState isQualified, List<EvaluatorMessage> agreeEvaluators, List<EvaluatorMessage> disAgreeEvaluators) : base(TeachingTags.ScoreItemMessage)
        {
            Id = id;
            Name = name;
            IsQualified = isQualified;
            AgreeEvaluators = agreeEvaluators;
            DisAgreeEvaluators = disAgreeEvaluators;
            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.Name, new StringElement(Name));
            // The QualifiedState value is sent as its integer value and is cast back when read.
            AddMessage(TeachingTags.IsQualified, new IntegerElement((int)IsQualified));
            var agreeEvaluatorsMessage = new ListElement();
            // agreeEvaluators must not be null, because it is enumerated directly. An empty list
            // gives an empty AgreeEvaluators element.
            foreach (var evaluatorMessage in agreeEvaluators)
            {
                agreeEvaluatorsMessage.AddMessage(evaluatorMessage);
            }
            AddMessage(TeachingTags.AgreeEvaluators, agreeEvaluatorsMessage);
            var disAgreeEvaluatorsMessage = new ListElement();
            // disAgreeEvaluators may be null, because a null is replaced by an empty list for
            // writing. In that case the element is an empty list while the DisAgreeEvaluators
            // property stays null. After a round trip through Convert, the property becomes an
            // empty list instead of null.
            foreach (var evaluatorMessage in disAgreeEvaluators ?? new List<EvaluatorMessage>())
            {
                disAgreeEvaluatorsMessage.AddMessage(evaluatorMessage);
            }
            AddMessage(TeachingTags.DisAgreeEvaluators, disAgreeEvaluatorsMessage);
        }

        #region 反向转换支持.

        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private ScoreItemMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
            Name = GetElement<StringElement>(TeachingTags.Name).Value;
            // Casting an integer to an enum accepts any value. A number with no matching
            // QualifiedState member becomes an undefined enum value rather than an error.
            IsQualified = (QualifiedState)GetElement<IntegerElement>(TeachingTags.IsQualified).Value;
            // Entries whose tag is not EvaluatorMessage come out as null items in both lists,
            // because EvaluatorMessage.Convert returns null for them.
            AgreeEvaluators = GetElement<ListElement>(TeachingTags.AgreeEvaluators).Value.Select(EvaluatorMessage.Convert).ToList();
            DisAgreeEvaluators = GetElement<ListElement>(TeachingTags.DisAgreeEvaluators).Value.Select(EvaluatorMessage.Convert).ToList();
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static ScoreItemMessage Convert(Message message)
        {
            if (message.Tag != TeachingTags.ScoreItemMessage)
            {
                return null;
            }
            return new ScoreItemMessage(message);
        }

        #endregion
    }

    /// <summary>
    /// 评分人员
    /// </summary>
    public class EvaluatorMessage : DictionaryMessage
    {
        /// <summary>
        /// 评分人员的Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 评分人员的姓名
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// 评分人员对应的层级
        /// </summary>
        public int EvaluateAbility { get; set; }

        /// <summary>
        /// 评分人员
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="evaluateAbility"></param>
        public EvaluatorMessage(string id, string name, int evaluateAbility) : base(TeachingTags.EvaluatorMessage)
        {
            Id = id;
            Name = name;
            EvaluateAbility = evaluateAbility;
            AddMessage(TeachingTags.Id, new StringElement(Id));
            AddMessage(TeachingTags.Name, new StringElement(Name));
            // EvaluateAbility is written as a plain integer, and this class places no range on it.
            AddMessage(TeachingTags.EvaluateAbility, new IntegerElement(EvaluateAbility));
        }
        
        #region 反向转换支持.

        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private EvaluatorMessage(Message message) : base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.Id).Value;
            Name = GetElement<StringElement>(TeachingTags.Name).Value;
            EvaluateAbility = GetElement<IntegerElement>(TeachingTags.EvaluateAbility).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static EvaluatorMessage Convert(Message message)
        {
            // Returns null for other tags; this is how a mismatched entry inside a
            // ScoreItemMessage evaluator list becomes a null item.
            if (message.Tag != TeachingTags.EvaluatorMessage)
            {
                return null;
            }
            return new EvaluatorMessage(message);
        }

        #endregion
    }
}
