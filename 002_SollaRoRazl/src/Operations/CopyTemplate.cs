using System;
using SollaRo.Razl.Support;
using System.Collections.ObjectModel;
using System.Linq;
using log4net;
using System.Windows.Documents;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Operations {
    /// <summary>
    ///     Copies a template from one database to another
    /// </summary>
    /// <remarks>
    ///     The data in the source database will not change.  The data in the target database may change if the item exists in
    ///     the target.
    /// </remarks>
    public class CopyTemplate : ItemOperationBase {
        /// <summary>
        ///     Description of the command.
        /// </summary>
        private ObservableCollection<Inline> _description;

        /// <summary>
        ///     TRUE to include base templates.
        /// </summary>
        private readonly bool _includeBase;

        /// <summary>
        ///     TRUE to overwrite the item in the right.
        /// </summary>
        private readonly bool _overwrite;

        /// <summary>
        ///     The base template field.
        /// </summary>
        private readonly Guid _baseTemplateFieldId = new Guid("{D5DB34DD-17CC-4617-A012-2D4D66F3555B}");

        /// <summary>
        ///     <see cref="CopyTemplate" />
        /// </summary>
        /// <param name="owner">
        ///     The <see cref="SitecoreItemPairView" " /> where the operation was started.
        /// </param>
        /// <param name="itemPath">The path of the template to copy</param>
        /// <param name="itemId">The <see cref="Guid" /> id of the template to copy.</param>
        /// <param name="side">
        ///     <see cref="Side" />
        /// </param>
        /// <param name="includeBase">TRUE to include base templates</param>
        /// <param name="overwrite">TRUE to overwirite the item</param>
        public CopyTemplate(SitecoreItemPairView owner, string itemPath, Guid itemId, Side side, bool includeBase, bool overwrite)
            : base(owner, itemPath, itemId, side) {
            _includeBase = includeBase;
            _overwrite = overwrite;
        }

        /// <summary>
        ///     Command's description
        /// </summary>
        public override ObservableCollection<Inline> Description {
            get {
                if (_description == null) {
                    _description = new ObservableCollection<Inline>();
                    _description.Add(new Run("Copy template "));
                    _description.Add(new Bold(new Run(ItemPath)));
                    _description.Add(new Run(" and all missing parents"));
                    _description.Add(new Run(" from "));
                    _description.Add(new Bold(new Run(SourceConnectionDetails.Name)));
                    _description.Add(new Run(" to "));
                    _description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
                    if (_includeBase) {
                        _description.Add(new Run(" including all base templates."));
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
            using (LoggingWrapper lw = new LoggingWrapper("CopyTemplate", new {
                ItemId,
                ItemPath,
                SourceDb = SourceConnectionDetails.Name,
                TargetDb = TargetConnectionDetails.Name
            })) {
                if (Cancelled) {
                    return;
                }

                base.Execute(dispatcher);

                // get the item itself
                MigrateTemplate(dispatcher, _owner);
            }
        }

        /// <summary>
        ///     Migrates one template item
        /// </summary>
        /// <param name="dispatcher">
        ///     <see cref="IThreadDispatcher" />
        /// </param>
        /// <param name="template">The <see cref="ISitecoreItemPair"/> to migrate.</param>
        private void MigrateTemplate(IThreadDispatcher dispatcher, ISitecoreItemPair template) {
            // Templates whose path on the source side (opposite Side) starts with the System
            // templates prefix are not copied, and their base templates are not followed either.
            // The test is case-sensitive.
            if (Side == Side.Left ? template.RightPath.StartsWith("/sitecore/templates/System") : template.LeftPath.StartsWith("/sitecore/templates/System")) {
                return;
            }

            // create the operation to copy all the fields, etc...  
            CopyAll copyOp = new CopyAll(template, Side == Side.Left ? template.RightPath : template.LeftPath, template.ItemId, Side, _overwrite);
            copyOp.SourceConnection = SourceConnection;
            copyOp.TargetConnection = TargetConnection;
            copyOp.SourceConnectionDetails = SourceConnectionDetails;
            copyOp.TargetConnectionDetails = TargetConnectionDetails;
            copyOp.StatusChange += (sender, args) => OnStatusChange(args.Message);
            copyOp.Execute(dispatcher);
            AdditionalItemsToRefresh.Add(copyOp.ItemId);
            AdditionalItemsToRefresh.AddRange(copyOp.AdditionalItemsToRefresh);

            // With includeBase, the base template list is read from the source's shared fields.
            // It is a '|'-separated list of ids, and empty entries are skipped.
            FieldInfo baseTemplate = _includeBase ? SourceConnection.GetItemDetails(SourceConnectionDetails.DatabaseName, template.ItemId, true).SharedFields.FirstOrDefault(x => x.Id == _baseTemplateFieldId) : null;

            if (baseTemplate != null) {
                foreach (string val in baseTemplate.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)) {
                    SitecoreItemPairView item = GetItem(new Guid(val));

                    // Depth-first recursion with no record of visited templates: a base reached
                    // through two templates is copied once for each path that reaches it.
                    MigrateTemplate(dispatcher, item);
                }
            }
        }

        private SitecoreItemPairView GetItem(Guid id) {
            ItemProperties properties = SourceConnection.GetItemProperties(SourceConnectionDetails.DatabaseName, id);
            SitecoreItemPairView item = new SitecoreItemPairView();

            // Like CopyHistory, this maps the source properties onto the side opposite Side.
            item.Map(Side == Side.Left ? Side.Right : Side.Left, properties);

            return item;
        }
    }
}
