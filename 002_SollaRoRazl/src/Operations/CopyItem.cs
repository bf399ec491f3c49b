/*
 * Copies one item from the source database to the target. It reads the item's details from the
 * source and writes them to the target in one call, then runs a separate SetFieldValue child
 * operation for each blob field found in the shared, versioned and unversioned sections. Each
 * child gets this operation's connections and forwards its status messages through OnStatusChange.
 * Status messages, the message box and creation of the child operations go through the
 * dispatcher's ViewDispatch at ApplicationIdle priority, while the database calls are made
 * directly by Execute. Cancellation is checked between steps, and returning early leaves whatever
 * was already written in the target.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using log4net;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.RazlClient;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Operations {
    /// <summary>
    ///     Operation to copy an item from one database to another.  This just copies the item and its fields, not the children
    ///     or parents.
    /// </summary>
    internal class CopyItem : ItemOperationBase {
        /// <summary>
        ///     Description of the command.
        /// </summary>
        private ObservableCollection<Inline> _description;

        /// <summary>
        /// </summary>
        /// <param name="owner">
        ///     The <see cref="SitecoreItemPairView" " /> where the operation was started.
        /// </param>
        /// <param name="itemPath">The path of the item to copy</param>
        /// <param name="itemId">The <see cref="Guid" /> id of the item to copy.</param>
        /// <param name="side">
        ///     <see cref="Side" />
        /// </param>
        public CopyItem(ISitecoreItemPair owner, string itemPath, Guid itemId, Side side)
            : base(owner, itemPath, itemId, side) {
        }


        /// <summary>
        ///     Command's description
        /// </summary>
        public override ObservableCollection<Inline> Description {
            // The inlines are built once, on first read, and then cached. Later changes to
            // ItemPath or to the connection names do not show in the description.
            get {
                if (_description == null) {
                    _description = new ObservableCollection<Inline>();
                    _description.Add(new Run("Copy "));
                    _description.Add(new Bold(new Run(ItemPath)));
                    _description.Add(new Run(" and all missing parents"));
                    _description.Add(new Run(" from "));
                    _description.Add(new Bold(new Run(SourceConnectionDetails.Name)));
                    _description.Add(new Run(" to "));
                    _description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
                }
                return _description;
            }
        }

        /// <summary>
        ///     Execute the operation
        /// </summary>
        /// <param name="dispatcher">
        ///     <see cref="IThreadDispatcher" />
        /// </param>
        public override void Execute(IThreadDispatcher dispatcher) {
            // The anonymous object carries the item id, the path and both database names into the
            // logging scope, which is disposed when Execute leaves, including on early return or
            // exception.
            using (LoggingWrapper lw = new LoggingWrapper("CopyItem", new {
                ItemId,
                ItemPath,
                SourceDb = SourceConnectionDetails.Name,
                TargetDb = TargetConnectionDetails.Name
            })) {
                // The first check runs before base.Execute, so a cancelled operation does no work
                // at all.
                if (Cancelled) {
                    return;
                }

                base.Execute(dispatcher);

                dispatcher.ViewDispatch(() => {
                    OnStatusChange(Strings.STATUS_Operation_CopyItem_Started.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name));
                }, DispatcherPriority.ApplicationIdle);

                if (Cancelled) {
                    return;
                }

                // The details are read before the cancellation check in the try block. A cancel at
                // that point discards them without touching the target.
                ItemDetails details = SourceConnection.GetItemDetails(SourceConnectionDetails.DatabaseName, ItemId, true);

                try {
                    if (Cancelled) {
                        return;
                    }
                    // Set the item's details
                    TargetConnection.SetItemDetails(TargetConnectionDetails.DatabaseName, ItemId, details);
                } catch (Exception ex) {
                    // Only this message text is handled. The match is case-sensitive, and on a
                    // match the user sees a message box and the field copy is skipped without an
                    // error being raised.
                    if (ex.Message.Contains("Can't find template for item")) {
                        Utility.Log.Error("Missing template");
                        dispatcher.ViewDispatch(() => SollaRo.Razl.Support.Utility.ShowMessage(string.Format(Strings.ERROR_Soap_TemplateMissing, ItemPath), MessageBoxButton.OK, MessageBoxImage.Hand), DispatcherPriority.ApplicationIdle);
                        return;
                    }
                    // Any other failure, including one with a slightly different message, is
                    // rethrown with its original stack trace.
                    throw;
                }

                // Now copy field data
                if (details != null) {
                    // A null section is skipped. Only fields whose Blob flag is set get a child
                    // operation here.
                    if (details.SharedFields != null) {
                        foreach (FieldInfo field in details.SharedFields.Where(x => x.Blob)) {
                            if (Cancelled) {
                                return;
                            }
                            SetFieldValue op = null;
                            // The operation is created inside the view dispatch and then
                            // configured and run directly by Execute.
                            dispatcher.ViewDispatch(() => {
                                op = new SetFieldValue(null, ItemPath, ItemId);
                            }, DispatcherPriority.ApplicationIdle);

                            // FieldId and FieldName alone identify a shared field. No language or
                            // version is set on the child.
                            op.FieldId = field.Id;
                            op.FieldName = field.Name;
                            op.SourceConnection = SourceConnection;
                            op.SourceConnectionDetails = SourceConnectionDetails;
                            op.TargetConnection = TargetConnection;
                            op.TargetConnectionDetails = TargetConnectionDetails;

                            op.StatusChange += (sender, args) => OnStatusChange(args.Message);
                            ExecuteOperation(op, dispatcher);
                        }
                    }

                    if (details.VersionedFields != null) {
                        // Fields are visited by version, then by language within that version. For
                        // example, two versions each with "en" and "de" give four passes over the
                        // language field lists.
                        foreach (FieldInfoVersioned version in details.VersionedFields) {
                            int versionNum = version.Number;
                            foreach (FieldLanguageInfo language in version.Languages) {
                                string languageName = language.Name;
                                foreach (FieldInfo field in language.Fields.Where(x => x.Blob)) {
                                    if (Cancelled) {
                                        return;
                                    }
                                    SetFieldValue op = null;
                                    dispatcher.ViewDispatch(() => {
                                        op = new SetFieldValue(null, ItemPath, ItemId);
                                    }, DispatcherPriority.ApplicationIdle);

                                    op.FieldId = field.Id;
                                    op.FieldName = field.Name;

                                    // LanguageId takes the language's Name. Together with
                                    // VersionNum, this targets the child at a single language
                                    // version.
                                    op.LanguageId = languageName;
                                    op.VersionNum = versionNum;
                                    op.SourceConnection = SourceConnection;
                                    op.SourceConnectionDetails = SourceConnectionDetails;
                                    op.TargetConnection = TargetConnection;
                                    op.TargetConnectionDetails = TargetConnectionDetails;

                                    op.StatusChange += (sender, args) => OnStatusChange(args.Message);
                                    ExecuteOperation(op, dispatcher);
                                }
                            }
                        }
                    }

                    // In this section cancellation is checked once per language rather than once
                    // per field, so every blob field of a language is copied before the next
                    // check.
                    if (details.Unversioned != null) {
                        foreach (FieldLanguageInfo language in details.Unversioned) {
                            if (Cancelled) {
                                return;
                            }
                            string languageName = language.Name;
                            foreach (FieldInfo field in language.Fields.Where(x => x.Blob)) {
                                SetFieldValue op = null;
                                dispatcher.ViewDispatch(() => {
                                    op = new SetFieldValue(null, ItemPath, ItemId);
                                }, DispatcherPriority.ApplicationIdle);

                                op.FieldId = field.Id;
                                op.FieldName = field.Name;

                                // Unversioned fields carry a language but no version number.
                                op.LanguageId = languageName;
                                op.SourceConnection = SourceConnection;
                                op.SourceConnectionDetails = SourceConnectionDetails;
                                op.TargetConnection = TargetConnection;
                                op.TargetConnectionDetails = TargetConnectionDetails;

                                op.StatusChange += (sender, args) => OnStatusChange(args.Message);
                                ExecuteOperation(op, dispatcher);
                            }
                        }
                    }

                    // This runs only when details were returned. When the source gives no details,
                    // the item is still written, but no finished message is sent and Progress is
                    // not set to 100.
                    dispatcher.ViewDispatch(() => {
                        // Progress is set to 100 together with the finished message, on the view
                        // thread.
                        Progress = 100;
                        OnStatusChange(Strings.STATUS_Operation_CopyItem_Finished.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name));
                    }, DispatcherPriority.ApplicationIdle);
                }
            }
        }
    }
}
