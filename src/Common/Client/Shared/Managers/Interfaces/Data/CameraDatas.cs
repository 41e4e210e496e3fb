/*
 * Holds one camera frame as a native buffer address together with its row stride, width and
 * height. The pointer is only stored here, so whoever supplies it must keep the buffer valid while
 * it is used.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// 摄像头数据封装类
    /// </summary>
    public class CameraDatas
    {
        public IntPtr BaseAddress { get; }

        public int BytesPerRow { get; }
        
        public int Width { get; }

        public int Height { get; }

        public CameraDatas(IntPtr baseAddress, int bytesPerRow, int width, int height)
        {
            BaseAddress = baseAddress;
            BytesPerRow = bytesPerRow;
            Width = width;
            Height = height;
        }
    }
}
