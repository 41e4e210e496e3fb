/*
 * A shape exposes a RegionRect and takes x, y coordinates through Move.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces {
	public interface IShape {
		RegionRect RegionRect { get; }

		void Move(float x, float y);
	}
}
