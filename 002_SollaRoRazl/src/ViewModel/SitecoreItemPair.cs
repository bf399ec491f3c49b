/*
 * Binding model for one item as seen in both compared databases, keeping left and right copies of
 * its name, path, template, parent, icon, children flag, CRC value and last update. Map fills one
 * side at a time from ItemProperties. Both sides share ItemId and BranchId, which each call
 * overwrites, and each call resets CompareState to Unknown. Icon bitmaps are not loaded here:
 * setting an icon URL raises PopulateBitmap and stores whatever bitmap the handler placed in the
 * event arguments. Navigation commands raise ToItemLeft or ToItemRight with the side attached.
 */
using System;
using System.Windows.Media.Imaging;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.ViewModel
{
	public class SitecoreItemPair : DependentBindingObject, ISitecoreItemPair, ISitecoreItem
	{
		#region Event
		public event EventHandler CompareStatePropertyChanged;
		public event EventHandler ToItemLeft;
		public event EventHandler ToItemRight;
		public event PopulateBitmapEventHandler PopulateBitmap;
		#endregion



		/// <summary>
		/// Backing fields rather than managed values, because the URL setters must also request the
		/// bitmap.
		/// </summary>
		private string _leftIconUrl;
		private string _rightIconUrl;

		/// <summary>
		/// Shared by both sides; Map overwrites it from whichever side it receives.
		/// </summary>
		public Guid ItemId { get; set; }
		public Guid BranchId
		{
			get { return GetManagedValue(() => BranchId); }
			set { SetManagedValue(() => BranchId, value); }
		}

		public Guid LeftTemplateId
		{
			get { return GetManagedValue(() => LeftTemplateId); }
			set { SetManagedValue(() => LeftTemplateId, value); }
		}

		public Guid RightTemplateId
		{
			get { return GetManagedValue(() => RightTemplateId); }
			set { SetManagedValue(() => RightTemplateId, value); }
		}

		public string LeftName
		{
			get { return GetManagedValue(() => LeftName); }
			set { SetManagedValue(() => LeftName, value); }
		}

		public Guid LeftParentId
		{
			get { return GetManagedValue(() => LeftParentId); }
			set { SetManagedValue(() => LeftParentId, value); }
		}

		public string LeftPath
		{
			get { return GetManagedValue(() => LeftPath); }
			set { SetManagedValue(() => LeftPath, value); }
		}

		public string LeftIconUrl
		{
			get { return _leftIconUrl; }
			// The handler runs synchronously, so it must fill args.Icon before returning;
			// PopulateBitmap has to be subscribed before the URL is set, or the bitmap is taken
			// from arguments that no handler touched.
			set
			{
				_leftIconUrl = value;

				var args = new PopulateBitmapEventArgs
				{
					IconUrl = _leftIconUrl,
					Side = Side.Left
				};

				OnPopulateBitmap(args);

				LeftIconBitmap = args.Icon;
			}
		}

		public BitmapSource LeftIconBitmap
		{
			get { return GetManagedValue(() => LeftIconBitmap); }
			set { SetManagedValue(() => LeftIconBitmap, value); }
		}

		public bool LeftHasChildren
		{
			get { return GetManagedValue(() => LeftHasChildren); }
			set { SetManagedValue(() => LeftHasChildren, value); }
		}

		/// <summary>
		/// Nullable, so a side can carry no CRC value at all.
		/// </summary>
		public uint? LeftCrc { get; set; }

		public DateTime LeftLastUpdateDate
		{
			get { return GetManagedValue(() => LeftLastUpdateDate); }
			set { SetManagedValue(() => LeftLastUpdateDate, value); }
		}

		public string LeftTemplatePath { get; set; }

		public ItemCompareState CompareState
		{
			get { return GetManagedValue(() => CompareState); }
			// Every set raises CompareStatePropertyChanged after the managed value is stored, even
			// when the new state equals the old one.
			set
			{
				SetManagedValue(() => CompareState, value);
				OnCompareStatePropertyChanged();
			}
		}


		public string RightName
		{
			get { return GetManagedValue(() => RightName); }
			set { SetManagedValue(() => RightName, value); }
		}

		public Guid RightParentId
		{
			get { return GetManagedValue(() => RightParentId); }
			set { SetManagedValue(() => RightParentId, value); }
		}

		public string RightPath
		{
			get { return GetManagedValue(() => RightPath); }
			set { SetManagedValue(() => RightPath, value); }
		}

		public string RightIconUrl
		{
			get { return _rightIconUrl; }
			set
			{
				_rightIconUrl = value;

				var args = new PopulateBitmapEventArgs
				{
					IconUrl = _rightIconUrl,
					Side = Side.Right
				};

				OnPopulateBitmap(args);

				RightIconBitmap = args.Icon;
			}
		}

		public BitmapSource RightIconBitmap
		{
			get { return GetManagedValue(() => RightIconBitmap); }
			set { SetManagedValue(() => RightIconBitmap, value); }
		}

		public bool RightHasChildren
		{
			get { return GetManagedValue(() => RightHasChildren); }
			set { SetManagedValue(() => RightHasChildren, value); }
		}

		public uint? RightCrc { get; set; }

		public string LeftDatabase
		{
			get { return GetManagedValue(() => LeftDatabase); }
			set { SetManagedValue(() => LeftDatabase, value); }
		}

		public string RightDatabase
		{
			get { return GetManagedValue(() => RightDatabase); }
			set { SetManagedValue(() => RightDatabase, value); }
		}

		public DateTime RightLastUpdateDate
		{
			get { return GetManagedValue(() => RightLastUpdateDate); }
			set { SetManagedValue(() => RightLastUpdateDate, value); }
		}

		public string RightTemplatePath { get; set; }


		public NewerItemSideState NewerItemSide
		{
			get { return GetManagedValue(() => NewerItemSide); }
			set { SetManagedValue(() => NewerItemSide, value); }
		}

		public RelayCommand GoToItemLeft { get; private set; }
		public RelayCommand GoToItemRight { get; private set; }

		public SitecoreItemPair()
		{
			GoToItemLeft = new RelayCommand(OnGoToItemLeft);
			GoToItemRight = new RelayCommand(OnGoToItemRight);
		}

		protected virtual void OnCompareStatePropertyChanged()
		{
			var handler = CompareStatePropertyChanged;

			if (handler != null)
				handler(this, new EventArgs());
		}

		protected virtual void OnPopulateBitmap(PopulateBitmapEventArgs args)
		{
			var handler = PopulateBitmap;
			// With no subscriber nothing runs, and the arguments keep their initial Icon.
			handler?.Invoke(this, args);
		}

		protected virtual void OnGoToItemLeft()
		{
			var handler = ToItemLeft;

			if (handler != null)
			{
				// The event is declared as a plain EventHandler, but the arguments are
				// SideEventArgs, so listeners can read which side to open.
				handler(this, new SideEventArgs
				{
					Side = Side.Left
				});
			}
		}

		protected virtual void OnGoToItemRight()
		{
			var handler = ToItemRight;

			if (handler != null)
			{
				handler(this, new SideEventArgs
				{
					Side = Side.Right
				});
			}
		}

		public virtual void Map(Side side, ItemProperties properties)
		{
			// Null properties leave the pair unchanged.
			if (properties == null) return;

			// Id and branch do not depend on the side, so mapping the right side after the left
			// overwrites them with the right side's values.
			ItemId = properties.Id;
            BranchId = properties.BranchId;

			var itemName = properties.Name;
			var itemPath = properties.Path;
			var itemIcon = properties.Icon;
			var itemHasChildren = properties.HasChildren;

			if (side == Side.Left)
			{
				LeftName = itemName;
				LeftPath = itemPath;
				// Setting the icon URL raises PopulateBitmap here, before the remaining left
				// fields are filled.
				LeftIconUrl = itemIcon;
				LeftHasChildren = itemHasChildren;
				// Mapping either side resets the state to Unknown, and the setter raises
				// CompareStatePropertyChanged.
				CompareState = ItemCompareState.Unknown;
				LeftTemplateId = properties.TemplateId;
				LeftParentId = properties.ParentId;
				LeftDatabase = properties.Database;
				LeftCrc = properties.ItemCrc;
				LeftLastUpdateDate = properties.LastUpdateDate;
				LeftTemplatePath = properties.TemplatePath;
			}
			else
			{
				// Any side other than Left fills the right fields in the same order.
				RightName = itemName;
				RightPath = itemPath;
				RightIconUrl = itemIcon;
				RightHasChildren = itemHasChildren;
				CompareState = ItemCompareState.Unknown;
				RightTemplateId = properties.TemplateId;
				RightParentId = properties.ParentId;
				RightDatabase = properties.Database;
				RightCrc = properties.ItemCrc;
				RightLastUpdateDate = properties.LastUpdateDate;
				RightTemplatePath = properties.TemplatePath;
			}
		}
	}
}
