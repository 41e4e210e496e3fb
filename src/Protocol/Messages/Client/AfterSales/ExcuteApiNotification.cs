/*
 * Notification carrying a path string and two integers, Arg and Loops, each stored as a property
 * and encoded under its own tag. The private constructor reads the three tags back with the
 * matching element types. Convert returns null for any tag other than ExcuteApiNotification.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class ExcuteApiNotification : DictionaryMessage
    { 
        public string Path { get; }
        public int Arg { get; }
        public int Loops { get; }

        public ExcuteApiNotification(string path, int arg, int loops)
            : base(AfterSalesTags.ExcuteApiNotification)
        {
            Path = path;
            AddMessage(AfterSalesTags.Path, new StringElement(Path));

            Arg = arg;
            AddMessage(AfterSalesTags.Arg, new IntegerElement(Arg));

            Loops = loops;
            AddMessage(AfterSalesTags.Loops, new IntegerElement(Loops));
        }

        private ExcuteApiNotification(Message message)
            : base(message)
        {
            Path = GetElement<StringElement>(AfterSalesTags.Path).Value;
            // Arg and Loops must be read as IntegerElement and Path as StringElement, matching the
            // element types the sending constructor wrote.
            Arg = GetElement<IntegerElement>(AfterSalesTags.Arg).Value;
            Loops = GetElement<IntegerElement>(AfterSalesTags.Loops).Value;
        }

        public static ExcuteApiNotification Convert(Message message)
        {
            return message.Tag == AfterSalesTags.ExcuteApiNotification ? new ExcuteApiNotification(message) : null;
        }
    }
}
