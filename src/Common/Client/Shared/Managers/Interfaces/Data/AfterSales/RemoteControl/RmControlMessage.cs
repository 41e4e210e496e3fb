/*
 * Base class for the remote-control messages exchanged with RootA, turned into bytes with one
 * shared BinaryFormatter through the ISerializable pattern. Each subclass overrides GetObjectData,
 * calls the base first, and adds a protected constructor that reads the same keys back. New
 * instances copy the sender account and message id from static defaults, so
 * SetDefaultSenderAccount and SetDefaultSenderMessageId must be called before messages are built.
 * Changing those defaults later does not affect messages that already exist. Parse and ToBytes are
 * the round trip, and the nested binder limits which types Parse will create.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl {
    /// <summary>
    /// 与 RootA 通讯的消息类
    /// </summary>
    [Serializable]
    public abstract class RmControlMessage : ISerializable
    {
        /// <summary>
        /// 新建实例时自动设置为本地账号
        /// </summary>
        private static string _defaultSenderAccount;

        /// <summary>
        /// 新建实例时自动设置为本地登录 MessageId
        /// </summary>
        private static string _defaultSenderMessageId ;

        /// <summary>
        /// 与 RootA 通讯的共享二进制格式化器
        /// </summary>
        private static readonly BinaryFormatter Formatter;

        /// <summary>
        /// 设置一个新的 RootA 远控连接请求的终端账号。
        /// </summary>
        public String SenderAccount { get; set; }

        /// <summary>
        /// 设置一个新的 RootA 远控连接请求的登录标识。
        /// </summary>
        public String SenderMessageId { get; set; }

        /// <summary>
        /// Runs once before first use, so every Parse and ToBytes call shares this formatter and
        /// its binder.
        /// </summary>
        static RmControlMessage()
        {
            Formatter = new BinaryFormatter { Binder = new MessageTypeBinder() };
        }

        /// <summary>
        /// Takes whatever defaults are current at construction time, which is null if the setters
        /// have not been called yet.
        /// </summary>
        protected RmControlMessage()
        {
            SenderAccount = _defaultSenderAccount;
            SenderMessageId = _defaultSenderMessageId;
        }

        /// <summary>
        /// 从二进制解析RootA远控消息。
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="buffer">Buffer.</param>
        public static RmControlMessage Parse(byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
            {
                // The binder throws SerializationException for any type outside its allowed set. A
                // stream whose root object is not an RmControlMessage fails the cast with
                // InvalidCastException.
                return (RmControlMessage)Formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// 设置默认发送者账号
        /// </summary>
        /// <param name="senderAccount">Sender account.</param>
        public static void SetDefaultSenderAccount(string senderAccount)
        {
            _defaultSenderAccount = senderAccount;
        }

        /// <summary>
        /// 设置默认发送者消息标识
        /// </summary>
        /// <param name="senderMessageId">Sender message identifier.</param>
        public static void SetDefaultSenderMessageId(string senderMessageId)
        {
            _defaultSenderMessageId = senderMessageId;
        }

        /// <summary>
        /// 将RootA远控消息转为二进制。
        /// </summary>
        /// <returns>The binary.</returns>
        public byte[] ToBytes()
        {
            // Every serialization logs all public property values of the message, produced by
            // ToString.
            Logger.WriteLineInfo($"RmControlMessage string {ToString()}");
            using (var stream = new MemoryStream())
            {
                Formatter.Serialize(stream, this);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 转换字符串
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
        {
            var type = GetType();
            var sb = new StringBuilder(type + "{");
            // Reflection gathers all public properties, including those of the subclass, and each
            // is written as "Name=value,". For example, a message with only the two sender
            // properties gives "Type{SenderAccount=a,SenderMessageId=b,}" with a trailing comma.
            // The property order follows GetProperties.
            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                sb.Append(property.Name);
                sb.Append("=");
                sb.Append(property.GetValue(this));
                sb.Append(",");
            }
            sb.Append("}");
            sb.ToString();
            return sb.ToString();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These key names must match the ones read in the protected constructor below, or
            // deserialization throws.
            info.AddValue("SenderAccount", SenderAccount);
            info.AddValue("SenderMessageId", SenderMessageId);
        }

        /// <summary>
        /// Used by the formatter during deserialization. The sender values come from the stream,
        /// not from the static defaults.
        /// </summary>
        protected RmControlMessage(SerializationInfo info, StreamingContext context)
        {
            SenderAccount = info.GetString("SenderAccount");
            SenderMessageId = info.GetString("SenderMessageId");
        }

        /// <summary>
        /// 仅允许远控消息类型及简单值类型参与反序列化
        /// </summary>
        private sealed class MessageTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves the type by full name and assembly without throwing. It accepts only
                // RmControlMessage subtypes, enums, primitives and string, and any other type, or
                // one that cannot be resolved, throws.
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && (typeof(RmControlMessage).IsAssignableFrom(type) || type.IsEnum || type.IsPrimitive || type == typeof(string)))
                {
                    return type;
                }
                throw new SerializationException("Unexpected type: " + typeName);
            }
        }
    }
}
