/*
 * Mirrors the draw manager's shape collection into the bindable Shapes list and creates new
 * drawing shapes on request. The constructor subscribes to two draw-manager events: collection
 * changes copy added and removed shapes into Shapes, and a "next same shape" signal restarts
 * drawing with the same shape type. CreateShape builds a shape from a type-keyed factory table and
 * makes it the manager's current shape. DoDispose detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Mvvm;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Measure
{
    public class ImageDrawingViewModel : ImageBaseViewModel<IDrawingShape>
    {
        /// <summary>
        /// Factories keyed by shape type; each takes the new shape's index and the current drawing
        /// rectangle.
        /// </summary>
        private readonly Dictionary<Type, Func<int, RegionRect, IDrawingShape>> _shapeCreator;
        public ObservableCollection<IDrawingShape> Shapes { get; }

        public ImageDrawingViewModel()
        {
            Shapes = new ObservableCollection<IDrawingShape>();

            DrawManager.NextSameShapeStarted += OnNextSameShapeStarted;
            DrawManager.CollectionChanged += OnCollectionChanged;
            _shapeCreator = new Dictionary<Type, Func<int, RegionRect, IDrawingShape>>()
            {
                {typeof(StraightLine), (index, rect) => new StraightLine(index, rect)},
                {typeof(TraceArea), (index, rect) => new TraceArea(index, rect)}
            };
        }
        /// <summary>
        /// Add and Remove update Shapes on the thread that raised the event, while Reset clears it
        /// through the main dispatcher; other actions are ignored.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddItems(e);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveItems(e);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
                    {
                        Shapes.Clear();
                    });
                    break;
                default:
                    break;
            }
        }

        private void RemoveItems(NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems)
            {
                // Items that are not IDrawingShape are skipped.
                if (item is IDrawingShape)
                {
                    Shapes.Remove(item as IDrawingShape);
                }
            }
        }

        private void AddItems(NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.NewItems)
            {
                if (item is IDrawingShape)
                {
                    Shapes.Add(item as IDrawingShape);
                }
            }
        }

        /// <summary>
        /// Passes the shape type from the event back into StartNewDrawingShape.
        /// </summary>
        private void OnNextSameShapeStarted(object sender, Type e)
        {
            StartNewDrawingShape(e);
        }

        protected override void CreateShape(Type type)
        {
            // Types with no factory entry are ignored and the current shape is left as it is.
            if (_shapeCreator.ContainsKey(type))
            {
                DrawManager.ClearCurrentShape<IDrawingShape>();
                // The index is one past the shown count: with two shapes in Shapes, the new shape
                // gets index 3.
                DrawManager.SetCurrentShape(_shapeCreator[type].Invoke(Shapes.Count + 1, DrawManager.DrawingRect));
            }
        }

        protected override void DoDispose()
        {
            base.DoDispose();

            Shapes.Clear();
            // Unsubscribing stops the draw manager from calling into this disposed instance.
            DrawManager.NextSameShapeStarted -= OnNextSameShapeStarted;
            DrawManager.CollectionChanged -= OnCollectionChanged;
        }
    }
}
