/*
 * Editable model of a Sitecore connection whose values are kept through AutoBindingObject's
 * managed-value calls, under string keys named after each property. ConnectionChanged fires after
 * Url or WebRootPath is set, so listeners can react to a changed endpoint, and the thread counts
 * read as 4 when their stored value is 0.
 */
using SollaRo.Razl.Domain;
using SollaRo.Razl.Support;
using System;
using System.Collections.ObjectModel;

namespace SollaRo.Razl.Models {
	public class EditConnectionModel : AutoBindingObject, ISitecoreConnectionModel {

		/// <summary>
		/// Raised only by the Url and WebRootPath setters, after the new value is stored, and on
		/// every set, since the raise does not depend on whether the value changed.
		/// </summary>
		public event EventHandler ConnectionChanged;
		public string Name {
			// Each getter and setter pair passes the same key string, so both must be changed
			// together when a property is renamed.
			get { return this.GetManagedValue<string>("Name"); }
			set { this.SetManagedValue<string>("Name", value); }
		}
		public bool ReadOnlyConnection {
			get { return this.GetManagedValue<bool>("ReadOnlyConnection"); }
			set { this.SetManagedValue<bool>("ReadOnlyConnection", value); }
		}
		public string Url {
			get { return this.GetManagedValue<string>("Url"); }
			set {
				this.SetManagedValue<string>("Url", value);
				if (ConnectionChanged != null)
					ConnectionChanged(this, new EventArgs());
			}
		}
		public bool InstallAsAPackage {
			get { return this.GetManagedValue<bool>("InstallAsAPackage"); }
			set { this.SetManagedValue<bool>("InstallAsAPackage", value); }
		}

		
		public string WebRootPath {
			get { return this.GetManagedValue<string>("WebRootPath"); }
			set {
				this.SetManagedValue<string>("WebRootPath", value);
				if (ConnectionChanged != null)
					ConnectionChanged(this, new EventArgs());
			}
		}


		/// <summary>
		/// Plain auto-property, so replacing the collection makes no SetManagedValue call, unlike
		/// the other properties.
		/// </summary>
		public ObservableCollection<SitecoreDatabaseModel> Databases { get; set; }
		public bool EnableDatabase {
			get { return this.GetManagedValue<bool>("EnableDatabase"); }
			set { this.SetManagedValue<bool>("EnableDatabase", value); }
		}
		public bool IsConnectionComplete {
			get { return this.GetManagedValue<bool>("IsConnectionComplete"); }
			set { this.SetManagedValue<bool>("IsConnectionComplete", value); }
		}
		public bool IsBusy {
			get { return this.GetManagedValue<bool>("IsBusy"); }
			set { this.SetManagedValue<bool>("IsBusy", value); }
		}
		public bool DatabaseSelectorLoaded {
			get { return this.GetManagedValue<bool>("DatabaseSelectorLoaded"); }
			set { this.SetManagedValue<bool>("DatabaseSelectorLoaded", value); }
		}
		public SitecoreDatabaseModel Database {
			get { return this.GetManagedValue<SitecoreDatabaseModel>("Database"); }
			set { this.SetManagedValue<SitecoreDatabaseModel>("Database", value); }
		}


		public Guid AccessGuid {
			get { return this.GetManagedValue<Guid>("AccessGuid"); }
			set { this.SetManagedValue<Guid>("AccessGuid", value); }
		}
		public string DatabaseName {
			get { return this.GetManagedValue<string>("DatabaseName"); }
			set { this.SetManagedValue<string>("DatabaseName", value); }
		}
		public bool IsConnectionDirty {
			get { return this.GetManagedValue<bool>("IsConnectionDirty"); }
			set { this.SetManagedValue<bool>("IsConnectionDirty", value); }
		}

		public bool IsMultiThreaded {
			get { return this.GetManagedValue<bool>("IsMultiThreaded"); }
			set { this.SetManagedValue<bool>("IsMultiThreaded", value); }
		}
		public int WriteThreads {
			// Default threads is 4
			get {
				var value = this.GetManagedValue<int>("WriteThreads");
				// A stored 0 reads as 4, so setting 0 cannot be told apart from the default; 8
				// reads back as 8, and negative values pass through unchanged.
				return (value == 0) ? 4 : value;
			}
			set { this.SetManagedValue<int>("WriteThreads", value); }
		}
		public int ReadThreads {
			// Default threads is 4
			get {
				var value = this.GetManagedValue<int>("ReadThreads");
				// Same zero-to-4 mapping as WriteThreads, applied separately to the read count.
				return (value == 0) ? 4 : value; }
			set { this.SetManagedValue<int>("ReadThreads", value); }
		}
	}
}
