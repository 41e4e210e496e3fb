/*
 * Encodes a class summary (id, name, description, state, creation time and student count) as a
 * tagged dictionary message and decodes it back; Convert checks the tag first and returns null for
 * any other message type.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class ClassMessage:DictionaryMessage

	{
		public string Id
		{
			get;
		}
		public string Name
		{
			get;
		}
		public string Description
		{
			get;
		}
		public ClassState State
		{
			get;
		}
		public DateTime CreateTime
		{
			get;
		}
		public int StudentsCount
		{
			get;
		}
		public ClassMessage(string id,string name,string description,ClassState state,DateTime createTime,int studentsCount):base(TeachingTags.ClassMessage)
		{
			this.Id=id;
			this.Name=name;
			this.Description=description;
			this.State=state;
			this.CreateTime=createTime;
			this.StudentsCount=studentsCount;
			this.AddMessage(TeachingTags.Id,new StringElement(Id));
			this.AddMessage(TeachingTags.Name,new StringElement(Name));
			this.AddMessage(TeachingTags.Description,new StringElement(Description));
			// The enum travels as its underlying integer under the ClassState tag; for example, a
			// state whose value is 2 is written as IntegerElement 2.
			this.AddMessage(TeachingTags.ClassState,new IntegerElement((int)State));
			this.AddMessage(TeachingTags.CreateTime,new DateTimeElement(CreateTime));
			this.AddMessage(TeachingTags.StudentsCount,new IntegerElement(StudentsCount));
		}
		private ClassMessage(Message message):base(message)

		{
			this.Id=this.GetElement<StringElement>(TeachingTags.Id).Value;
			this.Name=this.GetElement<StringElement>(TeachingTags.Name).Value;
			this.Description=this.GetElement<StringElement>(TeachingTags.Description).Value;
			// The cast back to ClassState does no range check, so an integer with no matching
			// member still produces a ClassState holding that number.
			this.State=(ClassState)this.GetElement<IntegerElement>(TeachingTags.ClassState).Value;
			this.CreateTime=this.GetElement<DateTimeElement>(TeachingTags.CreateTime).Value;
			this.StudentsCount=this.GetElement<IntegerElement>(TeachingTags.StudentsCount).Value;
		}
		public static ClassMessage Convert(Message message)
		{
			if (message.Tag != TeachingTags.ClassMessage)
			{
				return null;
			}
			return new ClassMessage(message);
		}
	}
}
