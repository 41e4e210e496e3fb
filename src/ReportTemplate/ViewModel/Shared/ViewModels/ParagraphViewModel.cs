/*
 * Mirrors a paragraph's child elements as an ObservableCollection of element view models. The
 * collection is filled once at construction, then kept in step through the element's
 * ElementsCollectionChanged event. When the last child is removed, the paragraph deletes itself.
 * DoDispose removes the event handler.
 */
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.ReportTemplate.ViewModel.Shared.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    // ReSharper disable once RedundantExtendsListEntry
    public class ParagraphViewModel : BlockViewModel<IParagraph>
    {
        /// <summary>
        /// LineSpace changes of 0.0001 or less are ignored.
        /// </summary>
        private const double Tolerance = 0.0001;

        public float LineSpace
        {
            get => Element.LineSpace;
            set
            {
                if (Math.Abs(Element.LineSpace - value) > Tolerance)
                {
                    IsChanged = true;
                    Element.LineSpace = value;
                    OnPropertyChanged(() => LineSpace);
                }
            }
        }

        public ObservableCollection<IElementViewModel> Elements { get; }

        /// <summary>
        /// reportInfo is used only for the initial children; elements added later are created with
        /// null.
        /// </summary>
        public ParagraphViewModel(IParagraph element, ReportInfo reportInfo = null)
            : base(element)
        {
            Elements = new ObservableCollection<IElementViewModel>();
            // The collection is filled before subscribing, so the initial children do not raise
            // IsChanged.
            Initialize(reportInfo);
            Element.ElementsCollectionChanged += OnElementsCollectionChanged;
        }

        protected override void DoDispose()
        {
            base.DoDispose();
            Element.ElementsCollectionChanged -= OnElementsCollectionChanged;
        }

        private void OnElementsCollectionChanged(object sender, CollectionChangedArgs<IElement> e)
        {
            // Any add or remove marks the paragraph changed.
            IsChanged = true;
            foreach (var addedElement in e.AddedItems)
            {
                var elementViewModel = CreateElementViewModel(addedElement, this, null);
                // Each addition is placed at its model Index, and additions are handled before
                // removals.
                Elements.Insert(addedElement.Index, elementViewModel);
            }

            foreach (var removedElement in e.RemovedItems)
            {
                // Matched by Id; a removed element without a view model is skipped.
                var elementViewModel = Elements.FirstOrDefault(b => b.Id == removedElement.Id);
                if (elementViewModel != null)
                {
                    Elements.Remove(elementViewModel);
                }
            }
            // An empty paragraph removes itself through the base Delete.
            if (Elements.Any() != true)
            {
                Delete();
            }
        }

        private void Initialize(ReportInfo reportInfo)
        {
            foreach (var element in Element.Elements)
            {
                var elementViewModel = CreateElementViewModel(element, this, reportInfo);
                Elements.Add(elementViewModel);
            }
        }
    }
}
