using System;
using System.Collections.Specialized;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical.Measure;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The shapes drawn on the displayed image region: the shape being drawn and those drawn
    /// before it, which can be undone one at a time or all together.
    /// </summary>
    public interface IDrawManager : IClientManager
    {
        /// <summary>
        /// A shape of this type is to be drawn next.
        /// </summary>
        event EventHandler<Type> NextSameShapeStarted;

        event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The image region new shapes are drawn on.
        /// </summary>
        RegionRect DrawingRect { get; set; }

        void StartNewShape(Type shapeType);

        void SetCurrentShape(IShape shape);

        void ClearCurrentShape<T>() where T : IShape;

        void Undo<T>() where T : IShape;

        void UndoAll<T>() where T : IShape;
    }
}
