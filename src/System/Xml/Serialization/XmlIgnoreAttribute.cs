using System;

namespace System.Xml.Serialization
{
    /// <summary>
    /// 编写我们自己的特性。由于.net Core里没有 System.Xml.Serialization.XmlIgnoreAttribute,所以，我写了个空的XmlIgnoreAttribute.
    /// 有些Submessage 继承了Xml Serialization, 上面有XmlIgnore,如果不加这个的xml Ignore 会编译出错
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class XmlIgnoreAttribute : Attribute
    {
        /// <summary>
        /// Carries no behaviour; it exists so that [XmlIgnore] on shared message types still
        /// compiles where the framework type is absent.
        /// </summary>
        public XmlIgnoreAttribute() : base() { }
    }
}
