/*
 * Adds to IShape a finished state and a relative touch point assignment.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	public interface ISimpleShape : IShape {
		bool IsFinished { get; }

		bool CanFinish();
		void Finished();

		void AssignRelativeTouchPoint(float x, float y);
	}
}
