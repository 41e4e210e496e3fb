/*
 * Answer to the visitor account lookup, holding one user name stored under the AccountTags.Name
 * key. Convert returns null for any message whose tag is not FindAvailableVisitorAccountResult;
 * otherwise the private constructor reads the name back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class FindAvailableVisitorAccountResult : DictionaryMessage
    {
        public string UserName {get;}

        public FindAvailableVisitorAccountResult(string userName) : base(AccountTags.FindAvailableVisitorAccountResult)
        {
            UserName = userName;
            
            AddMessage(AccountTags.Name,new StringElement(UserName));
        }

        private FindAvailableVisitorAccountResult(Message message):base(message)
        {
            UserName = GetElement<StringElement>(AccountTags.Name).Value;
        }

        public static FindAvailableVisitorAccountResult Convert(Message message)
        {
            if (message.Tag == AccountTags.FindAvailableVisitorAccountResult)
            {
                return new FindAvailableVisitorAccountResult(message);
            }

            return null;
        }
    }
}
