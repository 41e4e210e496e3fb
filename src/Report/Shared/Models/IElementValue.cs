/*
 * Declares a typed element value that raises ValueChanged, is read and written as an object and
 * can be cloned; ValueType names the kind of data it carries.
 */
using System;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public interface IElementValue
    {
        event EventHandler ValueChanged;
        ValueType ValueType { get;}
        object GetValue();
        void SetValue(object value);
        IElementValue Clone();
    }

	/// <summary>
	/// 表示代表元素值的数据类型
	/// </summary>
	public enum ValueType
    {
        String,
        Integer,
        Float,
        Datetime,
        FileImage,
        BufferImage,
        ImageList,
		StringList,
		CommentString,
		CommentStringList
    }
}
