using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Xml.Schema;
using System.ComponentModel;
namespace xpDrawInterface.Project.Serialization
{
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(Namespace="http://www.bralabex.com")]
    public class TxpGroup
    {
        
        private TGeneralParams generalParamsField;
        
        private TUserParams userParamsField;
        
        private TxpPoint originField;
        
        private TPoints hotspotsField;
        
        private TxpArray itemsField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string operationField;
        
        private string subTypeField;
        
        private string userTypeField;
        
        private string setNameField;
        
        private string externSetField;
        
        private string nameField;
        
        private double scaleField;
        
        private bool scaleFieldSpecified;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TGeneralParams GeneralParams
        {
            get
            {
                return this.generalParamsField;
            }
            set
            {
                this.generalParamsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TUserParams UserParams
        {
            get
            {
                return this.userParamsField;
            }
            set
            {
                this.userParamsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpPoint Origin
        {
            get
            {
                return this.originField;
            }
            set
            {
                this.originField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TPoints Hotspots
        {
            get
            {
                return this.hotspotsField;
            }
            set
            {
                this.hotspotsField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpArray Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [XmlAttribute()]
        public int ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlIgnore()]
        public bool IDSpecified
        {
            get
            {
                return this.idFieldSpecified;
            }
            set
            {
                this.idFieldSpecified = value;
            }
        }

        [XmlAttribute()]
        public string Operation
        {
            get
            {
                return this.operationField;
            }
            set
            {
                this.operationField = value;
            }
        }

        [XmlAttribute()]
        public string SubType
        {
            get
            {
                return this.subTypeField;
            }
            set
            {
                this.subTypeField = value;
            }
        }

        [XmlAttribute()]
        public string UserType
        {
            get
            {
                return this.userTypeField;
            }
            set
            {
                this.userTypeField = value;
            }
        }

        [XmlAttribute()]
        public string SetName
        {
            get
            {
                return this.setNameField;
            }
            set
            {
                this.setNameField = value;
            }
        }

        [XmlAttribute()]
        public string ExternSet
        {
            get
            {
                return this.externSetField;
            }
            set
            {
                this.externSetField = value;
            }
        }

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute()]
        public double Scale
        {
            get
            {
                return this.scaleField;
            }
            set
            {
                this.scaleField = value;
            }
        }

        [XmlIgnore()]
        public bool ScaleSpecified
        {
            get
            {
                return this.scaleFieldSpecified;
            }
            set
            {
                this.scaleFieldSpecified = value;
            }
        }
    }
}
