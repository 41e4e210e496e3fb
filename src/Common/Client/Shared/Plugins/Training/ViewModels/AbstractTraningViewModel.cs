/*
 * Holds the state shared by the training view models. Name, duration, start time, creation time
 * and id are abstract, and subclasses map them onto their own data. A busy flag and the poster
 * image bytes are kept here and raise change notifications for binding.
 */
using System;
using System.Linq.Expressions;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.ViewModels
{
    public  abstract class AbstractTraningViewModel : ViewModel
    {

        private bool _isBusy;

        private byte[] _posterBytes;

        #region 课堂基本信息属性
        public abstract string Name { get; set; }

        public abstract int Duration { get; set; }

        public abstract DateTime StarTime { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Notifies only when the flag actually flips, so setting the same value twice
                // raises nothing.
                if (value != _isBusy)
                {
                    _isBusy = value;
                    OnPropertyChanged(()=>IsBusy);
                }
            }
        }
        public byte[] PosterBytes//课程背景图片
        {
            get
            {
                return _posterBytes;
            }
            set
            {
                // Unlike IsBusy, this setter notifies on every assignment, so reassigning the same
                // array still refreshes bindings.
                _posterBytes = value;
                 OnPropertyChanged(()=>PosterBytes);
            }
        }

        public abstract DateTime CreateTime { get;}
        public abstract string Id { get; }
        protected AbstractTraningViewModel()
        {

        }

        #endregion
    }


}
