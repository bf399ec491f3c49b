/*
 * Event payload that names the side, left or right, an event concerns.
 */
namespace SollaRo.Razl.ViewModel
{
    using System;

    using SollaRo.Razl.Models;

    public class SideEventArgs : EventArgs
    {
        public Side Side { get; set; }
    }
}
