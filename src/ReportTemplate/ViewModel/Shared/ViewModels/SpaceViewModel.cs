/*
 * Sets the size of an empty space element in units and derives its Width from that count.
 */
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class SpaceViewModel : InlineElementViewModel<Space>
    {
        public int SpaceUnitCount
        {
            get => Element.SpaceUnitCount;
            set
            {
                if (Element.SpaceUnitCount != value)
                {
                    Element.SpaceUnitCount = value;
                    OnPropertyChanged(() => SpaceUnitCount);
                    // Width depends on the unit count, so it is notified as well.
                    OnPropertyChanged(() => Width);
                }
            }
        }

        /// <summary>
        /// Five per unit: three units give a width of 15.
        /// </summary>
        public int Width => 5 * SpaceUnitCount;

        public SpaceViewModel(Space element)
            : base(element)
        { }
    }
}
