/*
 * View model that exposes a static text element's Text for binding. Writes go straight to the
 * element, mark the view model changed and notify bindings.
 */
namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    using Alsaren.miviVel.Report.Shared.Interfaces;

    public class StaticTextViewModel : AbstractTextViewModel<IStaticText>
    {
        public string Text
        {
            get
            {
                return Element.Text;
            }

            set
            {
                // Equal text returns early, leaving IsChanged untouched.
                if (Element.Text != value)
                {
                    IsChanged = true;

                    Element.Text = value;
                    OnPropertyChanged(() => Text);
                }
            }
        }

        public StaticTextViewModel(IStaticText element)
            : base(element)
        {
        }
    }
}
