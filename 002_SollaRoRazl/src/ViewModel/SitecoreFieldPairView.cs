/*
 * View model for one compared field or item property row, holding both sides' name, value, type
 * and links for a single item pair. Its commands turn user actions into operations raised on
 * AddOperation. These are either a straight copy of one side's value onto the other, or edits made
 * in a modal field editor that can yield one operation per side. The editor is chosen from the
 * field type, opens at the last saved size and position, and writes that geometry back to the
 * application settings when it closes. Other commands copy details to the clipboard or raise
 * GoToFieldTemplate and IgnoreField for a listener.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using SollaRo.Controls.FieldEditor;
using SollaRo.Controls.FieldEditor.ViewModels;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel
{
	[System.Diagnostics.DebuggerDisplay("Left Name: {LeftName} Right Name: {RightName} CompareState: {CompareState}")]
	public class SitecoreFieldPairView : DependentBindingObject, ISplittableTreeItem, ISitecoreItem, IComparableField, IHidableTreeItem
	{
		public event AddOperationEventHandler AddOperation;
		public event EventHandler GoToFieldTemplate;
		public event EventHandler IgnoreField;

		private ObservableCollection<ISplittableTreeItem> _items;

		public RelayCommand OperationToLeft { get; private set; }
		public RelayCommand OperationToRight { get; private set; }
		public RelayCommand GoToField { get; private set; }
		public RelayCommand<string> CopyInfo { get; private set; }
		public RelayCommand IgnoreFieldCommand { get; private set; }
		public RelayCommand UnignoreFieldCommand { get; private set; }
		public RelayCommand FieldCompareCommand { get; private set; }

		public bool IsSelected
		{
			get { return GetManagedValue<bool>(() => IsSelected); }
			set { SetManagedValue(() => IsSelected, value); }
		}

		public bool IgnoredField
		{
			get { return GetManagedValue<bool>(() => IgnoredField); }
			set { SetManagedValue(() => IgnoredField, value); }
		}

		public bool IsExpanded
		{
			get { return GetManagedValue<bool>(() => IsExpanded); }
			set { SetManagedValue(() => IsExpanded, value); }
		}

		public bool IsInOperationList
		{
			get { return GetManagedValue<bool>(() => IsInOperationList); }
			set { SetManagedValue(() => IsInOperationList, value); }
		}

		public double LeftColumnWidth
		{
			get { return GetManagedValue(() => LeftColumnWidth); }
			set { SetManagedValue(() => LeftColumnWidth, value); }
		}

		public double RightColumnWidth
		{
			get { return GetManagedValue(() => RightColumnWidth); }
			set { SetManagedValue(() => RightColumnWidth, value); }
		}

		public string RightColumnMargin
		{
			get { return GetManagedValue(() => RightColumnMargin); }
			set { SetManagedValue(() => RightColumnMargin, value); }
		}

		public SitecoreItemPairView SitecoreItem { get; private set; }

		public Guid FieldId { get; set; }
		public int? VersionNum { get; set; }
		public string LanguageName { get; set; }
		public bool IsProperty { get; set; }
		public bool IsUpdatableElement { get; set; }
		public bool IsField { get; set; }

		public string LeftName { get; set; }
		public string LeftValue { get; set; }
		public string LeftType { get; set; }
		public List<SitecoreFieldLink> LeftLinks { get; set; }

		public string RightName { get; set; }
		public string RightValue { get; set; }
		public string RightType { get; set; }
		public List<SitecoreFieldLink> RightLinks { get; set; }

		public FieldCompareState CompareState { get; set; }

		public ObservableCollection<ISplittableTreeItem> Items
		{
			get { return _items; }
		}

		public Guid ItemId
		{
			get { return SitecoreItem.ItemId; }
		}


		public bool IsHidable
		{
			get { return GetManagedValue(() => IsHidable); }
			set { SetManagedValue(() => IsHidable, value); }
		}

		public SitecoreFieldPairView(SitecoreItemPairView sitecoreItem)
		{
			_items = new ObservableCollection<ISplittableTreeItem>();

			SitecoreItem = sitecoreItem;
			RightColumnMargin = "0";

			// Commands are built after SitecoreItem is assigned, since their enabled checks
			// consult the pair.
			InitCommands();
		}

		public bool CanDoLeftOperation()
		{
			// No owning pair means the operation is allowed; otherwise the pair's rule for writing
			// the left side applies.
			return SitecoreItem == null || SitecoreItem.CanDoLeftOperation();
		}

		public bool CanDoRightOperation()
		{
			return SitecoreItem == null || SitecoreItem.CanDoRightOperation();
		}

		private void InitCommands()
		{
			OperationToLeft = new RelayCommand(OnOperationToLeft, CanDoLeftOperation);
			OperationToRight = new RelayCommand(OnOperationToRight, CanDoRightOperation);
			GoToField = new RelayCommand(OnGoToFieldTemplate);
			CopyInfo = new RelayCommand<string>(OnCopyInfo);
			// Ignore and unignore both raise IgnoreField; IgnoredField only decides which of the
			// two is enabled.
			IgnoreFieldCommand = new RelayCommand(OnIgnoreField, () => !IgnoredField);
			UnignoreFieldCommand = new RelayCommand(OnIgnoreField, () => IgnoredField);
			FieldCompareCommand = new RelayCommand(OnFieldCompare, CanDoFieldCompare);
		}

		private bool CanDoFieldCompare()
		{
			// The editor is picked from the left type alone, so comparison is offered only when
			// both sides report the same type string.
			return LeftType == RightType;
		}

		private void OnFieldCompare()
		{
			FieldEditorDialogViewModel model = null;

			// The text "<null>" marks a side without the field; the editor receives a real null
			// instead of that marker.
			var leftContent = LeftValue == "<null>" ? null : LeftValue;
			var rightContent = RightValue == "<null>" ? null : RightValue;

			// Type names are matched in lower case, so "Droplink" and "droplink" pick the same
			// editor; any type not listed leaves model null.
			switch (LeftType.ToLower())
			{
				//MultilistType
				case "checklist":
				case "droplink":
				case "droptree":
				case "grouped droplink":
				case "multilist":
				case "multilist with search":
				case "tree list":
				case "treelist":
				case "treelist with search":
				case "treelistex":
				case "reference":
					model = new MultiListFieldEditorDialogViewModel(SitecoreItem.Model.GuidResolver, leftContent, rightContent);
					break;
				//XmlType
				case "layout":
				case "image":
				case "general link":
				case "tracking":
					model = new XmlFieldEditorDialogViewModel(SitecoreItem.Model.GuidResolver, leftContent, rightContent);
					break;
			}

			// Any type not matched above gets the plain text editor.
			model = model ?? new TextFieldEditorDialogViewModel(leftContent, rightContent); 
			var dialog = new FieldEditorDialog();
			// Each side is editable in the dialog only if the item pair allows writing that side.
			model.LeftReadOnly = !SitecoreItem.CanDoLeftOperation();
			model.RightReadOnly = !SitecoreItem.CanDoRightOperation();

			dialog.DataContext = model;
			dialog.Owner = Application.Current.MainWindow;

			// A stored width or height of zero is treated as no saved geometry, so the dialog
			// centres on its owner; otherwise the last position and size are restored.
			if (Properties.Settings.Default.FieldEditorWidth == 0 || Properties.Settings.Default.FieldEditorHeight == 0)
			{
				dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}
			else
			{
				dialog.Top = Properties.Settings.Default.FieldEditorTop;
				dialog.Left = Properties.Settings.Default.FieldEditorLeft;
				dialog.Width = Properties.Settings.Default.FieldEditorWidth;
				dialog.Height = Properties.Settings.Default.FieldEditorHeight;
			}

			var result = dialog.ShowDialog();

			// Geometry is stored whether the dialog was accepted or cancelled, using the actual
			// rendered size rather than the requested one.
			Properties.Settings.Default.FieldEditorTop = dialog.Top;
			Properties.Settings.Default.FieldEditorLeft = dialog.Left;
			Properties.Settings.Default.FieldEditorWidth = dialog.ActualWidth;
			Properties.Settings.Default.FieldEditorHeight = dialog.ActualHeight;

			// ShowDialog returns a nullable bool, and only an explicit true applies the edits.
			if (result != null && result.Value)
			{
				// A side yields its own SetFieldValue only if its text differs from the original
				// and that side is writable; the field name is taken from that side first.
				if (LeftValue != model.LeftContent && SitecoreItem.CanDoLeftOperation())
				{
					// An absent field left empty is not a change. With LeftValue "<null>" and the
					// editor returning null, the outer check passes because "<null>" differs from
					// null, but this test stops the operation, so nothing is written onto the
					// missing field.
					if (LeftValue != "<null>" || !string.IsNullOrEmpty(model.LeftContent))
					{
						OnAddOperation(new SetFieldValue(this, SitecoreItem.LeftPath, ItemId)
						{
							FieldId = FieldId,
							FieldName = LeftName ?? RightName,
							FieldValue = model.LeftContent,
							LanguageId = LanguageName,
							VersionNum = VersionNum,
							FromEditor = true

						}, Side.Right);
					}
				}

				// The same rules apply to the right side, with Left reported as the source.
				if (RightValue != model.RightContent && SitecoreItem.CanDoRightOperation())
				{
					if (RightValue != "<null>" || !string.IsNullOrEmpty(model.RightContent))
					{
						OnAddOperation(new SetFieldValue(this, SitecoreItem.RightPath, ItemId)
						{
							FieldId = FieldId,
							FieldName = RightName ?? LeftName,
							FieldValue = model.RightContent,
							LanguageId = LanguageName,
							VersionNum = VersionNum,
							FromEditor = true

						}, Side.Left);
					}
				}
			}
		}

		private void OnCopyInfo(string param)
		{
			string value = null;

			// A parameter that matches no case leaves value null, so the clipboard ends up holding
			// empty text.
			switch (param)
			{
				case "CopyFieldId":
					// Format "B" gives the 32 hex digits in hyphenated groups enclosed in braces.
					value = FieldId.ToString("B");

					break;
				case "LeftCopyValue":
					value = LeftValue;

					break;
				case "LeftCopyFieldName":
					value = LeftName;

					break;
				case "LeftCopyFieldType":
					value = LeftType;

					break;
				case "RightCopyValue":
					value = RightValue;
					break;
				case "RightCopyFieldName":
					value = RightName;
					break;
				case "RightCopyFieldType":
					value = RightType;
					break;
			}

			// A side without the field copies empty text.
			Clipboard.Clear();
			Clipboard.SetText(value ?? string.Empty);
		}

		protected void OnOperationToLeft()
		{
			// Properties and fields use different operations: a property is set by name only,
			// while a field is set by id together with its language and version.
			if (IsProperty)
			{
				// Copies the right value onto the left path, so Right is the source; the name
				// falls back to the right side's when the left side has none.
				OnAddOperation(new SetPropertyValue(this, SitecoreItem.LeftPath, ItemId)
				{
					PropertyName = LeftName ?? RightName,
					PropertyValue = RightValue

				}, Side.Right);
			}
			else
			{
				OnAddOperation(new SetFieldValue(this, SitecoreItem.LeftPath, ItemId)
				{
					FieldId = FieldId,
					FieldName = LeftName ?? RightName,
					FieldValue = RightValue,
					LanguageId = LanguageName,
					VersionNum = VersionNum,

				}, Side.Right);
			}
				
		}

		protected void OnOperationToRight()
		{
			if (IsProperty)
			{
				OnAddOperation(new SetPropertyValue(this, SitecoreItem.RightPath, ItemId)
				{
					PropertyName = RightName ?? LeftName,
					PropertyValue = LeftValue

				}, Side.Left);
			}
			else
			{
				// Mirror of the left copy: the left value goes to RightPath with Left as the
				// source, and the right name is preferred.
				OnAddOperation(new SetFieldValue(this, SitecoreItem.RightPath, ItemId)
				{
					FieldId = FieldId,
					FieldName = RightName ?? LeftName,
					FieldValue = LeftValue,
					LanguageId = LanguageName,
					VersionNum = VersionNum,

				}, Side.Left);
			}
		}

		protected virtual void OnAddOperation(IOperation operation, Side sourceSide)
		{
			// Copied to a local so that an unsubscribe between the check and the call cannot leave
			// a null handler.
			var handler = AddOperation;

			if (handler != null)
			{
				handler(this, new AddOperationEventArgs
				{
					Operation = operation,
					SourceSide = sourceSide
				});
			}
		}

		protected void OnGoToFieldTemplate()
		{
			var handler = GoToFieldTemplate;

			if (handler != null)
				handler(this, new EventArgs());
		}

		protected void OnIgnoreField()
		{
			var handler = IgnoreField;

			if (handler != null)
				handler(this, new EventArgs());
		}
	}
}
