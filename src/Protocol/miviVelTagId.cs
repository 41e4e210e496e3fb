/*
 * An internal enum with a single member, Dummy = 100000.
 */
namespace Alsaren.miviVel.Protocol {
	internal enum miviVelTagId {
		Dummy = 100000
	}
}
