using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    /// <summary>
    /// The answer to one question of an answer sheet: the frame of the image it marks (TargetTime,
    /// -1 when unanswered) and where that frame lies on the image's frame bar (Coordinate, 0 to 1).
    /// Description is the question.
    /// </summary>
    public class ImageAnswerViewModel : ViewModel
    {
        private int _targetTime;
        private double _coordinate;

        public string Id { get; }

        public int TargetTime
        {
            get { return _targetTime; }
            set
            {
                if (_targetTime != value)
                {
                    _targetTime = value;
                    OnPropertyChanged();
                }
            }
        }

        public double Coordinate
        {
            get { return _coordinate; }
            private set
            {
                if (_coordinate != value)
                {
                    _coordinate = value;
                    OnPropertyChanged();
                }
            }
        }

        public AnswerDetail AnswerDetail
        {
            get { return new AnswerDetail { SubjectId = Id, SubjectName = Description, TargetTime = TargetTime }; }
        }

        public ButtonCommand FillCommand { get; set; }

        public ButtonCommand EraseCommand { get; set; }

        public ButtonCommand SkipCommand { get; set; }

        public ImageAnswerViewModel(string id, string name, int targetTime, bool isEnabled)
        {
            Id = id;
            Description = name;
            _targetTime = targetTime;
            IsEnabled = isEnabled;
        }

        /// <summary>
        /// Places the answer on the frame bar of an image of imageCount frames; with no frames it
        /// stays at the start.
        /// </summary>
        public void UpdateCoordinates(int imageCount)
        {
            Coordinate = imageCount > 0 ? (double)TargetTime / imageCount : 0;
        }
    }
}
