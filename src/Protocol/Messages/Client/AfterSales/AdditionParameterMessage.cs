/*
 * Carries one name, type and value as three string elements, each under its own tag. The public
 * constructor stores each value and writes it into the dictionary, and the private constructor
 * reads the same three tags back. Convert returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class AdditionParameterMessage : DictionaryMessage
    {
        public string ParameterName { get; }
        public string ParameterType { get; }
        public string ParameterValue { get; }

        public AdditionParameterMessage(string name, string type, string value)
            : base(AfterSalesTags.AdditionParameterMessage)
        {
            // Each property is set together with its element, so the object's fields and the
            // encoded dictionary hold the same strings.
            ParameterName = name;
            AddMessage(AfterSalesTags.ParameterName, new StringElement(ParameterName));

            ParameterType = type;
            AddMessage(AfterSalesTags.ParameterType, new StringElement(ParameterType));

            ParameterValue = value;
            AddMessage(AfterSalesTags.ParameterValue, new StringElement(ParameterValue));
        }

        private AdditionParameterMessage(Message message)
            : base(message)
        {
            ParameterName = GetElement<StringElement>(AfterSalesTags.ParameterName).Value;
            ParameterType = GetElement<StringElement>(AfterSalesTags.ParameterType).Value;
            ParameterValue = GetElement<StringElement>(AfterSalesTags.ParameterValue).Value;
        }

        public static AdditionParameterMessage Convert(Message message)
        {
            return message.Tag == AfterSalesTags.AdditionParameterMessage ? new AdditionParameterMessage(message) : null;
        }
    }
}
