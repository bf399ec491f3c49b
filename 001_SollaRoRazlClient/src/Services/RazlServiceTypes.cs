/*
 * Data contracts for the messages that the RazlServiceSoap operations send and receive, each
 * mapped to an XML element by its DataContract name and member Order. An item travels as
 * ItemDetails: its ItemProperties, then its fields split into shared ones, unversioned ones
 * grouped by language, and versioned ones grouped by version number and then by language.
 * ItemDetailsEx adds the item's id and can stamp each field with the language and version of the
 * group it sits in, so that fields can be handled outside that nesting. FieldData raises
 * PropertyChanged on every set so that a bound view updates, and RazlServiceSoapChannel joins the
 * service contract with a client channel.
 */
namespace SollaRo.RazlClient.Services {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    // The data types that the RazlServiceSoap operations carry, with the members that the
    // module and the desktop program read and write.

    [DataContractAttribute(Name="FieldData", Namespace="http://melmeto.com/")]
    [KnownTypeAttribute(typeof(FieldInfo))]
    public class FieldData : INotifyPropertyChanged {

        private bool BlobField;

        private Guid FieldIDField;

        private bool IsSharedField;

        private bool IsUnversionedField;

        private byte[] ValueBytesField;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// IsRequired makes deserialization fail when the element is missing, and Order fixes the
        /// element sequence, with Blob first and ValueBytes last.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public bool Blob {
            get { return this.BlobField; }
            // Every setter raises PropertyChanged even when the new value equals the old one,
            // since no comparison is made.
            set { this.BlobField = value; this.RaisePropertyChanged("Blob"); }
        }

        [DataMemberAttribute(IsRequired=true, Order=1)]
        public Guid FieldID {
            get { return this.FieldIDField; }
            set { this.FieldIDField = value; this.RaisePropertyChanged("FieldID"); }
        }

        [DataMemberAttribute(IsRequired=true, Order=2)]
        public bool IsShared {
            get { return this.IsSharedField; }
            set { this.IsSharedField = value; this.RaisePropertyChanged("IsShared"); }
        }

        [DataMemberAttribute(IsRequired=true, Order=3)]
        public bool IsUnversioned {
            get { return this.IsUnversionedField; }
            set { this.IsUnversionedField = value; this.RaisePropertyChanged("IsUnversioned"); }
        }

        /// <summary>
        /// EmitDefaultValue=false leaves a null ValueBytes out of the message instead of writing a
        /// nil element, and the element is not required on read.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public byte[] ValueBytes {
            get { return this.ValueBytesField; }
            set { this.ValueBytesField = value; this.RaisePropertyChanged("ValueBytes"); }
        }

        protected void RaisePropertyChanged(string propertyName) {
            // With no subscribers the null-conditional call does nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [DataContractAttribute(Name="ItemProperties", Namespace="http://melmeto.com/")]
    public class ItemProperties {
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public Guid Id { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Name { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Path { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public Guid ParentId { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=4)]
        public Guid TemplateId { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string TemplateName { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string TemplatePath { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=7)]
        public Guid BranchId { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string Icon { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=9)]
        public bool HasChildren { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string Database { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=11)]
        public int Version { get; set; }
        /// <summary>
        /// Nullable yet required: the element must be present, but it carries a nil value when
        /// ItemCrc is null.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=12)]
        public uint? ItemCrc { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=13)]
        public DateTime LastUpdateDate { get; set; }
    }

    [DataContractAttribute(Name="FieldLanguageInfo", Namespace="http://melmeto.com/")]
    public class FieldLanguageInfo {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string Name { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string DisplayName { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public FieldInfo[] Fields { get; set; }
    }

    [DataContractAttribute(Name="FieldInfoVersioned", Namespace="http://melmeto.com/")]
    public class FieldInfoVersioned {
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public int Number { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public FieldLanguageInfo[] Languages { get; set; }
    }

    /// <summary>
    /// KnownType lets an ItemDetailsEx arrive where an ItemDetails is declared; each field group
    /// may be null when the message omits it.
    /// </summary>
    [DataContractAttribute(Name="ItemDetails", Namespace="http://melmeto.com/")]
    [KnownTypeAttribute(typeof(ItemDetailsEx))]
    public class ItemDetails {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties Properties { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public FieldInfo[] SharedFields { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public FieldLanguageInfo[] Unversioned { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public FieldInfoVersioned[] VersionedFields { get; set; }
    }

    [DataContractAttribute(Name="ItemDetailsEx", Namespace="http://melmeto.com/")]
    public class ItemDetailsEx : ItemDetails {
        /// <summary>
        /// Order=0 counts within this class only: the serializer writes the base ItemDetails
        /// members first, so ItemId comes after VersionedFields.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public Guid ItemId { get; set; }

        /// <summary>
        /// Marks every field with the language and version of the place it sits in, so that a
        /// field taken out of the item can be put back, or found again, by its Language and Version.
        /// </summary>
        public void PopulateFieldVersionInfo() {
            // Null groups are read as empty arrays. Shared fields belong to no language or
            // version, so both values are cleared, which also undoes any earlier stamp.
            foreach (var field in this.SharedFields ?? new FieldInfo[0]) {
                field.Language = null;
                field.Version = null;
            }
            // Unversioned fields get their group's language name and no version.
            foreach (var language in this.Unversioned ?? new FieldLanguageInfo[0]) {
                foreach (var field in language.Fields ?? new FieldInfo[0]) {
                    field.Language = language.Name;
                    field.Version = null;
                }
            }
            // Versioned fields get both values: a field in version 2 under the language named en
            // ends with Language en and Version 2.
            foreach (var version in this.VersionedFields ?? new FieldInfoVersioned[0]) {
                foreach (var language in version.Languages ?? new FieldLanguageInfo[0]) {
                    foreach (var field in language.Fields ?? new FieldInfo[0]) {
                        field.Language = language.Name;
                        field.Version = version.Number;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The list is written as an ArrayOfGuid element holding one guid element per entry.
    /// </summary>
    [CollectionDataContractAttribute(Name="ArrayOfGuid", Namespace="http://melmeto.com/", ItemName="guid")]
    public class ArrayOfGuid : List<Guid> {
    }

    [DataContractAttribute(Name="DatabaseInfo", Namespace="http://melmeto.com/")]
    public class DatabaseInfo {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string Name { get; set; }
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Icon { get; set; }
    }

    [DataContractAttribute(Name="ServerInformation", Namespace="http://melmeto.com/")]
    public class ServerInformation {
    }

    /// <summary>
    /// All five members are required, so a reply missing any of them fails to deserialize.
    /// </summary>
    [DataContractAttribute(Name="VersionInfo", Namespace="http://melmeto.com/")]
    public class VersionInfo {
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public int MajorVersion { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=1)]
        public int MinorVersion { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public int FileBuild { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public int FileRevision { get; set; }
        [DataMemberAttribute(IsRequired=true, Order=4)]
        public bool AccessGuidOk { get; set; }
    }
}

namespace SollaRo.RazlClient.Services {

    /// <summary>
    /// Joining the service contract with IClientChannel lets a ChannelFactory hand back one object
    /// that both calls the operations and can be opened, closed or aborted.
    /// </summary>
    public interface RazlServiceSoapChannel : RazlServiceSoap, System.ServiceModel.IClientChannel {
    }
}
