/*
 * Applies one item property change to the target as a queued operation, but Execute acts only when
 * PropertyName is exactly "Template Id". In that case it parses PropertyValue as a Guid and calls
 * ChangeTemplate on the target database. Any other property name runs only the base Execute and
 * sends no status messages. The description is built once and names both connections.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.RazlClient;

namespace SollaRo.Razl.Operations
{
    class SetPropertyValue : FieldOperationBase<SitecoreFieldPairView>
    {
		ObservableCollection<Inline> _description;

		public string PropertyName { get; set; }

		public string PropertyValue { get; set; }

        public SetPropertyValue(SitecoreFieldPairView owner, string itemPath, Guid itemId)
			: base(owner, itemPath, itemId)
        {

        }

        public override ObservableCollection<Inline> Description
        {
            get
            {
                if (_description == null)
                {
                    _description = new ObservableCollection<Inline>();
					_description.Add(new Run("Update the "));
					_description.Add(new Bold(new Run(PropertyName)));
					_description.Add(new Run(" on item "));
					_description.Add(new Bold(new Run(ItemPath)));
					_description.Add(new Run(" in "));
					_description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
					_description.Add(new Run(" with the value from "));
					_description.Add(new Bold(new Run(SourceConnectionDetails.Name)));
                }

                return _description;
            }
        }

		public override void Execute(IThreadDispatcher dispatcher)
		{
			if (Cancelled)
				return;
			base.Execute(dispatcher);
			// String equality here is ordinal and case-sensitive, so "template id" would be
			// ignored.
			if (PropertyName == "Template Id")
			{
				using (new LoggingWrapper("SetPropertyValue", new { ItemId, ItemPath, PropertyName, PropertyValue, Source = SourceConnectionDetails.Name, Target = TargetConnectionDetails.Name }))
				{
                    OnStatusChange(Strings.STATUS_Operation_SetPropertyValue_Started.Formatted(ItemId, ItemPath, PropertyName, TargetConnectionDetails.Name));

					// A cancel after the started message ends the operation without a finished
					// message.
					if (Cancelled)
						return;
					// new Guid throws FormatException when PropertyValue is not in a GUID format
					// and ArgumentNullException when it is null, after the started message has
					// already been sent.
					TargetConnection.ChangeTemplate(TargetConnectionDetails.DatabaseName, ItemId, new Guid(PropertyValue));
                    OnStatusChange(Strings.STATUS_Operation_SetPropertyValue_Finished.Formatted(ItemId, ItemPath, PropertyName, TargetConnectionDetails.Name));
				}
			}
		}
    }
}
