/*
 * Holds the state every view shares and raises PropertyChanged only when a setter gets a different
 * value, naming the property by the caller's member name or by a property lambda. Subclasses hook
 * in through OnIsVisible, called on each visibility change, and DoDispose, which Dispose calls
 * only on its first call.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.IUS.Common.Client.ViewModels
{
    /// <summary>
    /// Base of the view models: change notification, a description, visibility and enabled state
    /// (both on by default) and disposal, which runs DoDispose once.
    /// </summary>
    public class ViewModel : IViewModel, INotifyPropertyChanged, IDisposable
    {
        private string _description;
        private bool _isVisible = true;
        private bool _isEnabled = true;
        private bool _disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Description
        {
            get { return _description; }
            set
            {
                // Equal values return early, so assigning the same text raises no event; strings
                // compare by content.
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    // The hook runs before the notification, so a subclass can update its own
                    // state before listeners read the view model.
                    OnIsVisible();
                    OnPropertyChanged();
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // The flag is set before DoDispose, so a Dispose called again from inside DoDispose
            // returns at once.
            _disposed = true;
            DoDispose();
        }

        protected virtual void DoDispose()
        {
        }

        /// <summary>
        /// Runs after IsVisible has changed.
        /// </summary>
        protected virtual void OnIsVisible()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            // The lambda body must be a member access: () => IsEnabled gives "IsEnabled", and any
            // other body throws InvalidCastException.
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
