/*
 * Wraps a MeasureTag for display in a tree of Children and tracks a check state for it. ToString
 * returns the base Description. A shared comparer treats two view models as equal when they share
 * a runtime type and hold equal MeasureTags. This lets lists of these view models be deduplicated
 * or matched by tag rather than by instance.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using System.Collections.Generic;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    public class MeasureTagViewModel : Alsaren.IUS.Common.Client.ViewModels.ViewModel
    {



        public MeasureTagViewModel()
        {
            // The parameterless constructor starts with an empty tag, so MeasureTag is non-null
            // unless it is later set to null.
            MeasureTag = new Report.Shared.Interfaces.MeasureTag();
        }
        public MeasureTagViewModel(Report.Shared.Interfaces.MeasureTag measureTag)
        {
            MeasureTag = measureTag;
        }
        public MeasureTagViewModel[] Children { get; set; }

        #region Properties
        public MeasureTag MeasureTag { get; set; }

        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public MeasureXmlData MeasureXmlData { get; set; }

        #region MeasureCheck Features

        private bool _isSelected;

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged(() => IsChecked);
                }
            }
        }
        #endregion

        #endregion

        public override string ToString()
        {

            return Description;
        }


        #region Comparer
        /// <summary>
        /// One shared instance, for any API that accepts an IEqualityComparer.
        /// </summary>
        public static IEqualityComparer<MeasureTagViewModel> MeasureTagComparer { get; } = new MeasureTagEqualityComparer();

        private sealed class MeasureTagEqualityComparer : IEqualityComparer<MeasureTagViewModel>
        {
            public bool Equals(MeasureTagViewModel x, MeasureTagViewModel y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (x == null)
                {
                    return false;
                }
                if (y == null)
                {
                    return false;
                }
                // A subclass instance never equals a base instance, even when both hold the same
                // tag.
                if (x.GetType() != y.GetType())
                {
                    return false;
                }
                // Uses object.Equals, so two view models whose MeasureTags are both null are
                // equal.
                return Equals(x.MeasureTag, y.MeasureTag);
            }

            /// <summary>
            /// Agrees with Equals: a null tag hashes to 0, and otherwise the tag's own hash is
            /// used.
            /// </summary>
            public int GetHashCode(MeasureTagViewModel obj)
            {
                if (obj.MeasureTag == null)
                {
                    return 0;
                }
                return obj.MeasureTag.GetHashCode();
            }
        }



        #endregion
    }
}
