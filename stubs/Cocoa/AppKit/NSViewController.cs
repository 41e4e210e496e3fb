// Stands in for AppKit.NSViewController (Xamarin.Mac). Its view loads on first use: the [Outlet]
// properties are filled with fresh controls of their types, added to the view (a table inside a scroll
// view, as Interface Builder places it), then ViewDidLoad is called. The window calls ViewWillAppear /
// ViewDidAppear when it is shown and ViewDidDisappear when it is hidden or closed.
using System;
using System.Collections.Generic;
using System.Reflection;
using Foundation;

namespace AppKit
{
    public class NSViewController : NSObject
    {
        private NSView _view;

        protected NSViewController(IntPtr handle) : base(handle)
        {
        }

        public NSView View
        {
            get
            {
                if (_view == null)
                {
                    _view = new NSView();
                    ConnectOutlets();
                    ViewDidLoad();
                }
                return _view;
            }
        }

        public virtual NSObject RepresentedObject { get; set; }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void ViewWillAppear()
        {
        }

        public virtual void ViewDidAppear()
        {
        }

        public virtual void ViewDidDisappear()
        {
        }

        /// <summary>
        /// The outlet properties, declared by this class and its bases, with their current controls.
        /// </summary>
        internal IEnumerable<(string Name, NSView Control)> Outlets()
        {
            foreach (var property in OutletProperties())
            {
                yield return (property.Name, property.GetValue(this) as NSView);
            }
        }

        private IEnumerable<PropertyInfo> OutletProperties()
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = GetType(); type != typeof(NSViewController); type = type.BaseType)
            {
                foreach (var property in type.GetProperties(flags))
                {
                    if (property.GetCustomAttribute<OutletAttribute>() != null)
                    {
                        yield return property;
                    }
                }
            }
        }

        private void ConnectOutlets()
        {
            foreach (var property in OutletProperties())
            {
                var control = (NSView)Activator.CreateInstance(property.PropertyType);
                property.SetValue(this, control);
                if (control is NSTableView)
                {
                    var scrollView = new NSScrollView { DocumentView = control, HasVerticalScroller = true };
                    _view.AddSubview(scrollView);
                }
                else
                {
                    _view.AddSubview(control);
                }
            }
        }
    }
}
