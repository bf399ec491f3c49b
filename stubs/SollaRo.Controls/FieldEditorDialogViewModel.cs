// Stand-in for the field editor view models of SollaRo.Controls (the maker's shared WPF controls
// library): the left and right values of a field, each editable unless read-only.
using SollaRo.Controls.FieldEditor.Contracts;

namespace SollaRo.Controls.FieldEditor.ViewModels
{
    public class FieldEditorDialogViewModel
    {
        public FieldEditorDialogViewModel(string leftContent, string rightContent)
        {
            LeftContent = leftContent;
            RightContent = rightContent;
        }

        public string LeftContent { get; set; }
        public string RightContent { get; set; }
        public bool LeftReadOnly { get; set; }
        public bool RightReadOnly { get; set; }
    }

    public class TextFieldEditorDialogViewModel : FieldEditorDialogViewModel
    {
        public TextFieldEditorDialogViewModel(string leftContent, string rightContent) : base(leftContent, rightContent) { }
    }

    /// <summary>A list of item ids; the resolver names the items.</summary>
    public class MultiListFieldEditorDialogViewModel : FieldEditorDialogViewModel
    {
        public MultiListFieldEditorDialogViewModel(IGuidResolver guidResolver, string leftContent, string rightContent) : base(leftContent, rightContent)
        {
            GuidResolver = guidResolver;
        }

        public IGuidResolver GuidResolver { get; }
    }

    /// <summary>An XML value that may name items; the resolver names them.</summary>
    public class XmlFieldEditorDialogViewModel : FieldEditorDialogViewModel
    {
        public XmlFieldEditorDialogViewModel(IGuidResolver guidResolver, string leftContent, string rightContent) : base(leftContent, rightContent)
        {
            GuidResolver = guidResolver;
        }

        public IGuidResolver GuidResolver { get; }
    }
}
