/*
 * Holds settings-screen state: an observable list of compare-ignore entries, plus string, int and
 * bool options kept in DependentBindingObject managed values under keys that match each property
 * name. The constructor always creates the Fields collection. It adds two sample entries only when
 * WPF reports design mode, so a designer preview has rows to show.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Models
{
    class SettingsModel : DependentBindingObject
    {
        public SettingsModel()
        {
            Fields = new ObservableCollection<CompareIgnoreEntry>();
            // At run time this check is false, so Fields starts empty until a caller fills it.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Fields.Add(new CompareIgnoreEntry("_Update By", CompareIgnoreType.Field));
                Fields.Add(new CompareIgnoreEntry("Some name", CompareIgnoreType.Language));
            }
        }

        /// <summary>
        /// A plain auto-property: assigning a new collection is not stored as a managed value, so
        /// bindings follow adds and removes on the existing instance.
        /// </summary>
        public ObservableCollection<CompareIgnoreEntry> Fields { get; set; }

        public string NewFieldName
        {
            get { return GetManagedValue<string>("NewFieldName"); }
            set { SetManagedValue("NewFieldName", value); }
        }

		public string LogFolder
		{
			get { return GetManagedValue<string>("LogFolder"); }
			set { SetManagedValue("LogFolder", value); }
		}

		/// <summary>
		/// Read as an int from the managed store; nothing in this class limits its range.
		/// </summary>
		public int HistoryEnginePeriod
		{
			get { return GetManagedValue<int>("HistoryEnginePeriod"); }
			set { SetManagedValue("HistoryEnginePeriod", value); }
		}

		public bool UseTLS12
		{
			get { return GetManagedValue<bool>("UseTLS12"); }
			set { SetManagedValue("UseTLS12", value); }
		}

		public bool CreateNewLogAtStart
		{
			get { return GetManagedValue<bool>("CreateNewLogAtStart"); }
			set { SetManagedValue("CreateNewLogAtStart", value); }
		}

        public bool IgnoreFieldTypeDifferences
        {
            get { return GetManagedValue<bool>("IgnoreFieldTypeDifferences"); }
            set { SetManagedValue("IgnoreFieldTypeDifferences", value); }
        }
    }
}
