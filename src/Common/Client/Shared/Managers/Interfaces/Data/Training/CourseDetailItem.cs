namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// One changed detail of a course and its new value.
    /// </summary>
    public class CourseDetailItem
    {
        private readonly object _value;

        public CourseDetailItemType CourseDetailItemType { get; }

        public CourseDetailItem(CourseDetailItemType courseDetailItemType, object value)
        {
            CourseDetailItemType = courseDetailItemType;
            _value = value;
        }

        public T GetValue<T>()
        {
            return (T)_value;
        }
    }
}
