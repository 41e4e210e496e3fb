/*
 * Base class for view models with a delete button: DeleteCommand runs BeginAction, then the
 * deletion, then EndAction in a finally block. IsAsyncDelete chooses the deletion path. When true,
 * ExecuteDeleteAsync is awaited; when false, ExecuteDelete runs on a thread-pool thread.
 * Subclasses override one of the two methods and set the flag to match, since both base versions
 * do nothing.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    ///     删除ViewModel基类
    /// </summary>
    public abstract class DeletedViewModel : ViewModel
    {
        #region data

        /// <summary>
        ///     删除前事件
        /// </summary>
        protected Action BeginAction;

        /// <summary>
        ///     删除后事件
        /// </summary>
        protected Action EndAction;

        /// <summary>
        ///     是否异步删除
        /// </summary>
        protected bool IsAsyncDelete;

        #endregion

        #region command

        /// <summary>
        ///     删除Command
        /// </summary>
        public ButtonCommand DeleteCommand { get; }

        #endregion

        #region methods

        /// <summary>
        ///     构造函数
        /// </summary>
        protected DeletedViewModel(Action beginAction, Action endAction)
        {
            BeginAction = beginAction;
            EndAction = endAction;
            // Both actions are stored before the command exists, so they are in place for the
            // first execution.
            DeleteCommand = new ButtonCommand(OnExecuteDelete, "Delete");
        }

        /// <summary>
        ///     页面删除事件
        /// </summary>
        private async void OnExecuteDelete(object obj)
        {
            try
            {
                // If BeginAction throws, the deletion is skipped, the error is logged and
                // EndAction still runs.
                BeginAction?.Invoke();
                // The flag defaults to false, so without a subclass setting it the synchronous
                // ExecuteDelete runs off the calling thread.
                if (IsAsyncDelete)
                {
                    //异步删除
                    await ExecuteDeleteAsync();
                }
                else
                {
                    //耗时删除，放在线程里面
                    await Task.Run(() => { ExecuteDelete(); });
                }
            }
            catch (Exception ex)
            {
                // The runtime type is logged so the failing subclass can be told apart.
                Logger.WriteLineError($"OnExecuteDelete - {GetType()} -ex:{ex}");
            }
            finally
            {
                // Runs on success, failure and exception alike.
                EndAction?.Invoke();
            }
        }

        /// <summary>
        ///     删除方法
        /// </summary>
        protected virtual void ExecuteDelete()
        {
        }

        /// <summary>
        ///     删除方法
        /// </summary>
        protected virtual async Task ExecuteDeleteAsync()
        {
        }

        #endregion
    }
}
