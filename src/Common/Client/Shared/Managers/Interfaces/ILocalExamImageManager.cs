using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The images taken on this computer for exam records (from the display, a worksheet or an OB
    /// graph), for use in reports.
    /// </summary>
    public interface ILocalExamImageManager : IClientManager
    {
        event EventHandler<CollectionChangedArgs<LocalExamImage>> LocalExamImageCollectionChanged;

        void Store(LocalExamImage localExamImage);

        IEnumerable<LocalExamImage> GetLocalExamImageByExamRecordId(string examRecordId);

        Task ClearAllAsync();
    }
}
