/*
 * Builds a side-by-side comparison of one language and version of an item's fields against
 * another, and queues copy or set-value operations on a controller from that comparison. The
 * constructor pulls the per-language, per-version folders out of the supplied tree items, fills
 * each side's language list and picks starting languages. A PropertyChanged handler then drives a
 * cascade: a language change refills that side's version list, and a version change rebuilds
 * Fields. The commands act on _leftVersion and _rightVersion, which only PopulateFieldList
 * assigns, so they always work on the pair from the latest rebuild. The two classes at the end are
 * row types for Fields: one header row followed by one row per field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using SollaRo.Razl.Behaviors.Contracts;
using SollaRo.Razl.Controllers;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel.CompareVersions
{
    public class CompareVersionsViewModel : AutoBindingObject, IViewOwnerWindow
    {
        /// <summary>
        /// Flat list of every language/version folder found under the All folders; the language
        /// lists, version lists and field rows are all derived from it.
        /// </summary>
        private List<SitecoreVersionedFieldFolderView> _versionedFieldsCollection;
        private RazlController _controller;
        /// <summary>
        /// The version folders matched by the most recent PopulateFieldList; the commands read
        /// these and stay null until a rebuild finds a match.
        /// </summary>
        private SitecoreVersionedFieldFolderView _leftVersion;
        private SitecoreVersionedFieldFolderView _rightVersion;

        public Window OwnerWindow { get; set; }

        /// <summary>
        /// The subscription comes before any property is set, and the collections are created
        /// before the populate calls, because setting a language runs handlers that clear those
        /// collections. _versionedFieldsCollection must be assigned before PopulateLanguages, since
        /// the cascaded handlers query it.
        /// </summary>
        public CompareVersionsViewModel(RazlController controller, IEnumerable<ISplittableTreeItem> fields)
        {
            _controller = controller;
            PropertyChanged += CompareVersionsViewModel_PropertyChanged;
            LeftSideVersions = new ObservableCollection<int>();
            LeftSideLanguages = new ObservableCollection<string>();
            RightSideVersions = new ObservableCollection<int>();
            RightSideLanguages = new ObservableCollection<string>();
            Fields = new ObservableCollection<BaseFieldCompareVersionViewModel>();

            _versionedFieldsCollection = PopulateLanguagesAndVersions(fields);
            PopulateLanguages();
            ChooseInitialLanguage();
        }

        /// <summary>
        /// At runtime this constructor leaves every property unset and _controller null. In design
        /// mode it fills sample data without subscribing to PropertyChanged, so these assignments
        /// trigger no cascade.
        /// </summary>
        public CompareVersionsViewModel()
        {
            // special sample stuff for designer
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                LeftSideVersion = 3;
                LeftSideVersions = new ObservableCollection<int>(new int[] {1, 2, 3, 4, 5});
                RightSideVersion = 7;
                RightSideVersions = new ObservableCollection<int>(new int[]
                {
                    6, 7, 8, 9
                });
                LeftSideLanguage = "en";
                LeftSideLanguages = new ObservableCollection<string>(new[]
                {
                    "en", "fr-CA", "de-DE"
                });
                RightSideLanguage = "en";
                RightSideLanguages = new ObservableCollection<string>(new string[]
                {
                    "en", "en-GB", "fr-CA"
                });
                Fields = new ObservableCollection<BaseFieldCompareVersionViewModel>(new BaseFieldCompareVersionViewModel[]
                {
                    new CompareVersionFieldFolderViewModel()
                    {
                        CompareState = FieldCompareState.Different,
                        LeftLanguage = "English",
                        LeftLanguageCode = "en",
                        LeftVersion = 3,
                        RightLanguage = "English",
                        RightLanguageCode = "en",
                        RightVersion = 7
                    },
                    new CompareVersionFieldViewModel
                    {
                        CompareState = FieldCompareState.Same,
                        LeftFieldName = "Field1",
                        LeftFieldType = "Type1",
                        LeftFieldValue = "Same Value",
                        RightFieldName = "Field1",
                        RightFieldType = "Type1",
                        RightFieldValue = "Same Value"
                    },
                    new CompareVersionFieldViewModel
                    {
                        CompareState = FieldCompareState.TypesDifferent,
                        LeftFieldName = "Field2",
                        LeftFieldType = "Type2a",
                        LeftFieldValue = "Same Value",
                        RightFieldName = "Field2",
                        RightFieldType = "Type2b",
                        RightFieldValue = "Same Value"
                    },
                    new CompareVersionFieldViewModel
                    {
                        CompareState = FieldCompareState.Different,
                        LeftFieldName = "Field3",
                        LeftFieldType = "Type3",
                        LeftFieldValue = "Different3",
                        RightFieldName = "Field3",
                        RightFieldType = "Type3",
                        RightFieldValue = "Different2"
                    },
                    new CompareVersionFieldViewModel
                    {
                        CompareState = FieldCompareState.RightMissing,
                        LeftFieldName = "Field4",
                        LeftFieldType = "Type4",
                        LeftFieldValue = "Same Value"
                    },
                    new CompareVersionFieldViewModel
                    {
                        CompareState = FieldCompareState.LeftMissing,
                        RightFieldName = "Field5",
                        RightFieldType = "Type5",
                        RightFieldValue = "Same Value"
                    },
                });

            }
        }

        #region Properties

        /// <summary>
        /// Stored through AutoBindingObject's managed values; the handler keys off this property
        /// name. When the selected language has no qualifying versions, this becomes 0 rather than
        /// null, because FirstOrDefault on an int list yields 0.
        /// </summary>
        public int? LeftSideVersion { get { return GetManagedValue<int?>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<int> LeftSideVersions { get { return GetManagedValue<ObservableCollection<int>>(); }
            set { SetManagedValue(value); }
        }

        public int? RightSideVersion { get { return GetManagedValue<int?>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<int> RightSideVersions { get { return GetManagedValue<ObservableCollection<int>>(); }
            set { SetManagedValue(value); }
        }

        public string LeftSideLanguage { get { return GetManagedValue<string>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<string> LeftSideLanguages { get { return GetManagedValue<ObservableCollection<string>>(); }
            set { SetManagedValue(value); }
        }

        public string RightSideLanguage { get { return GetManagedValue<string>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<string> RightSideLanguages { get { return GetManagedValue<ObservableCollection<string>>(); }
            set { SetManagedValue(value); }
        }

        /// <summary>
        /// The first entry is always the header row; field rows follow in name order.
        /// </summary>
        public ObservableCollection<BaseFieldCompareVersionViewModel> Fields { get { return GetManagedValue<ObservableCollection<BaseFieldCompareVersionViewModel>>(); }
            set { SetManagedValue(value); }
        }


        #endregion

        #region "Logic"

        /// <summary>
        /// Takes the first SitecoreFieldFolderView whose FolderType is All, then each of its
        /// versioned child folders that is also of type All. The children of those folders are
        /// collected, and each child represents one language/version. Without an All folder the
        /// result is empty, and every list stays empty. If several All subfolders hold the same
        /// version, it is added more than once.
        /// </summary>
        private List<SitecoreVersionedFieldFolderView> PopulateLanguagesAndVersions(IEnumerable<ISplittableTreeItem> fields)
        {
            List<SitecoreVersionedFieldFolderView> versionedFieldsCollection = new List<SitecoreVersionedFieldFolderView>();
            SitecoreFieldFolderView allFolder = fields.OfType<SitecoreFieldFolderView>().Where(f => f.FolderType == FolderType.All)
                .FirstOrDefault();
            if (allFolder != null)
            {
                foreach (SitecoreVersionedFieldFolderView versionedFolder in allFolder.Items.OfType<SitecoreVersionedFieldFolderView>().Where(f => f.FolderType == FolderType.All))
                {
                    // only look at versions in the all folder
                    versionedFieldsCollection.AddRange(versionedFolder.Items.OfType<SitecoreVersionedFieldFolderView>());
                }
            }
            return versionedFieldsCollection;
        }

        /// <summary>
        /// A language is offered on a side only if at least one of its version folders holds a
        /// field pair with a name on that side. The HashSets remove duplicates and keep first-seen
        /// order. Example: en v1 (left names only), en v2 (both sides) and fr v1 (right only) give
        /// left [en] and right [en, fr].
        /// </summary>
        private void PopulateLanguages()
        {
            // Clearing the selections first also runs the version and field handlers, so stale
            // versions and rows are dropped before the lists are refilled.
            LeftSideLanguage = null;
            RightSideLanguage = null;

            LeftSideVersions.Clear();
            LeftSideLanguages.Clear();
            RightSideVersions.Clear();
            RightSideLanguages.Clear();

            HashSet<string> leftSeen = new HashSet<string>();
            HashSet<string> rightSeen = new HashSet<string>();

            foreach (SitecoreVersionedFieldFolderView item in _versionedFieldsCollection)
            {
                // A non-null LeftName is the test for whether the field exists on the left side.
                if (item.Items.OfType<SitecoreFieldPairView>().Where(f => f.LeftName != null).Any() && !leftSeen.Contains(item.LanguageName))
                {
                    LeftSideLanguages.Add(item.LanguageName);
                    leftSeen.Add(item.LanguageName);
                }
                if (item.Items.OfType<SitecoreFieldPairView>().Where(f => f.RightName != null).Any() && !rightSeen.Contains(item.LanguageName))
                {
                    RightSideLanguages.Add(item.LanguageName);
                    rightSeen.Add(item.LanguageName);
                }
            }
        }

        /// <summary>
        /// Prefers the first left language, in left-list order, that the right side also has, so
        /// both sides start comparable. Example: left [de, en] and right [en, fr] choose en for
        /// both. With no shared language, each side takes its own first entry, or null if that side
        /// is empty.
        /// </summary>
        private void ChooseInitialLanguage()
        {
            // Assigning here fires the left cascade while the right side may still be unset, so
            // the field list can be rebuilt several times. Only the last rebuild remains.
            LeftSideLanguage = LeftSideLanguages.Where(l => RightSideLanguages.Contains(l)).FirstOrDefault();
            if (LeftSideLanguage != null)
            {
                RightSideLanguage = LeftSideLanguage;
            }
            else
            {
                LeftSideLanguage = LeftSideLanguages.FirstOrDefault();
                RightSideLanguage = RightSideLanguages.FirstOrDefault();
                
            }
        }

        /// <summary>
        /// The property names are matched as literal strings, so renaming any of these properties
        /// silently stops the cascade.
        /// </summary>
        void CompareVersionsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LeftSideLanguage")
            {
                PopulateLeftSideVersions();
            }
            else if (e.PropertyName == "RightSideLanguage")
            {
                PopulateRightSideLanguage();
            }
            else if (e.PropertyName == "LeftSideVersion" || e.PropertyName == "RightSideVersion")
            {
                PopulateFieldList();
            }
        }

        /// <summary>
        /// Nulling the version first forces a field rebuild even if the new list ends up empty.
        /// Versions are listed in ascending VersionNum order and only if they hold a left-side
        /// field. The lowest one is then selected, which triggers the field rebuild.
        /// </summary>
        private void PopulateLeftSideVersions()
        {
            LeftSideVersion = null;
            LeftSideVersions.Clear();
            if (String.IsNullOrEmpty(LeftSideLanguage))
            {
                return;
            }
            foreach (SitecoreVersionedFieldFolderView version in _versionedFieldsCollection.Where(f => f.LanguageName == LeftSideLanguage).OrderBy(f => f.VersionNum))
            {
                if(version.Items.OfType<SitecoreFieldPairView>().Where(f=>f.LeftName != null).Any())
                {
                    // VersionNum.Value throws if the number is null, so every folder that
                    // qualifies here must carry a version number.
                    LeftSideVersions.Add(version.VersionNum.Value);
                }
            }
            LeftSideVersion = LeftSideVersions.FirstOrDefault();
            
        }

        /// <summary>
        /// Mirror of PopulateLeftSideVersions for the right side. It tests RightName and selects
        /// the lowest right version.
        /// </summary>
        private void PopulateRightSideLanguage()
        {            
            RightSideVersion = null;
            RightSideVersions.Clear();
            if (String.IsNullOrEmpty(RightSideLanguage))
            {
                return;
            }
            foreach (SitecoreVersionedFieldFolderView version in _versionedFieldsCollection.Where(f => f.LanguageName == RightSideLanguage).OrderBy(f => f.VersionNum))
            {
                if (version.Items.OfType<SitecoreFieldPairView>().Where(f => f.RightName != null).Any())
                {
                    RightSideVersions.Add(version.VersionNum.Value);
                }
            }
            RightSideVersion = RightSideVersions.FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds the rows for the selected pair. It adds a header row, then matches fields
        /// across the two version folders by FieldId. Left fields are first seeded as RightMissing.
        /// Each right field either completes its left match or is added as LeftMissing.
        /// </summary>
        void PopulateFieldList()
        {
            Fields.Clear();

            CompareVersionFieldFolderViewModel versionFolder = new CompareVersionFieldFolderViewModel()
            {
                LeftLanguage = LeftSideLanguage,
                LeftLanguageCode = GetLanguageCode(LeftSideLanguage),
                LeftVersion = LeftSideVersion,
                RightLanguage = RightSideLanguage,
                RightLanguageCode = GetLanguageCode(RightSideLanguage),
                RightVersion = RightSideVersion
            };
            Fields.Add(versionFolder);


            // Both a language and a version number must match. When none matches, the field is
            // null, that side contributes no rows, and the commands that depend on it are
            // disabled.
            _leftVersion = _versionedFieldsCollection.Where(f => f.LanguageName == LeftSideLanguage && f.VersionNum == LeftSideVersion).FirstOrDefault();
            _rightVersion = _versionedFieldsCollection.Where(f => f.LanguageName == RightSideLanguage && f.VersionNum == RightSideVersion).FirstOrDefault();
            Dictionary<Guid, CompareVersionFieldViewModel> dictionary = new Dictionary<Guid, CompareVersionFieldViewModel>();
            if (_leftVersion != null)
            {
                foreach (SitecoreFieldPairView field in _leftVersion.Items.OfType<SitecoreFieldPairView>())
                {
                    // Only the left-side name, type and value of each pair are read from the left
                    // version. Add throws if one version holds two pairs with the same FieldId.
                    dictionary.Add(field.FieldId, new CompareVersionFieldViewModel
                    {
                        CompareState = FieldCompareState.RightMissing,
                        LeftFieldName = field.LeftName,
                        LeftFieldType = field.LeftType,
                        LeftFieldValue = field.LeftValue,
                        FieldId = field.FieldId,
                        LeftField = field
                    });
                }
            }
            if (_rightVersion != null)
            {
                foreach (SitecoreFieldPairView field in _rightVersion.Items.OfType<SitecoreFieldPairView>())
                {
                    CompareVersionFieldViewModel existing;
                    if (dictionary.TryGetValue(field.FieldId, out existing))
                    {
                        existing.RightFieldName = field.RightName;
                        existing.RightFieldType = field.RightType;
                        existing.RightFieldValue = field.RightValue;
                        existing.RightField = field;
                        // A value difference takes precedence over a type difference. Example:
                        // values "a" and "a" with types Text and Memo give TypesDifferent, while
                        // "a" and "b" give Different whatever the types. The string comparison is
                        // ordinal, and two nulls count as equal.
                        if (existing.LeftFieldValue != existing.RightFieldValue)
                        {
                            existing.CompareState = FieldCompareState.Different;
                        }
                        else if (existing.LeftFieldType != existing.RightFieldType)
                        {
                            existing.CompareState = FieldCompareState.TypesDifferent;
                        }
                        else
                        {
                            existing.CompareState = FieldCompareState.Same;
                        }
                    }
                    else
                    {
                        dictionary.Add(field.FieldId, new CompareVersionFieldViewModel
                        {
                            CompareState = FieldCompareState.LeftMissing,
                            RightFieldName = field.RightName,
                            RightFieldType = field.RightType,
                            RightFieldValue = field.RightValue,
                            FieldId = field.FieldId,
                            RightField = field
                        });
                    }
                }
            }

            // Drops rows where both sides are empty, null or the literal "<null>", so a field that
            // is unset on both sides is hidden. ToList copies the ids first, because the
            // dictionary cannot be changed while it is being enumerated.
            foreach (Guid fieldsToRemove in dictionary.Values.Where(f => (String.IsNullOrEmpty(f.LeftFieldValue) || f.LeftFieldValue == "<null>") && (String.IsNullOrEmpty(f.RightFieldValue) || f.RightFieldValue == "<null>")).Select(f => f.FieldId).ToList())
            {
                dictionary.Remove(fieldsToRemove);
            }

            // Rows are sorted by the left name, or by the right name when the left is missing. Any
            // row not Same marks the header Different, including missing or type-only differences.
            // Otherwise the header keeps its initial state.
            foreach (CompareVersionFieldViewModel field in dictionary.Values.OrderBy(f => f.LeftFieldName ?? f.RightFieldName))
            {
                Fields.Add(field);
                if (field.CompareState != FieldCompareState.Same)
                {
                    versionFolder.CompareState = FieldCompareState.Different;
                }
            }
        }

        /// <summary>
        /// Returns the LanguageId of the first folder with this language name, or null when the
        /// name is null or unknown.
        /// </summary>
        private string GetLanguageCode(string languageName)
        {
            return _versionedFieldsCollection.Where(f => f.LanguageName == languageName).Select(f => f.LanguageId).FirstOrDefault();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read creates a new RelayCommand bound to the current methods, so none is cached.
        /// </summary>
        public RelayCommand OperationToLeft { get { return new RelayCommand(DoOperationToLeft, CanDoLeftOperation); } }
        public RelayCommand OperationToRight { get { return new RelayCommand(DoOperationToRight, CanDoRightOperation); } }
        public RelayCommand FieldCompareCommand { get { return new RelayCommand(DoFieldCompareCommand, CanDoFieldCompareCommand); } }

        /// <summary>
        /// The left side accepts changes only once a rebuild has found a left version. A version
        /// with no SitecoreItem counts as allowed; otherwise the item decides.
        /// </summary>
        public bool CanDoLeftOperation(object param)
        {
            return _leftVersion != null && (_leftVersion.SitecoreItem == null || _leftVersion.SitecoreItem.CanDoLeftOperation());
        }

        /// <summary>
        /// Copies right-side data onto the left. A header-row parameter queues a CopyVersion from
        /// the right version into the left version's number and language. RemoveVersion is set when
        /// the header's state is RightMissing. A field-row parameter queues a SetFieldValue that
        /// writes the right value into the left field.
        /// </summary>
        private void DoOperationToLeft(object param)
        {
            CompareVersionFieldFolderViewModel folder = param as CompareVersionFieldFolderViewModel;
            if (folder != null)
            {
                _controller.AddOperation(new CopyVersion(_rightVersion, _rightVersion.SitecoreItem.RightPath, _rightVersion.SitecoreItem.ItemId, null)
                {
                    FolderType = FolderType.Versioned,
                    LanguageId = _rightVersion.LanguageId,
                    LanguageName = _rightVersion.LanguageName,
                    VersionNum = _rightVersion.VersionNum,
                    TargetVersionNum = _leftVersion.VersionNum,
                    TargetLanguageId = _leftVersion.LanguageId,
                    RemoveVersion = folder.CompareState == FieldCompareState.RightMissing
                }, Side.Right);
            }
            CompareVersionFieldViewModel versionList = param as CompareVersionFieldViewModel;
            if (versionList != null)
            {
                _controller.AddOperation(new SetFieldValue(versionList.LeftField, _leftVersion.SitecoreItem.LeftPath, _leftVersion.SitecoreItem.ItemId, null)
                {
                    FieldId = versionList.FieldId,
                    FieldName = versionList.LeftFieldName ?? versionList.RightFieldName,
                    FieldValue = versionList.RightFieldValue,
                    LanguageId = _leftVersion.LanguageId,
                    VersionNum = _leftVersion.VersionNum,
                    FromEditor = true
                }, Side.Right);
            }
        }

        /// <summary>
        /// Mirror of CanDoLeftOperation for the right version.
        /// </summary>
        public bool CanDoRightOperation(object param)
        {
            return _rightVersion != null && (_rightVersion.SitecoreItem == null || _rightVersion.SitecoreItem.CanDoRightOperation());
        }

        /// <summary>
        /// Mirror of DoOperationToLeft that copies left data onto the right. RemoveVersion follows
        /// a LeftMissing header state, and a field row writes the left value into the right field.
        /// </summary>
        private void DoOperationToRight(object param)
        {
            CompareVersionFieldFolderViewModel folder = param as CompareVersionFieldFolderViewModel;
            if (folder != null)
            {
                _controller.AddOperation(new CopyVersion(_leftVersion, _leftVersion.SitecoreItem.LeftPath, _leftVersion.SitecoreItem.ItemId, null)
                {
                    FolderType = FolderType.Versioned,
                    LanguageId = _leftVersion.LanguageId,
                    LanguageName = _leftVersion.LanguageName,
                    VersionNum = _leftVersion.VersionNum,
                    TargetVersionNum = _rightVersion.VersionNum,
                    TargetLanguageId = _rightVersion.LanguageId,
                    RemoveVersion = folder.CompareState == FieldCompareState.LeftMissing
                }, Side.Left);
            }
            CompareVersionFieldViewModel versionList = param as CompareVersionFieldViewModel;
            if (versionList != null)
            {
                _controller.AddOperation(new SetFieldValue(versionList.RightField, _rightVersion.SitecoreItem.RightPath, _rightVersion.SitecoreItem.ItemId, null)
                {
                    FieldId = versionList.FieldId,
                    FieldName = versionList.RightFieldName ?? versionList.LeftFieldName,
                    FieldValue = versionList.LeftFieldValue,
                    LanguageId = _rightVersion.LanguageId,
                    VersionNum = _rightVersion.VersionNum,
                    FromEditor = true
                }, Side.Left);
            }
        }

        /// <summary>
        /// The field dialog opens only when both sides have the same field type; two null types
        /// count as equal.
        /// </summary>
        private bool CanDoFieldCompareCommand(object param)
        {
            CompareVersionFieldViewModel version = param as CompareVersionFieldViewModel;
            return version.LeftFieldType == version.RightFieldType;
        }

        /// <summary>
        /// Opens the field compare dialog with both values, the left type and the left item's GUID
        /// resolver. Each side is read-only when its item refuses operations on that side. Each
        /// callback queues a SetFieldValue for its side and then writes the new value into the row
        /// and its underlying field pair.
        /// </summary>
        private void DoFieldCompareCommand(object param)
        {
            CompareVersionFieldViewModel selectedField = param as CompareVersionFieldViewModel;
            Utility.OpenFieldCompareDialog(
                selectedField.LeftFieldValue, selectedField.RightFieldValue, selectedField.LeftFieldType, _leftVersion.SitecoreItem.Model.GuidResolver,
                !_leftVersion.SitecoreItem.CanDoLeftOperation(), !_rightVersion.SitecoreItem.CanDoRightOperation(), OwnerWindow,

            (string newLeftValue) =>
            {
                _controller.AddOperation(new SetFieldValue(selectedField.LeftField, _leftVersion.SitecoreItem.LeftPath, _leftVersion.SitecoreItem.ItemId, null)
                {
                    FieldId = selectedField.FieldId,
                    FieldName = selectedField.LeftFieldName ?? selectedField.RightFieldName,
                    FieldValue = newLeftValue,
                    LanguageId = _leftVersion.LanguageId,
                    VersionNum = _leftVersion.VersionNum,
                    FromEditor = true
                }, Side.Right);
                // Updating the row refreshes the bound view. Updating the pair makes later
                // rebuilds of the field list, which read LeftValue from the pair, show the edited
                // value.
                selectedField.LeftFieldValue = newLeftValue;
                selectedField.LeftField.LeftValue = newLeftValue;
            },
            (string newRightValue) =>
            {
                _controller.AddOperation(new SetFieldValue(selectedField.RightField, _rightVersion.SitecoreItem.RightPath, _rightVersion.SitecoreItem.ItemId, null)
                {
                    FieldId = selectedField.FieldId,
                    FieldName = selectedField.RightFieldName ?? selectedField.LeftFieldName,
                    FieldValue = newRightValue,
                    LanguageId = _rightVersion.LanguageId,
                    VersionNum = _rightVersion.VersionNum,
                    FromEditor = true
                }, Side.Left);
                // Same as the left callback: the row and the right pair both take the new value,
                // so a rebuild keeps it.
                selectedField.RightFieldValue = newRightValue;
                selectedField.RightField.RightValue = newRightValue;
            }
            );

        }

        #endregion
    }

    /// <summary>
    /// Header row that labels the compared pair. Its properties are plain and raise no change
    /// notice, so the row is rebuilt, not updated.
    /// </summary>
    public class CompareVersionFieldFolderViewModel : BaseFieldCompareVersionViewModel
    {
        public string LeftLanguage { get; set; }
        /// <summary>
        /// Filled from GetLanguageCode; null when the language name matches no folder.
        /// </summary>
        public string LeftLanguageCode { get; set; }
        public int? LeftVersion { get; set; }

        public string RightLanguage { get; set; }
        public string RightLanguageCode { get; set; }
        public int? RightVersion { get; set; }
    }

    /// <summary>
    /// One field's values on both sides. Only the two values use managed storage, so the view can
    /// follow edits from the dialog. LeftField is null on LeftMissing rows and RightField is null
    /// on RightMissing rows.
    /// </summary>
    public class CompareVersionFieldViewModel : BaseFieldCompareVersionViewModel
    {
        public string LeftFieldName { get; set; }
        public string LeftFieldType { get; set; }
        public string LeftFieldValue { get { return GetManagedValue<string>(); }
            set { SetManagedValue(value); }
        }

        public string RightFieldName { get; set; }
        public string RightFieldType { get; set; }
        public string RightFieldValue { get { return GetManagedValue<string>(); }
            set { SetManagedValue(value); }
        }

        /// <summary>
        /// The key used to pair the field across the two versions and to target SetFieldValue.
        /// </summary>
        public Guid FieldId { get; internal set;}
        public SitecoreFieldPairView LeftField { get; internal set; }
        public SitecoreFieldPairView RightField { get; internal set; }
    }

}
