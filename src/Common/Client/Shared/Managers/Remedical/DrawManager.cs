/*
 * Tracks the shapes drawn on the image and raises CollectionChanged for each add or removal.
 * SetCurrentShape both appends a shape and makes it current; ClearCurrentShape, Undo and UndoAll
 * remove shapes filtered by the generic type. The list and the current shape change together under
 * one lock, and events are raised after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    /// <summary>
    /// Keeps the shapes drawn on the displayed image in drawing order. The current shape is the
    /// last one set; clearing it drops it only while it is not finished.
    /// </summary>
    public class DrawManager : ClientManager, IDrawManager
    {
        private readonly object _locker = new object();
        private readonly List<IShape> _shapes = new List<IShape>();
        private IShape _currentShape;

        public event EventHandler<Type> NextSameShapeStarted;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public RegionRect DrawingRect { get; set; }

        public void StartNewShape(Type shapeType)
        {
            // Only raises the event; no shape is created or added here.
            NextSameShapeStarted?.Invoke(this, shapeType);
        }

        public void SetCurrentShape(IShape shape)
        {
            lock (_locker)
            {
                _currentShape = shape;
                // The shape is appended without a duplicate check, so setting the same instance
                // twice lists it twice.
                _shapes.Add(shape);
            }
            // The Add event is raised outside the lock, so handlers do not run while the list is
            // held.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, shape));
        }

        public void ClearCurrentShape<T>() where T : IShape
        {
            IShape removed = null;
            lock (_locker)
            {
                // A current line of type T that is not finished is removed; a finished
                // ISimpleShape stays drawn. In both cases the current shape is reset.
                if (_currentShape is T && !(_currentShape is ISimpleShape simpleShape && simpleShape.IsFinished))
                {
                    removed = _currentShape;
                    _shapes.Remove(removed);
                }
                _currentShape = null;
            }
            if (removed != null)
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
            }
        }

        public void Undo<T>() where T : IShape
        {
            IShape removed;
            lock (_locker)
            {
                // The most recently added shape of type T is removed, even if it is not the
                // current one.
                removed = _shapes.LastOrDefault(s => s is T);
                if (removed == null)
                {
                    return;
                }
                _shapes.Remove(removed);
                // The current shape is reset only if it was the shape just undone.
                if (ReferenceEquals(removed, _currentShape))
                {
                    _currentShape = null;
                }
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
        }

        public void UndoAll<T>() where T : IShape
        {
            List<IShape> removed;
            lock (_locker)
            {
                // The removed shapes are copied before RemoveAll so the event can list them.
                removed = _shapes.Where(s => s is T).ToList();
                _shapes.RemoveAll(s => s is T);
                if (_currentShape is T)
                {
                    _currentShape = null;
                }
            }
            // No event is raised when no shape of type T was present.
            if (removed.Any())
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
            }
        }
    }
}
