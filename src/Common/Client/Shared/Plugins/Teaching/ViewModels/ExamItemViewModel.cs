/*
 * Presents one exam score item with a 1-based display number. It can be built from a bare item
 * text or from a ScoreItem, and only the ScoreItem form sets Id and IsQualified.
 */
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ExamItemViewModel : ViewModel
    {
        private int _isQualified;

        public string Id { set; get; }
        public string Item { get; set; }
        public int ItemIndex { set; get; }
        public int IsQualified
        {
            get { return _isQualified; }
            set
            {
                _isQualified = value;
                OnPropertyChanged(() => IsQualified);
            }
        }

        public ExamItemViewModel(string item,int index)
        {
            Item = item;
            // A given position of 0 is shown as 1.
            ItemIndex = index+1;
        }

        public ExamItemViewModel(ScoreItem scoreItem, int index)
        {
            Id = scoreItem.ItemId;
            Item = scoreItem.Name;
            ItemIndex = index + 1;
            // Stores the integer form of the ScoreItem's value; the setter raises a change on
            // every write.
            IsQualified = (int)scoreItem.IsQualified;
        }
    }
}
