using Alsaren.IUS.Common.Utilities;
using AppKit;
using CoreGraphics;

namespace miviVel.Mac.MacControls
{
    /// <summary>
    /// A well of the report editor that takes exam images: one image, or a row of them. A click
    /// makes it the selected well, the one that images picked in the exam image list go into; until
    /// it holds an image it shows a hint.
    /// </summary>
    class InputImageView : NSScrollView
    {
        public InputImageView(double x, double y, double width, double height, bool isSingleImage) : base(new CGRect(x, y, width, height))
        {
            IsSingleImage = isSingleImage;
            HintText = new NSTextField(new CGRect(0, height / 2 - 10, width, 20))
            {
                Editable = false,
                Bordered = false,
                DrawsBackground = false,
                Alignment = NSTextAlignment.Center,
                StringValue = TranslateHelper.Translate("SelectImageHint")
            };
            AddSubview(HintText);
        }

        /// <summary>
        /// The well clicked last, or null before any is.
        /// </summary>
        public static InputImageView SelectedView { get; private set; }

        public bool IsSingleImage { get; }

        public NSTextField HintText { get; }

        public override void MouseDown(NSEvent theEvent)
        {
            SelectedView = this;
        }
    }
}
