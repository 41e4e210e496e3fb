/*
 * A simple shape that also carries editable Text and a TextShapeState.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	public interface ITextShape : ISimpleShape {
		TextShapeState State { get; }

		string Text { get; set; }
	}
}
