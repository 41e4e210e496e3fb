/*
 * Event arguments with a CanDrawable flag that handlers may set.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class DrawableEventArgs : EventArgs
    {

        public bool CanDrawable { get; set; }
    }
}
