/*
 * Builds and updates a two-sided comparison tree of an item's fields. Each language gets a folder,
 * with an unversioned subfolder and one subfolder per version, and every subfolder holds field
 * pair views keyed by field Id. Folders are found through fieldFolderMatcher and fields through
 * per-folder dictionaries in fieldMatchers, so running the population again for the other side on
 * the same dictionaries reuses the nodes and fills in that side. Language and field ignore lists
 * in the settings are kept in step with each node through SettingsSaving handlers recorded in
 * _fieldTreeSettingsHandlers. Once the tree is built, UpdateFieldHasValues and
 * UpdateFieldFolderCompareState walk it recursively to recompute the has-values flags and roll
 * child compare states up into the folders.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Services;
using SollaRo.Razl.ViewModel;
using log4net.Core;
using Microsoft.Win32;
using System.Xml.Linq;
using System.Xml.XPath;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Controllers
{
	public partial class RazlController : IGuidResolver
	{
		/// <summary>
		/// For each distinct language found in the versioned and unversioned data, finds or creates
		/// the language folder keyed by language id, then the unversioned subfolder keyed
		/// "id|Unver" and the version subfolders keyed "id|number", and fills each through
		/// PopulateFieldFolder.
		/// </summary>
		private void PopulateLanguageFolders(SitecoreItemPairView item, IDictionary<string, Dictionary<Guid, SitecoreFieldPairView>> fieldMatchers, IDictionary<string, SitecoreFieldFolderView> fieldFolderMatcher, SitecoreFieldFolderView fieldsFolder, IEnumerable<FieldInfoVersioned> versions, IEnumerable<FieldLanguageInfo> unversioned, Side side, bool ignoreBlobs)
		{
			// Flattens the language lists of all versions, so a language present in three versions
			// appears three times here until the Distinct below.
			var versionedLanguageInfos = versions.Select(x => x.Languages.Select(y => new LanguageInfo() { LanguageId = y.Name, LanguageDisplayName = y.DisplayName })).SelectMany(x => x);
			var unversionedLanguageInfos = unversioned.Select(x => new LanguageInfo() { LanguageId = x.Name, LanguageDisplayName = x.DisplayName });

			// Duplicates are collapsed as judged by LanguageInfoComparer, giving one pass per
			// language across versioned and unversioned data.
			foreach (LanguageInfo currentLanguage in versionedLanguageInfos.Concat(unversionedLanguageInfos).Distinct(new LanguageInfoComparer()))
			{
				SitecoreVersionedFieldFolderView languageFolder;
				// An existing entry means the language folder was already built, for example by a
				// pass for the other side, and the cast relies on bare language-id keys holding
				// the SitecoreVersionedFieldFolderView objects added below.
				if (fieldFolderMatcher.ContainsKey(currentLanguage.LanguageId))
					languageFolder = (SitecoreVersionedFieldFolderView)fieldFolderMatcher[currentLanguage.LanguageId];
				else
				{
					// A new language folder starts with no values on either side and a Same state,
					// and the side flags are raised as subfolders get fields.
					languageFolder = new SitecoreVersionedFieldFolderView(item)
					{
						LanguageId = currentLanguage.LanguageId,
						LanguageName = currentLanguage.LanguageDisplayName,
						LeftHasValues = false,
						RightHasValues = false,
						IsExpanded = true,
						CompareState = FieldCompareState.Same,
						IsHidable = true,
					};

					// Toggles the language's display name in CompareIgnoreLanguages, removing it
					// when the folder is currently ignored and adding it otherwise, then refreshes
					// the filter and saves; saving raises SettingsSaving, which reruns every
					// updateFilter handler and so updates Ignored on all folders of that language.
					languageFolder.IgnoreFolder += (sender, args) =>
					{
						if (sender is SitecoreVersionedFieldFolderView)
						{
							SitecoreVersionedFieldFolderView folder = sender as SitecoreVersionedFieldFolderView;

							if (folder.Ignored)
							{
								Properties.Settings.Default.Razl.CompareIgnoreLanguages.Remove(folder.LanguageName);
							}
							else
							{
								Properties.Settings.Default.Razl.CompareIgnoreLanguages.Add(folder.LanguageName);
							}

							this.OnItemFilterUpdated();

							Properties.Settings.Default.Save();
						}
					};

					languageFolder.AddOperation += AddOperation;
					// Ignored is derived from the settings list; the handler runs once now for the
					// initial state, then on each settings save, and is kept in
					// _fieldTreeSettingsHandlers beside its subscription.
					SettingsSavingEventHandler updateFilter = (sender, args) =>
					{
						languageFolder.Ignored = Properties.Settings.Default.Razl.CompareIgnoreLanguages.Contains(languageFolder.LanguageName);
					};

					updateFilter(null, null);
					Properties.Settings.Default.SettingsSaving += updateFilter;
					_fieldTreeSettingsHandlers.Add(updateFilter);

					fieldsFolder.Items.Add(languageFolder);
					fieldFolderMatcher.Add(currentLanguage.LanguageId, languageFolder);
				}

				// For example, language "en" gives the key "en|Unver".
				string unversionedFolderKey = currentLanguage.LanguageId + "|Unver";

				// The test looks at unversioned fields of every language, so this folder is made
				// for the current language even when only another language has unversioned fields;
				// it is filled only when a matching entry for this language is found below.
				if (unversioned.SelectMany(x => x.Fields).Any())
				{
					SitecoreFieldFolderView unversionedFolder;
					if (fieldFolderMatcher.ContainsKey(unversionedFolderKey))
						unversionedFolder = fieldFolderMatcher[unversionedFolderKey];
					else
					{
						unversionedFolder = new SitecoreFieldFolderView(item)
						{
							FolderType = FolderType.Unversioned,
							LanguageId = currentLanguage.LanguageId,
							LanguageName = currentLanguage.LanguageDisplayName,
							CompareState = FieldCompareState.Same,
							IsHidable = true,
						};

						unversionedFolder.AddOperation += AddOperation;
						SettingsSavingEventHandler updateFilter = (sender, args) =>
						{
							// Reads the parent language folder's name, so the unversioned folder
							// follows that language's ignore state.
							unversionedFolder.Ignored = Properties.Settings.Default.Razl.CompareIgnoreLanguages.Contains(languageFolder.LanguageName);
						};

						updateFilter(null, null);
						Properties.Settings.Default.SettingsSaving += updateFilter;
						_fieldTreeSettingsHandlers.Add(updateFilter);

						languageFolder.Items.Add(unversionedFolder);
						fieldFolderMatcher.Add(unversionedFolderKey, unversionedFolder);
					}

					// Runs for new and reused folders alike, so a pass for the second side also
					// sets that side's label and flag.
					switch (side)
					{
						case Side.Left:
							unversionedFolder.LeftName = "Unversioned";
							languageFolder.LeftHasValues = true;
							break;
						case Side.Right:
							unversionedFolder.RightName = "Unversioned";
							languageFolder.RightHasValues = true;
							break;
					}

					// The field dictionary shares the folder's key, so a field with the same Guid
					// on both sides lands in one pair view.
					var unversionedFieldMatcher = GetFieldMatcher(fieldMatchers, unversionedFolderKey);

					// Only this language's unversioned entry is used, and no version number is
					// passed for it.
					var res = unversioned.FirstOrDefault(x => x.Name == currentLanguage.LanguageId);
					if (res != null)
						PopulateFieldFolder(item, unversionedFieldMatcher, unversionedFolder, res.Fields, currentLanguage.LanguageId, null, side, ignoreBlobs);
				}

				// For each version, for example version 3 in "en", the key is "en|3", and a folder
				// is made only when that version has fields in this language.
				foreach (FieldInfoVersioned ver in versions)
				{
					var num = ver.Number;
					var key = currentLanguage.LanguageId + "|" + num;
					var res = ver.Languages.FirstOrDefault(x => x.Name == currentLanguage.LanguageId);
					if (res != null && res.Fields.Any())
					{
						SitecoreVersionedFieldFolderView versionedFolder;
						if (fieldFolderMatcher.ContainsKey(key))
							versionedFolder = (SitecoreVersionedFieldFolderView)fieldFolderMatcher[key];
						else
						{
							versionedFolder = new SitecoreVersionedFieldFolderView(item)
							{
								VersionNum = num,
								LanguageId = currentLanguage.LanguageId,
								LanguageName = currentLanguage.LanguageDisplayName,
								CompareState = FieldCompareState.Same,
								IsHidable = true,
							};

							versionedFolder.IgnoreFolder += (sender, args) =>
							{
								if (sender is SitecoreVersionedFieldFolderView)
								{
									SitecoreVersionedFieldFolderView folder = sender as SitecoreVersionedFieldFolderView;

									if (folder.Ignored)
									{
										Properties.Settings.Default.Razl.CompareIgnoreLanguages.Remove(folder.LanguageName);
									}
									else
									{
										Properties.Settings.Default.Razl.CompareIgnoreLanguages.Add(folder.LanguageName);
									}

									OnItemFilterUpdated();

									Properties.Settings.Default.Save();
								}
							};

							versionedFolder.AddOperation += AddOperation;
							SettingsSavingEventHandler updateFilter = (sender, args) =>
							{
								versionedFolder.Ignored = Properties.Settings.Default.Razl.CompareIgnoreLanguages.Contains(languageFolder.LanguageName);
							};

							updateFilter(null, null);
							Properties.Settings.Default.SettingsSaving += updateFilter;
							_fieldTreeSettingsHandlers.Add(updateFilter);

							languageFolder.Items.Add(versionedFolder);

							// The language folder's side flag is raised here only when the version
							// folder is newly created.
							switch (side)
							{
								case Side.Left:
									languageFolder.LeftHasValues = true;
									break;
								case Side.Right:
									languageFolder.RightHasValues = true;
									break;
							}

							fieldFolderMatcher.Add(key, versionedFolder);
						}

						var versionedFieldMatcher = GetFieldMatcher(fieldMatchers, key);
						PopulateFieldFolder(item, versionedFieldMatcher, versionedFolder, res.Fields, currentLanguage.LanguageId, num, side, ignoreBlobs);
					}
				}
			}
		}

		/// <summary>
		/// Gets the field dictionary stored under name, creating and storing an empty one on first
		/// use so that later calls with the same name share it.
		/// </summary>
		private Dictionary<Guid, SitecoreFieldPairView> GetFieldMatcher(IDictionary<string, Dictionary<Guid, SitecoreFieldPairView>> fieldMatchers, string name)
		{
			if (fieldMatchers.ContainsKey(name))
				return fieldMatchers[name];

			Dictionary<Guid, SitecoreFieldPairView> newFieldMatcher = new Dictionary<Guid, SitecoreFieldPairView>();
			fieldMatchers.Add(name, newFieldMatcher);
			return newFieldMatcher;
		}

		/// <summary>
		/// Walks the fields in name order, finding or creating a pair view by field Id, writes this
		/// side's name, value, type and links, and computes the compare state only for pairs that
		/// already existed before this call.
		/// </summary>
		private void PopulateFieldFolder(
			SitecoreItemPairView item, 
			IDictionary<Guid, SitecoreFieldPairView> fieldMatcher, 
			SitecoreFieldFolderView folder, 
			IEnumerable<FieldInfo> fields, 
			string languageName, 
			int? versionNum, 
			Side side, 
			bool ignoreBlobs)
		{
			if (fields != null && fields.Any())
            {
                foreach (FieldInfo fieldElement in fields.OrderBy(f => f.Name))
                {
                    // Set to true only when the pair is created in this call, so the comparison at
                    // the end runs only for a pair the other side had already populated.
                    bool hasExisting = false;
                    SitecoreFieldPairView field;
                    Guid fieldId = fieldElement.Id;
                    if (fieldMatcher.ContainsKey(fieldId))
                        field = fieldMatcher[fieldId];
                    else
                    {
                        field = new SitecoreFieldPairView(item)
                        {
                            FieldId = fieldId,
                            VersionNum = versionNum,
                            LanguageName = languageName,
                            IsField = true,
                            IsHidable = true,
                        };

                        field.AddOperation += AddOperation;
                        field.GoToFieldTemplate += this.GoToFieldTemplate;
                        // The ignore list is keyed by field name, taken from the left side and
                        // falling back to the right when the left is empty; like the folder
                        // handler, it toggles the name, refreshes and saves.
                        field.IgnoreField += (sender, args) =>
                        {
                            if (sender is SitecoreFieldPairView)
                            {
                                SitecoreFieldPairView updatedField = sender as SitecoreFieldPairView;
                                string fieldName = string.IsNullOrEmpty(updatedField.LeftName) ? updatedField.RightName : updatedField.LeftName;

                                if (updatedField.IgnoredField)
                                {
                                    Properties.Settings.Default.Razl.CompareIgnoreFields.Remove(fieldName);
                                }
                                else
                                {
                                    Properties.Settings.Default.Razl.CompareIgnoreFields.Add(fieldName);
                                }

                                this.OnItemFilterUpdated();

                                Properties.Settings.Default.Save();
                            }
                        };

                        fieldMatcher.Add(fieldId, field);
                        folder.Items.Add(field);
                        hasExisting = true;

                        // A new pair holds only this side so far, so it is marked missing on the
                        // other side until that side fills it in.
                        switch (side)
                        {
                            case Side.Left:
                                field.CompareState = FieldCompareState.RightMissing;
                                break;
                            case Side.Right:
                                field.CompareState = FieldCompareState.LeftMissing;
                                break;
                        }

                        // Captures the name from the side that created the pair, so that name is
                        // the one matched against CompareIgnoreFields.
                        SettingsSavingEventHandler updateFilter = (sender, args) =>
                        {
                            field.IgnoredField = Properties.Settings.Default.Razl.CompareIgnoreFields.Contains(fieldElement.Name);
                        };

                        updateFilter(null, null);
                        Properties.Settings.Default.SettingsSaving += updateFilter;
                        _fieldTreeSettingsHandlers.Add(updateFilter);
                    }

                    var fieldText = fieldElement.Value;
                    // Blob values are shown as a hex listing of their bytes rather than their
                    // text.
                    if (fieldElement.Blob)
                    {
                        StringBuilder hash = new StringBuilder("Blob Hash: {");
                        if (fieldElement.ValueBytes == null)
                        {
                            hash.Append("null");
                        }
                        else
                        {
                            foreach (var b in fieldElement.ValueBytes)
                            {
                                // Each byte becomes two hex digits and a space, e.g. bytes 0x0A
                                // and 0xFF give "Blob Hash: {0A FF}" once the trailing space is
                                // dropped. An empty blob gives "Blob Hash: {}".
                                hash.AppendFormat("{0:X2} ", b);
                            }
                            if (fieldElement.ValueBytes.Length > 0)
                                hash.Length -= 1;
                        }
                        hash.Append("}");
                        fieldText = hash.ToString();
                    }
                    // With ignoreBlobs set, blob fields show this notice on this side instead of
                    // the hex listing.
                    string blobText = "Blobs ignored - Please refresh item to compare";

                    switch (side)
                    {
                        case Side.Left:
                            folder.LeftHasValues = true;
                            field.LeftName = fieldElement.Name;
                            // The conditional binds looser than ??, so a null non-blob value
                            // becomes NULL_FIELD_VALUE, which keeps a side that sent null apart
                            // from a side that never filled the field (still null).
                            field.LeftValue = ignoreBlobs && fieldElement.Blob ? blobText : fieldText ?? NULL_FIELD_VALUE;
                            field.LeftType = fieldElement.Type;
                            field.LeftLinks = this.ParseLinks(fieldElement, Side.Left);
                            break;
                        case Side.Right:
                            folder.RightHasValues = true;
                            field.RightName = fieldElement.Name;
                            field.RightValue = ignoreBlobs && fieldElement.Blob ? blobText : fieldText ?? NULL_FIELD_VALUE;
                            field.RightType = fieldElement.Type;
                            field.RightLinks = this.ParseLinks(fieldElement, Side.Right);
                            break;
                    }

                    // Reached for a reused pair, which means both sides have now supplied values.
                    if (!hasExisting)
                    {
                        // Both sides empty or both the null marker: the pair is marked Empty and
                        // removed from the folder, though it stays in fieldMatcher.
                        if ((string.IsNullOrEmpty(field.RightValue) && string.IsNullOrEmpty(field.LeftValue)) || (field.RightValue == NULL_FIELD_VALUE && field.LeftValue == NULL_FIELD_VALUE))
                        {
                            field.CompareState = FieldCompareState.Empty;
                            folder.Items.Remove(field);
                        }
                        else if (field.RightValue == field.LeftValue)
                        {
                            // Equal values still differ when the field types differ, which gives
                            // TypesDifferent.
                            if (field.LeftType == field.RightType)
                                field.CompareState = FieldCompareState.Same;
                            else
                                field.CompareState = FieldCompareState.TypesDifferent;
                        }
                        else if (!string.IsNullOrEmpty(field.RightValue))
                        {
                            // For example, left "" and right "x" gives Different, while a left
                            // that was never filled gives LeftMissing.
                            if (field.LeftValue == null)
                                field.CompareState = FieldCompareState.LeftMissing;
                            else
                                field.CompareState = FieldCompareState.Different;
                        }
                        else
                        {
                            // A null RightValue here means the right side never supplied this field.
                            if (field.RightValue == null)
                                field.CompareState = FieldCompareState.RightMissing;
                            else
                                field.CompareState = FieldCompareState.Different;
                        }
                    }
                }
            }
			else
			{
				// A side with no fields clears that side's value flag on the folder.
				switch (side)
				{
					case Side.Left:
						folder.LeftHasValues = false;
						break;
					case Side.Right:
						folder.RightHasValues = false;
						break;
				}
			}
		}

		/// <summary>
		/// Uses the connection and database of the side with a left name (otherwise the right),
		/// fetches the path ids for the field's Id and hands the opening of those items in the item
		/// tree to _threadDispatcher.
		/// </summary>
		private void GoToFieldTemplate(object sender, EventArgs e)
		{
			SitecoreFieldPairView fieldItem = sender as SitecoreFieldPairView;
			string db;
			ISitecoreConnector connection;
			if (fieldItem.LeftName != null)
			{
				connection = _leftSideConnection;
				db = _model.LeftSitecoreConnection.DatabaseName;
			}
			else
			{
				connection = _rightSideConnection;
				db = _model.RightSitecoreConnection.DatabaseName;
			}
			Guid[] parentItems = connection.GetItemPathIds(db, fieldItem.FieldId);

			_threadDispatcher.ThreadDispatch(() =>
			{
				this.OpenItems(parentItems, _model.Items, fieldItem.FieldId, null, null);
			});
		}

		/// <summary>
		/// For a field pair, returns whether this side's value is non-empty; for a folder, recurses
		/// into its children, raises the folder's side flag and stops at the first child with a
		/// value, and clears the flag when none has one.
		/// </summary>
		private static bool UpdateFieldHasValues(IComparableField fieldFolder, Side side)
		{
			if (fieldFolder is SitecoreFieldPairView)
			{
				SitecoreFieldPairView field = (SitecoreFieldPairView)fieldFolder;

				switch (side)
				{
					case Side.Left:
						return !string.IsNullOrEmpty(field.LeftValue);
					case Side.Right:
						return !string.IsNullOrEmpty(field.RightValue);
				}

			}
			else
			{
				// Anything that is not a field pair is treated as a folder; because the loop
				// returns at the first hit, later children are not revisited.
				SitecoreFieldFolderView folder = (SitecoreFieldFolderView)fieldFolder;

				//using foreach loop for performance win (no heap allocation like linq)
				foreach (var item in folder.Items)
				{
					if (UpdateFieldHasValues((IComparableField)item, side))
					{
						switch (side)
						{
							case Side.Left:
								folder.LeftHasValues = true;
								break;
							case Side.Right:
								folder.RightHasValues = true;
								break;
						}

						return true;
					}
				}

				switch (side)
				{
					case Side.Left:
						folder.LeftHasValues = false;
						break;
					case Side.Right:
						folder.RightHasValues = false;
						break;
				}
			}

			return false;
		}

		/// <summary>
		/// Rolls compare states up post-order, with each child computed before it is read, and
		/// returns true when this folder or a folder below it ended in a state other than Same.
		/// </summary>
		private static bool UpdateFieldFolderCompareState(IComparableField fieldFolder)
		{
			bool hasSame = false;
			bool hasMissing = false;
			bool hasLeft = false;
			bool hasRight = false;
			bool hasDifferent = false;
			bool hasTypesDifferent = false;
			bool hasDifference = false;

			// An empty folder, or a field pair with no children, reports no difference and keeps
			// its state.
			if (fieldFolder.Items.Count == 0)
				return false;

			foreach (IComparableField child in fieldFolder.Items)
			{
				hasDifference |= UpdateFieldFolderCompareState(child);

				switch (child.CompareState)
				{
					case FieldCompareState.Same:
						// A mix of Same and missing children expands the folder, whichever of the
						// two comes first.
						if (hasMissing)
							fieldFolder.IsExpanded = true;
						hasSame = true;
						break;
					case FieldCompareState.LeftMissing:
					case FieldCompareState.RightMissing:
						if (hasSame)
							fieldFolder.IsExpanded = true;
						hasMissing = true;
						break;
				}

				// A folder becomes LeftMissing only when every child is LeftMissing, for example
				// [LeftMissing, LeftMissing]; [LeftMissing, Same] sets both hasLeft and hasRight.
				if (child.CompareState != FieldCompareState.LeftMissing)
					hasLeft = true;

				if (child.CompareState != FieldCompareState.RightMissing)
					hasRight = true;

				if (child.CompareState == FieldCompareState.Different)
				{
					fieldFolder.IsExpanded = true;
					hasDifferent = true;
				}

				if (child.CompareState == FieldCompareState.TypesDifferent)
				{
					fieldFolder.IsExpanded = true;
					hasTypesDifferent = true;
				}
			}

			// Precedence is LeftMissing, RightMissing, Different, TypesDifferent, then the result
			// carried up from descendants.
			if (!hasLeft)
				fieldFolder.CompareState = FieldCompareState.LeftMissing;
			else if (!hasRight)
				fieldFolder.CompareState = FieldCompareState.RightMissing;
			else if (hasDifferent) 
				fieldFolder.CompareState = FieldCompareState.Different;
			else if (hasTypesDifferent)
				fieldFolder.CompareState = FieldCompareState.TypesDifferent;
			else
			{
				//if we had a change to a child, folder is different
				if (hasDifference && fieldFolder.CompareState == FieldCompareState.Same)
					fieldFolder.CompareState = FieldCompareState.Different;
				// For example, a language folder holding a Same version folder and a RightMissing
				// one is expanded, and because that child returned true, the language folder turns
				// from Same to Different.
				return hasDifference;
			}
			return true;
		}
	}
}
