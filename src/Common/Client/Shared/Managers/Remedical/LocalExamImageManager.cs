/*
 * Holds the images taken on this computer in memory, under one lock, and raises
 * LocalExamImageCollectionChanged with the removed and added images after each change. Store
 * replaces any image with the same Id; ClearAllAsync empties the list. Both raise the event after
 * the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Remedical
{
    /// <summary>
    /// Holds the images taken on this computer while the program runs. An image stored again
    /// under the same Id replaces the earlier one.
    /// </summary>
    public class LocalExamImageManager : ClientManager, ILocalExamImageManager
    {
        private readonly object _locker = new object();
        private readonly List<LocalExamImage> _images = new List<LocalExamImage>();

        public event EventHandler<CollectionChangedArgs<LocalExamImage>> LocalExamImageCollectionChanged;

        public void Store(LocalExamImage localExamImage)
        {
            List<LocalExamImage> removed;
            lock (_locker)
            {
                // Images with the same Id are copied before removal so the event can report what
                // was replaced; the list is empty for a new Id.
                removed = _images.Where(i => i.Id == localExamImage.Id).ToList();
                _images.RemoveAll(i => i.Id == localExamImage.Id);
                _images.Add(localExamImage);
            }
            LocalExamImageCollectionChanged?.Invoke(this, new CollectionChangedArgs<LocalExamImage>(removed, new[] { localExamImage }));
        }

        public IEnumerable<LocalExamImage> GetLocalExamImageByExamRecordId(string examRecordId)
        {
            lock (_locker)
            {
                // A copy is returned, so later stores do not change what the caller holds.
                return _images.Where(i => i.ExamRecordId == examRecordId).ToList();
            }
        }

        public Task ClearAllAsync()
        {
            List<LocalExamImage> removed;
            lock (_locker)
            {
                removed = _images.ToList();
                _images.Clear();
            }
            // Everything is reported as removed, with null for the added items.
            LocalExamImageCollectionChanged?.Invoke(this, new CollectionChangedArgs<LocalExamImage>(removed, null));
            // All the work runs synchronously, so the returned task is already complete.
            return Task.CompletedTask;
        }
    }
}
