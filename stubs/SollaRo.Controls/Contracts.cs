// Stand-in for the contracts of SollaRo.Controls (the maker's shared WPF controls library).
using System;

namespace SollaRo.Controls.Common.Contracts
{
    public class CloseWindowEventSourceEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }

    public delegate void CloseWindowEventSourceEventHandler(object sender, CloseWindowEventSourceEventArgs e);

    /// <summary>A view model that asks the window showing it to close, with a dialog result.</summary>
    public interface ICloseWindowEventSource
    {
        event CloseWindowEventSourceEventHandler CloseWindow;
    }
}

namespace SollaRo.Controls.FieldEditor.Contracts
{
    /// <summary>Turns an item id found in a field value into the item's path.</summary>
    public interface IGuidResolver
    {
        string GetGuidPath(Guid itemId);
    }
}
