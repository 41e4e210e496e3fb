/*
 * Event arguments naming a video and its changed detail items. Items keeps the sequence exactly as
 * passed, so a lazy query is run again on each enumeration.
 */
using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// The details of one video that changed.
    /// </summary>
    public class VideoDetailUpdateArgs : EventArgs
    {
        public string VideoId { get; }

        public IEnumerable<VideoDetailItem> Items { get; }

        public VideoDetailUpdateArgs(string videoId, IEnumerable<VideoDetailItem> items)
        {
            VideoId = videoId;
            Items = items;
        }
    }
}
