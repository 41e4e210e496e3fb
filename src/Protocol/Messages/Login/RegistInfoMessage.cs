/*
 * Holds a full registration record (id, creation time, credentials, names, phone, e-mail and
 * certification id) as tagged elements of one message, so it can be nested inside another message
 * such as a registration request. Building stores each value both as a property and as an element,
 * and decoding reads every element back by tag. Its Convert differs from the other login messages
 * by catching any failure during decoding, logging it and returning null.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    class RegistInfoMessage : DictionaryMessage
    {
        public string Id { get; }
        public DateTime CreateTime { get; }
        public string Name { get; }
        public string Password { get; }
        public string LastName { get; }
        public string FirstName { get; }
        public string Phone { get; }
        public string Email { get; }
        public string CertificationId { get; }

        /// <summary>
        /// lastName comes before firstName in this parameter list, so callers passing them
        /// positionally must keep that order.
        /// </summary>
        public RegistInfoMessage(string id, string name, string password, string lastName, string firstName, string phone, string email, DateTime createTime,string certificationId)
            : base(LoginTags.RegistInfo)
        {
            Id = id;
            CreateTime = createTime;

            AddMessage(LoginTags.AccountId, new StringElement(id));
            AddMessage(LoginTags.CreateTime, new DateTimeElement(createTime));

            Name = name;
            Password = password;
            LastName = lastName;
            FirstName = firstName;
            Phone = phone;
            CertificationId = certificationId;
            Email = email;

            AddMessage(LoginTags.UserName, new StringElement(name));
            AddMessage(LoginTags.UserPassword, new StringElement(password));
            AddMessage(LoginTags.LastName, new StringElement(lastName));
            AddMessage(LoginTags.FirstName, new StringElement(firstName));
            AddMessage(LoginTags.Phone, new StringElement(phone));
            AddMessage(LoginTags.CertificationId, new StringElement(CertificationId));
            AddMessage(LoginTags.Email, new StringElement(email));
        }

        /// <summary>
        /// Reads all nine elements by tag; any exception raised while reading them reaches the
        /// catch in Convert.
        /// </summary>
        private RegistInfoMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(LoginTags.AccountId).Value;
            CreateTime = GetElement<DateTimeElement>(LoginTags.CreateTime).Value;

            Name = GetElement<StringElement>(LoginTags.UserName).Value;
            Password = GetElement<StringElement>(LoginTags.UserPassword).Value;
            LastName = GetElement<StringElement>(LoginTags.LastName).Value;
            FirstName = GetElement<StringElement>(LoginTags.FirstName).Value;
            Phone = GetElement<StringElement>(LoginTags.Phone).Value;
            CertificationId = GetElement<StringElement>(LoginTags.CertificationId).Value;

            Email = GetElement<StringElement>(LoginTags.Email).Value;
        }

        /// <summary>
        /// Returns null in three cases: a different tag, an exception while decoding, or a null
        /// message, since reading message.Tag then throws inside the try.
        /// </summary>
        public static new RegistInfoMessage Convert(Message message)
        {
            try
            {
                if (message.Tag != LoginTags.RegistInfo)
                {
                    return null;
                }

                return new RegistInfoMessage(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("The message is not a {0}, error:{1}", nameof(RegistInfoMessage), ex));
            }

            return null;
        }
    }
}
