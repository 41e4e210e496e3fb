/*
 * Turns mouse events into a two-click range measurement on the carotid view, using DrawingStatus
 * as a state machine. A press while Waiting creates or resets an AutoRangeFeature at the cursor
 * and moves to Running. While Running, each move drags the end point, and a second press fixes the
 * end, calls OnMeasureFinished and marks the item Finished. A later press clears the feature and
 * starts over.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Carotid.CarotidMeasure
{
    public abstract class AutoRangeMeasureItem : Carotid3DMeasureItem {

        /// <summary>
        /// IMT type handed to every AutoRangeFeature this item creates, fixed for the item's
        /// lifetime by the constructor.
        /// </summary>
        private readonly  Data.IMTType _searchHeightType;


        protected AutoRangeMeasureItem(Data.IMTType imtType) {
            _searchHeightType = imtType;
        }

        /// <summary>
        /// Returns true only when a press starts a range; moves, the finishing press and all other
        /// events return false, and null args returns false with no state change.
        /// </summary>
        public override bool Execute(Data.MouseActionArgs args) {
            if (args == null) {
                return false;
            }
            
            // A press after a finished range first drops any previous feature, so the start block below
            // builds a new one for each range.
            switch (DrawingStatus) {
                case Data.MeasureDrawingStatus.Finished: {
                switch (args.MouseActionEnum) {
                    case Data.MouseActionEnum.MouseDown: {
                        Feature = null;
                        // Execute does not return here, so the same press falls through to the
                        // Waiting block and starts the new range at once.
                        DrawingStatus = Data.MeasureDrawingStatus.Waiting;
                        break;
                    }
                }

                    break;
                }
            }

            if (DrawingStatus == Data.MeasureDrawingStatus.Waiting) {
                switch (args.MouseActionEnum) {
                    case Data.MouseActionEnum.MouseDown: {
                        if (Feature == null) {
                            Feature = new Features.AutoRangeFeature(
                                args.MeasureCarotidPoint,
                                args.MeasureCarotidPoint,
                                _searchHeightType
                            );
                        } else {
                            // A feature still held while Waiting is reused, with both ends placed
                            // at the press point so the range starts at zero length.
                            var feature = (Features.AutoRangeFeature) Feature;
                            feature.StartPoint = args.MeasureCarotidPoint;
                            feature.EndPoint = args.MeasureCarotidPoint;
                        }
                        
                        DrawingStatus = Data.MeasureDrawingStatus.Running;
                        return true;
                    }
                }
            }
            else if (DrawingStatus == Data.MeasureDrawingStatus.Running) {
                switch (args.MouseActionEnum) {
                    case Data.MouseActionEnum.MouseMove: {
                        if (Feature != null) {
                            var feature = (Features.AutoRangeFeature)Feature;
                            feature.EndPoint = args.MeasureCarotidPoint;
                        }

                        break;
                    }
                    case Data.MouseActionEnum.MouseDown: {
                        // Without a feature, the press still marks the item Finished.
                        if (Feature != null) {
                            var feature = (Features.AutoRangeFeature)Feature;
                            feature.EndPoint = args.MeasureCarotidPoint;
                            feature.OnMeasureFinished();
                        }
                        DrawingStatus = Data.MeasureDrawingStatus.Finished;
                        break;
                    }
                }
            }


            return false;
        }
    }
}
