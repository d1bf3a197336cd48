using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Xml.Schema;
using System.ComponentModel;
namespace xpDrawInterface.Project.Serialization
{
    
    
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public class TxpDimension {
        
        private TGeneralParams generalParamsField;
        
        private TUserParams userParamsField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string setNameField;
        
        private string externSetField;
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TGeneralParams GeneralParams {
            get {
                return this.generalParamsField;
            }
            set {
                this.generalParamsField = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TUserParams UserParams {
            get {
                return this.userParamsField;
            }
            set {
                this.userParamsField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool IDSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string SetName {
            get {
                return this.setNameField;
            }
            set {
                this.setNameField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string ExternSet {
            get {
                return this.externSetField;
            }
            set {
                this.externSetField = value;
            }
        }
    }
}
