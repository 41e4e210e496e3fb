/*
 * Defines remote-control message payloads carried by .NET runtime serialization: a patch push with
 * a file token and patch name, a log request over a UTC time window, and an API call with a path,
 * an argument and a loop count. Each class writes its fields in GetObjectData after the base class
 * has written its own. It reads the same keys back in a protected constructor that first chains to
 * the base constructor, so the write and read sides of every class must stay in step.
 */
using System;
using System.Runtime.Serialization;
using Alsaren.IUS.Common;


namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl
{
    [Serializable]
    internal class PushPatchMessage : RmControlMessage
    {
        public string FileToken { get; }
        public string PatchName { get; }
        public PushPatchMessage(string fileToken, string patchName)
        {
            FileToken = fileToken;
            PatchName = patchName;
        }
        /// <summary>
        /// Keys come from nameof, so renaming a property also renames the stored key. The read in
        /// the deserialization constructor must then use the same name.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(FileToken), FileToken);
            info.AddValue(nameof(PatchName), PatchName);
        }
        protected PushPatchMessage(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FileToken = info.GetString(nameof(FileToken));
            PatchName = info.GetString(nameof(PatchName));
        }

    }

    [Serializable]
    public class GetLogMessage : RmControlMessage
    {
        public DateTime FromUtc { get; }
        public DateTime ToUtc { get; }

        public GetLogMessage(DateTime fromUtc, DateTime toUtc)
        {
            FromUtc = fromUtc;
            ToUtc = toUtc;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(FromUtc), FromUtc);
            info.AddValue(nameof(ToUtc), ToUtc);
        }
        protected GetLogMessage(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FromUtc = info.GetDateTime(nameof(FromUtc));
            ToUtc = info.GetDateTime(nameof(ToUtc));
        }

    }

    [Serializable]
    public class ExecuteApiMessage : RmControlMessage
    {
        public object Arg { get; }
        public int Loops { get; }
        public string Path { get; }



        public ExecuteApiMessage(string path, object arg,int loops)
        {
            Path = path;
            Arg = arg;
            Loops = loops;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Arg), Arg);
            info.AddValue(nameof(Loops), Loops);
            info.AddValue(nameof(Path), Path);
        }

        protected ExecuteApiMessage(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Arg is stored and read as a plain object, so whatever it holds at send time is
            // serialized with the message. It comes back as that same runtime type, and the
            // receiver must cast it.
            this.Arg = info.GetValue(nameof(Arg), typeof(object));
            this.Loops = info.GetInt32(nameof(Loops));
            this.Path = info.GetString(nameof(Path));
        }
    }
}
