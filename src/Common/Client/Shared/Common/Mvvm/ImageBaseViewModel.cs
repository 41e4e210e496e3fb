using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Mvvm
{
    /// <summary>
    /// Base of the view models that draw shapes of type T on the displayed image through the
    /// shared draw manager; the subclass creates the shape of a requested type.
    /// </summary>
    public abstract class ImageBaseViewModel<T> : ViewModel where T : IShape
    {
        protected IDrawManager DrawManager { get; }

        protected ImageBaseViewModel()
        {
            DrawManager = AppManager.Instance.GetManager<IDrawManager>();
        }

        protected void StartNewDrawingShape(Type shapeType)
        {
            CreateShape(shapeType);
        }

        protected abstract void CreateShape(Type type);
    }
}
