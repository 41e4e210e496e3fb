/*
 * Inline gap whose width is a count of fixed 10.5 units, defaulting to one unit. Clone keeps the
 * count, so SpaceUnitCount 3 yields a Width of 31.5 on both copies.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class Space : InlineElement, ISpace
    {
        private const double SpaceUnit = 10.5;
        public int SpaceUnitCount { get; set; }

        public double Width => SpaceUnitCount * SpaceUnit;

        public Space(IElement parent) : base(parent)
        {
            ElementType = ElementType.Space;
            SpaceUnitCount = 1;
        }

        public override IElement Clone()
        {
            var element = new Space(null);
            InitializeCloneElement(element);
            element.SpaceUnitCount = SpaceUnitCount;
            return element;
        }
    }
}
