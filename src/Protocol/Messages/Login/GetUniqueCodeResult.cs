/*
 * Carries one unique code string back in reply, stored under the UniqueCode tag on build and read
 * from that tag on decode.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    class GetUniqueCodeResult : DictionaryMessage
    {
        /// <summary>
        /// The setter changes only this property: the element added in the constructor keeps the
        /// string it was built with.
        /// </summary>
        public string UniqueCode { get; set; }

        public GetUniqueCodeResult(string uniqueCode)
            : base(LoginTags.GetUniqueCodeResult)
        {
            UniqueCode = uniqueCode;

            AddMessage(LoginTags.UniqueCode, new StringElement(UniqueCode));
        }

        private GetUniqueCodeResult(Message message)
            : base(message)
        {
            UniqueCode = GetElement<StringElement>(LoginTags.UniqueCode).Value;
        }

        public new static GetUniqueCodeResult Convert(Message message)
        {
            if (message.Tag != LoginTags.GetUniqueCodeResult)
            {
                return null;
            }

            return new GetUniqueCodeResult(message);
        }
    }
}
