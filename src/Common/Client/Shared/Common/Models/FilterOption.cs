namespace Alsaren.miviVel.Common.Client.Shared.Common.Models
{
    /// <summary>
    /// An option of a filter list wrapping its data; the subclass tells the text it shows.
    /// </summary>
    public abstract class FilterOption<T>
    {
        public T Data { get; }

        public abstract string Description { get; }

        protected FilterOption(T data)
        {
            Data = data;
        }
    }
}
