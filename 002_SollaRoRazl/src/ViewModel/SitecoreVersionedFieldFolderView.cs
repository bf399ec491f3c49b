/*
 * A versioned-field folder under an item pair. It overrides the folder's directional operations so
 * they send a CopyVersion for one language and version number, with FolderType.Versioned. Each
 * operation is raised with the opposite side as its source.
 */
namespace SollaRo.Razl.ViewModel
{
    using SollaRo.Razl.Models;
    using SollaRo.Razl.Operations;

    internal class SitecoreVersionedFieldFolderView : SitecoreFieldFolderView
    {
        public int? VersionNum { get; set; }

        public SitecoreVersionedFieldFolderView(SitecoreItemPairView sitecoreItem )
            : base( sitecoreItem )
        {
        }

        /// <summary>
        /// RemoveVersion is set when CompareState is RightMissing: making the left match a right
        /// side that lacks this version means removing it. VersionNum is passed through even when
        /// it is null.
        /// </summary>
        protected override void OnOperationToLeft()
        {
            var operation = new CopyVersion(this, this.SitecoreItem.LeftPath, this.ItemId )
                {
                    FolderType = FolderType.Versioned,
                    LanguageId = this.LanguageId,
                    LanguageName = this.LanguageName,
                    VersionNum = this.VersionNum,
                    RemoveVersion = this.CompareState == FieldCompareState.RightMissing
                };

            this.OnAddOperation( operation, Side.Right );
        }

        /// <summary>
        /// Mirror of OnOperationToLeft. It uses RightPath, sets RemoveVersion when LeftMissing, and
        /// reports Left as the source.
        /// </summary>
        protected override void OnOperationToRight()
        {
            var operation = new CopyVersion(this, this.SitecoreItem.RightPath, this.ItemId )
                {
                    FolderType = FolderType.Versioned,
                    LanguageId = this.LanguageId,
                    LanguageName = this.LanguageName,
                    VersionNum = this.VersionNum,
                    RemoveVersion = this.CompareState == FieldCompareState.LeftMissing
                };

            this.OnAddOperation( operation, Side.Left );
        }
    }
}
