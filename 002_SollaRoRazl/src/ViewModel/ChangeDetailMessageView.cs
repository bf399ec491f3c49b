using System;
using SollaRo.Razl.Models;

namespace SollaRo.Razl.ViewModel
{
	using Support;

	/// <summary>
	///   Displays a message to the user in the comparison/merge table
	/// </summary>
	public class ChangeDetailMessageView : DependentBindingObject, IChangeDetail
	{
		/// <summary>
		///   Gets or sets the change's action
		/// </summary>
		public string Action
		{
			// Always returns "Message" and discards writes. The same holds for every member below
			// except CompareState and Message.
			get
			{
				return "Message";
			}
			set
			{
				// Message does not have an action
			}
		}

		/// <summary>
		///   Gets or sets the change's id (usually an item or field id)
		/// </summary>
		public Guid Id
		{
			get
			{
				return Guid.Empty;
			}
			set
			{
				// Message does not have an id
			}
		}

		/// <summary>
		///   Gets or sets the change's item Crc
		/// </summary>
		public uint? ItemCrc
		{
			get
			{
				return default(uint?);
			}
			set
			{
				// Message does not have an item Crc
			}
		}

		/// <summary>
		///   Gets or sets the change's item view pair
		/// </summary>
		public SitecoreItemPairView ItemViewPair
		{
			get
			{
				return null;
			}
			set
			{
				// Message does not have an item view pair
			}
		}

		/// <summary>
		///   Gets or sets the change's language
		/// </summary>
		public string Language
		{
			get
			{
				return null;
			}
			set
			{
				// Message does not have a language
			}
		}

		/// <summary>
		///   Gets or sets the change's path
		/// </summary>
		public string Path
		{
			get
			{
				return null;
			}
			set
			{
				// Message does not have a path
			}
		}

		/// <summary>
		///   Gets or sets the change's side
		/// </summary>
		public Side Side
		{
			get
			{
				// Reports Left although a message belongs to neither side, so side-based filtering
				// groups messages with left-side changes.
				return Side.Left;
			}
			set
			{
				// Message does not have a side
			}
		}

		/// <summary>
		///   Gets or sets the change's user
		/// </summary>
		public string User
		{
			get
			{
				return null;
			}
			set
			{
				// Message does not have a user
			}
		}

		/// <summary>
		///   Gets or sets the change's version
		/// </summary>
		public string Version
		{
			get
			{
				return null;
			}
			set
			{
				// Message does not have a version
			}
		}

        /// <summary>
        /// The only IChangeDetail member here that keeps what is written to it.
        /// </summary>
        public ItemCompareState CompareState { get; set; }

        public bool IsSelected
        {
            // Always false with the write ignored, so a message row never reports itself as
            // selected.
            get { return false; }
            set { }
        }

        /// <summary>
		///   Gets or sets the change's message
		/// </summary>
		public string Message
		{
			get
			{
				// Stored through DependentBindingObject's managed values under the key "Message".
				// The getter and setter must use the same key.
				return GetManagedValue<string>("Message");
			}
			set
			{
				SetManagedValue("Message", value);
			}
		}
	}
}
