/*
 * Chooses the page number style and supplies preview text made of fixed placeholder digits,
 * without setting IsChanged.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
	public class PageNumberElementViewModel : AbstractTextViewModel<IPageNumberElement>
	{
		public PageNumberStyle PageNumberStyle
		{
			get => Element.PageNumberStyle;

			set
			{
				if (Element.PageNumberStyle != value)
				{
					Element.PageNumberStyle = value;
					OnPropertyChanged(() => PageNumberStyle);
					// Text depends on the style, so it is notified here too.
					OnPropertyChanged(() => Text); // Update preview text as well.
				}
			}
		}

        /// <summary>
        /// Any style other than Number previews as "88/88".
        /// </summary>
        public string Text => PageNumberStyle == PageNumberStyle.Number ? "88" : "88/88";

        public PageNumberElementViewModel(IPageNumberElement element)
            : base(element)
        { }
    }
}
