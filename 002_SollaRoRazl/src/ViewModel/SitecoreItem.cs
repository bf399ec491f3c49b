using System;
using System.Windows.Media.Imaging;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel
{
	/// <summary>
	/// An EventHandler that populates a bitmap url to an object
	/// </summary>
	/// <param name="sender">The sender</param>
	/// <param name="args">The args</param>
	public delegate void PopulateBitmapEventHandler(object sender, PopulateBitmapEventArgs args);
	/// <summary>
	/// One row of the side-by-side compare view, holding left and right values for the same item
	/// id.
	/// </summary>
	public class SitecoreItem : DependentBindingObject, ISitecoreItem
	{
		private string _leftIconUrl;
		private string _rightIconUrl;

		/// <summary>
		/// Gets the item's id
		/// </summary>
		public Guid ItemId { get; set; }
		/// <summary>
		/// Gets or sets the current item crc
		/// </summary>
		public uint? LeftCrc { get; set; }
		/// <summary>
		/// Gets or sets the current item crc
		/// </summary>
		public uint? RightCrc { get; set; }

		/// <summary>
		/// An event that fires when the side of this item should be displayed
		/// </summary>
		public event EventHandler ToItemLeft;
		/// <summary>
		/// An event that fires when the side of this item should be displayed
		/// </summary>
		public event EventHandler ToItemRight;

		/// <summary>
		/// Gets a command that calls goes to an item
		/// </summary>
		public RelayCommand GoToItemLeft { get; private set; }

		/// <summary>
		/// Gets a command that calls goes to an item
		/// </summary>
		public RelayCommand GoToItemRight { get; private set; }

		public SitecoreItem()
		{
			// Created once per instance, so bindings keep the same command for the item's
			// lifetime.
			GoToItemLeft = new RelayCommand(OnGoToItemLeft);
			GoToItemRight = new RelayCommand(OnGoToItemRight);
		}

		/// <summary>
		/// Raises the ToItemLeft event
		/// </summary>
		protected virtual void OnGoToItemLeft()
		{
			if (ToItemLeft != null)
				ToItemLeft(this, new SideEventArgs() { Side = Side.Left });
		}
		/// <summary>
		/// Raises the ToItemRight event
		/// </summary>
		protected virtual void OnGoToItemRight()
		{
			if (ToItemRight != null)
				ToItemRight(this, new SideEventArgs() { Side = Side.Right });
		}

		/// <summary>
		/// Gets the item's branch id
		/// </summary>
		public Guid BranchId
		{
			get { return GetManagedValue<Guid>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the left item's template id
		/// </summary>
		public Guid LeftTemplateId
		{
			get { return GetManagedValue<Guid>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the right item's template id
		/// </summary>
		public Guid RightTemplateId
		{
			get { return GetManagedValue<Guid>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the current item's name
		/// </summary>
		public string LeftName
		{
			get { return GetManagedValue<string>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the current item's parent id
		/// </summary>
		public Guid LeftParentId
		{
			get { return GetManagedValue<Guid>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the current item's path
		/// </summary>
		public string LeftPath
		{
			get { return GetManagedValue<string>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the url to the left icon
		/// </summary>
		public string LeftIconUrl
		{
			get { return _leftIconUrl; }
			set
			{
				// The url is kept in a plain field and only the bitmap goes through the managed
				// value, so bindings are told of the bitmap change, not the url change.
				_leftIconUrl = value;
				var args = new PopulateBitmapEventArgs() { IconUrl = _leftIconUrl, Side = Side.Left };
				// Handlers fill args.Icon synchronously; with no handler, or one that leaves Icon
				// unset, the bitmap becomes null even if an earlier icon was shown.
				OnPopulateBitmap(args);
				LeftIconBitmap = args.Icon;
			}
		}
		/// <summary>
		/// Gets a bitmap containing the left icon
		/// </summary>
		public BitmapSource LeftIconBitmap
		{
			get { return GetManagedValue<BitmapSource>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the item has children
		/// </summary>
		public bool LeftHasChildren
		{
			get { return GetManagedValue<bool>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets or sets the compare state of the item
		/// </summary>
		public ItemCompareState CompareState
		{
			get { return GetManagedValue<ItemCompareState>(); }
			set
			{
				// CompareStatePropertyChanged fires on every set, even when the value is
				// unchanged, unlike the change-checked setters in OperationBase.
				SetManagedValue(value);
				OnCompareStatePropertyChanged();
			}
		}
		/// <summary>
		/// Gets the current item's name
		/// </summary>
		public string RightName
		{
			get { return GetManagedValue<string>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the current item's parent id
		/// </summary>
		public Guid RightParentId
		{
			get { return GetManagedValue<Guid>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the current item's path
		/// </summary>
		public string RightPath
		{
			get { return GetManagedValue<string>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets the url to the icon
		/// </summary>
		public string RightIconUrl
		{
			get { return _rightIconUrl; }
			set
			{
				// Same flow as LeftIconUrl but for the right side; setting either url re-raises
				// PopulateBitmap.
				_rightIconUrl = value;
				var args = new PopulateBitmapEventArgs() { IconUrl = _rightIconUrl, Side = Side.Right };
				OnPopulateBitmap(args);
				RightIconBitmap = args.Icon;
			}
		}
		/// <summary>
		/// Gets a bitmap containing the icon
		/// </summary>
		public BitmapSource RightIconBitmap
		{
			get { return GetManagedValue<BitmapSource>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the item has children
		/// </summary>
		public bool RightHasChildren
		{
			get { return GetManagedValue<bool>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets or sets the name of the left database
		/// </summary>
		public string LeftDatabase
		{
			get { return GetManagedValue<string>(); }
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets or sets the name of the right database
		/// </summary>
		public string RightDatabase
		{
			get { return GetManagedValue<string>(); }
			set { SetManagedValue(value); }
		}

		/// <summary>
		/// Fires when the comparison state property changes
		/// </summary>
		public event EventHandler CompareStatePropertyChanged;

		/// <summary>
		/// Called when the comparison state property changes
		/// </summary>
		protected virtual void OnCompareStatePropertyChanged()
		{
			if (CompareStatePropertyChanged != null) CompareStatePropertyChanged(this, new EventArgs());
		}

		/// <summary>
		/// Fires when a bitmap needs to be generated from an icon url
		/// </summary>
		public event PopulateBitmapEventHandler PopulateBitmap;

		/// <summary>
		/// Raises the PopulateBitmap event
		/// </summary>
		/// <param name="args">The args</param>
		protected virtual void OnPopulateBitmap(PopulateBitmapEventArgs args)
		{
			if (PopulateBitmap != null) PopulateBitmap(this, args);
		}


		#region IMapProperties Members

		/// <summary>
		/// Populates this class with properties
		/// </summary>
		/// <param name="side">The side of the item</param>
		/// <param name="properties">The properties to map</param>
		public virtual void Map(Side side, ItemProperties properties)
		{
			// A null properties leaves every value from an earlier mapping in place, including the
			// other side.
			if (properties == null)
				return;
			// Id and branch id are shared, so mapping either side overwrites them; mapping the
			// right side after the left replaces the values the left set.
			ItemId = properties.Id;
			BranchId = properties.BranchId;
			string name = properties.Name;
			string path = properties.Path;
			string icon = properties.Icon;
			bool hasChildren = properties.HasChildren;
			if (side == Side.Left)
			{
				LeftName = name;
				LeftPath = path;
				// Setting the icon url raises PopulateBitmap right away, before the template,
				// parent, database and crc of this side are assigned.
				LeftIconUrl = icon;
				LeftHasChildren = hasChildren;
				// Any new data on either side resets the comparison, so a state computed earlier
				// must be computed again after mapping.
				CompareState = ItemCompareState.Unknown;
				LeftTemplateId = properties.TemplateId;
				LeftParentId = properties.ParentId;
				LeftDatabase = properties.Database;
				// A null crc stays null, which keeps "no checksum" separate from a checksum of
				// zero.
				LeftCrc = properties.ItemCrc;
			}
			else
			{
				RightName = name;
				RightPath = path;
				RightIconUrl = icon;
				RightHasChildren = hasChildren;
				CompareState = ItemCompareState.Unknown;
				RightTemplateId = properties.TemplateId;
				RightParentId = properties.ParentId;
				RightDatabase = properties.Database;
				RightCrc = properties.ItemCrc;
			}
		}
		#endregion
	}
}
