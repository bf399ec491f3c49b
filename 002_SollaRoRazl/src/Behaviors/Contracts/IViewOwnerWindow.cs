using System.Windows;

namespace SollaRo.Razl.Behaviors.Contracts
{
    /// <summary>
    /// A view model that opens dialogs of its own, and so needs the window that shows it as their
    /// owner; AttachOwnerWindow hands the window over.
    /// </summary>
    public interface IViewOwnerWindow
    {
        Window OwnerWindow { get; set; }
    }
}
