using System;
using SollaRo.Razl.Support;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using SollaRo.Razl.ViewModel;
using System.Collections;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.RazlClient;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Operations {
    /// <summary>
    ///     Operation to copy all fields from a folder from one database to another
    /// </summary>
    internal class CopyVersion : FieldOperationBase<SitecoreFieldFolderView> {
        /// <summary>
        ///     Description of the command.
        /// </summary>
        private ObservableCollection<Inline> _description;

        /// <summary>
        /// </summary>
        /// <param name="owner">
        ///     The <see cref="SitecoreFieldFolderView" /> where the operation was started.
        /// </param>
        /// <param name="itemPath">The path of the item</param>
        /// <param name="itemId">The <see cref="Guid" /> id of the item.</param>
        public CopyVersion(SitecoreFieldFolderView owner, string itemPath, Guid itemId) : base(owner, itemPath, itemId) {
        }


        /// <summary>
        ///     The language id
        /// </summary>
        public string LanguageId { get; set; }

        /// <summary>
        ///     The language name.
        /// </summary>
        public string LanguageName { get; set; }

        /// <summary>
        ///     The version number.  This can be null.
        /// </summary>
        public int? VersionNum { get; set; }

        /// <summary>
        ///     True to remove a version from the target database.
        /// </summary>
        public bool RemoveVersion { get; set; }

        /// <summary>
        ///     The version number and the language that versioned fields are written to on the
        ///     target; the source's own when null.
        /// </summary>
        public int? TargetVersionNum { get; set; }

        public string TargetLanguageId { get; set; }

        /// <summary>
        ///     The type of version folder.
        /// </summary>
        public FolderType FolderType { get; set; }

        /// <summary>
        ///     Command's description
        /// </summary>
        public override ObservableCollection<Inline> Description {
            get {
                if (_description == null) {
                    _description = new ObservableCollection<Inline>();
                    if (RemoveVersion) {
                        _description.Add(new Run("Remove "));
                    } else {
                        _description.Add(new Run("Copy all "));
                    }

                    // The check is on LanguageId, but LanguageName is what gets shown.
                    if (!string.IsNullOrEmpty(LanguageId)) {
                        _description.Add(new Bold(new Run(LanguageName)));
                        _description.Add(new Run(" "));
                    }
                    if (VersionNum.HasValue) {
                        _description.Add(new Run("fields for version "));
                        _description.Add(new Bold(new Run(VersionNum.ToString())));
                    } else {
                        // Folder types other than these two add no label before "fields".
                        switch (FolderType) {
                            case FolderType.Shared:
                                _description.Add(new Bold(new Run("All Shared ")));
                                break;
                            case FolderType.Unversioned:
                                _description.Add(new Bold(new Run("Unversioned ")));
                                break;
                        }
                        _description.Add(new Run("fields"));
                    }
                    _description.Add(new Run(" of "));
                    _description.Add(new Bold(new Run(ItemPath)));
                    _description.Add(new Run(" from "));
                    // A removal names only the target database, since nothing is read from the
                    // source.
                    if (!RemoveVersion) {
                        _description.Add(new Bold(new Run(SourceConnectionDetails.Name)));
                        _description.Add(new Run(" to "));
                        _description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
                    } else {
                        _description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
                    }
                }
                return _description;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="dispatcher">
        ///     <see cref="IThreadDispatcher" />
        /// </param>
        public override void Execute(IThreadDispatcher dispatcher) {
            base.Execute(dispatcher);
            using (LoggingWrapper lw = new LoggingWrapper("CopyVersion", new {
                ItemId,
                ItemPath,
                SourceDb = SourceConnectionDetails.Name,
                TargetDb = TargetConnectionDetails.Name,
                Remove = RemoveVersion
            })) {
                OnStatusChange(Strings.STATUS_Operation_CopyVersion_Started.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name));

                if (Cancelled) {
                    return;
                }

                // Field views are collected from the whole tree under the owner folder, descending
                // through nested folders.
                List<SitecoreFieldPairView> fields = GetChildFields(Owner.Items).ToList();

                // With no fields the operation returns without a finished status.
                if (!fields.Any()) {
                    return;
                }
                int progress = 0;
                // Each field advances progress by an equal share. For example, 4 fields give 25
                // each.
                float originalIncrement = 100f / fields.Count;

                // Fields with a version number go first, then those without one. OrderBy is
                // stable, so tree order is kept within each group.
                foreach (SitecoreFieldPairView field in fields.OrderBy(f => { if (!f.VersionNum.HasValue) return 1; return 0; })) {
                    if (Cancelled) {
                        return;
                    }

                    FieldData srcData = null;
                    // In remove mode the source is not read, and SetField receives null data for
                    // every field.
                    if (!RemoveVersion) {
                        srcData = SourceConnection.GetField(SourceConnectionDetails.DatabaseName, ItemId, field.FieldId, field.LanguageName, field.VersionNum);
                    }

                    if (Cancelled) {
                        return;
                    }

                    // When copying, a field that has no data in the source is skipped, so the
                    // target keeps its value.
                    if (srcData != null || RemoveVersion) {
                        TargetConnection.SetField(TargetConnectionDetails.DatabaseName, ItemId, field.FieldId,
                            string.IsNullOrEmpty(field.LanguageName) ? field.LanguageName : TargetLanguageId ?? field.LanguageName,
                            field.VersionNum.HasValue ? TargetVersionNum ?? field.VersionNum : null, srcData);
                    }

                    // Pre-increment counts the current field, so with 4 fields the values are 25,
                    // 50, 75 and 100.
                    Progress = (int) (++progress * originalIncrement);
                }

                OnStatusChange(Strings.STATUS_Operation_CopyVersion_Finished.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name));
            }
        }

        /// <summary>
        ///     Get all the field to copy or remove
        /// </summary>
        /// <param name="items">
        ///     <see cref="ISplittableTreeItem" />
        /// </param>
        /// <returns>
        ///     <see cref="SitecoreFieldPairView" />
        /// </returns>
        private IEnumerable<SitecoreFieldPairView> GetChildFields(IEnumerable<ISplittableTreeItem> items) {
            // Lazy and recursive: any tree item that is not a field is searched through its
            // children.
            foreach (ISplittableTreeItem item in items) {
                if (item is SitecoreFieldPairView) {
                    yield return (SitecoreFieldPairView) item;
                } else {
                    foreach (SitecoreFieldPairView view in GetChildFields(item.Items)) {
                        yield return view;
                    }
                }
            }
        }
    }
}
