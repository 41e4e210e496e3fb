/*
 * Keeps an observable list of class entries for a teaching tab in step with the teaching manager.
 * The constructor subscribes to the manager's collection-changed and updated events, and those
 * handlers are the only code that changes Classes. InitData and the show-more command only ask the
 * manager to fetch, and they use nothing the call returns. Both fetch paths set IsBusy on the main
 * dispatcher before the call and clear it in finally, so the busy state ends even when the fetch
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ClassManageViewModel:AbstractTeachingTabItemViewModel
    {
        /// <summary>
        /// The constructor writes this field directly, so no change notification fires for the
        /// initial value.
        /// </summary>
        private bool _isAssistant = false;

        public ObservableCollection<ClassViewModel> Classes { set; get; }
        public ButtonCommand CreateCommand { set; get; }
        public ButtonCommand ShowMoreCommand { set; get; }
        public bool IsAssistant
        {
            get { return _isAssistant; }
            set
            {
                _isAssistant = value;
                OnPropertyChanged(() => IsAssistant);
            }
        }

        public ClassManageViewModel(string actionDescription, bool isAssistant = false)
            : base(actionDescription)
        {
            _isAssistant = isAssistant;
            Classes = new ObservableCollection<ClassViewModel>();
            CreateCommand = new ButtonCommand(OnCreateClass);
            ShowMoreCommand = new ButtonCommand(OnExecuteShowMore);
            // Without a manager no events are wired, so nothing ever fills Classes.
            if (TeachingManager != null)
            {
                TeachingManager.ClassInfoCollectionChanged += OnClassInfoCollectionChanged;
                TeachingManager.ClassInfoUpdated += OnClassInfoUpdated;
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it; exceptions are logged here and not
        /// passed on.
        /// </summary>
        public override async void InitData()
        {
            try
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = true;
                });
                await TeachingManager.GetClasses();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("GetAllClasses failed, ex:{0}", ex));
            }
            finally
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }

        private void OnClassInfoUpdated(object sender, ClassInfo record)
        {
            // If no entry has the id, FirstOrDefault yields null and IndexOf returns -1, so the
            // record is appended instead of replaced.
            var updateUser = Classes.FirstOrDefault(a => a.Id == record.Id);
            int index = Classes.IndexOf(updateUser);
            if (index >= 0)
            {
                // Replacing at the same index keeps the entry's place in the list, and a new
                // ClassViewModel is built rather than the old one being edited.
                Classes.Remove(updateUser);
                Classes.Insert(index, new ClassViewModel(record));
            }
            else
            {
                Classes.Add(new ClassViewModel(record));
            }
        }

        private void OnClassInfoCollectionChanged(object sender, CollectionChangedArgs<ClassInfo> args)
        {
            // Removals run before additions, so a batch that removes and re-adds one id ends with
            // the new entry. An id that is not listed passes null to Remove, which changes
            // nothing.
            if (args.RemovedItems != null)
            {
                foreach (var item in args.RemovedItems)
                {
                    Classes.Remove(Classes.FirstOrDefault(a => a.Id == item.Id));
                }
            }
            if (args.AddedItems != null)
            {
                foreach (var item in args.AddedItems)
                {
                    Classes.Add(new ClassViewModel(item));
                }
            }
        }

        private void OnCreateClass(object obj)
        {
        }

        private async void OnExecuteShowMore(object obj)
        {
            try
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = true;
                });
                // The offset equals the number of classes shown; with 20 loaded, the manager is
                // asked for classes after the first 20.
                int skip = Classes.Count;

                await TeachingManager.GetClasses(skip);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("GetMoreClasses failed, ex:{0}", ex));
            }
            finally
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }
    }
}
