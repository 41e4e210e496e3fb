/*
 * One account detail, tagged with its AccountItemType and holding an untyped value that callers
 * read back through GetValue<T>.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class AccountDetailItem
    {
        private readonly object _value;

        public AccountDetailItem(AccountItemType accountItemType, object value)
        {
            _value = value;
            AccountItemType = accountItemType;
        }

        public AccountItemType AccountItemType { get; }

        /// <summary>
        /// Any type mismatch gives default(T): a stored int 5 gives 5 as int, null as string, and 0
        /// as long.
        /// </summary>
        public T GetValue<T>()
        {
            if (_value is T)
            {
                return (T) _value;
            }
            return default(T);
        }
    }
}
