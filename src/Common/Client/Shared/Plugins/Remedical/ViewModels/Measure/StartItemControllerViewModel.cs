/*
 * Hidden until a shape is assigned, then shown and selected. Selecting it activates the shape's
 * start cross guider.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    public class StartItemControllerViewModel : ControllerBaseItemViewModel
    {
        public StartItemControllerViewModel():base("1")
        {
            IsVisible = false;
        }
        protected override void ChangeSelectedCrossGuider()
        {
            Shape.ActiveStartCrossGuider();
        }

        protected override void OnNewShapeAssigned()
        {
            IsVisible = true;
            IsSelected = true;
        }
    }
}
