/*
 * Image value held as a raw byte array; Clone passes the same array instance to the copy, so the
 * bytes are shared and not duplicated.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
    public class BufferImageValue : ImageElementValue<byte[]>
    {
        #region 构造函数

        public BufferImageValue(byte[] value) : base(value)
        {
            ValueType = ValueType.BufferImage;
        }

        #endregion

        #region Override

        public override IElementValue Clone()
        {
            return new BufferImageValue(Value);
        }
        /// <summary>
        /// Array == compares references, so assigning a different array with identical bytes still
        /// counts as a change and raises ValueChanged.
        /// </summary>
        protected override bool ValueEquals(byte[] value)
        {
            return value == Value;
        }

        protected override byte[] ConvertValue(object value)
        {
            return (byte[])value;
        }
        #endregion
    }
}
