namespace SollaRo.RazlClient.Services {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FieldInfo", Namespace="http://melmeto.com/")]
    [System.SerializableAttribute()]
    public class FieldInfo : FieldData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;
        
        private System.Guid IdField;
        
        public string Value
        {
          get
          {
            if (this.ValueBytes == null)
              return null;

            return System.Text.Encoding.UTF8.GetString(this.ValueBytes);
          }
          set
          {
            if (value == null)
            {
              this.ValueBytes = null;
              return;
            }
            this.ValueBytes = System.Text.Encoding.UTF8.GetBytes(value);
          }
        }

        /// <summary>
        /// Where the field sits in its item: no language is shared, a language without a version
        /// is unversioned. Filled by ItemDetailsEx.PopulateFieldVersionInfo or New-RazlField.
        /// </summary>
        public string Language { get; set; }

        public int? Version { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
    }
}
