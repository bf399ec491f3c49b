/*
 * Carries one side plus an icon bitmap and its URL as an event's payload.
 */
namespace SollaRo.Razl.ViewModel
{
    using System;
    using System.Windows.Media.Imaging;
    using SollaRo.Razl.Models;

    public class PopulateBitmapEventArgs : EventArgs
    {
        public Side Side { get; set; }
        public BitmapSource Icon;
        public string IconUrl;
    }
}
