using System;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TSlabLaminates {
    
    private TxpSlabLaminate[] slabLaminateField;
    
    private int countField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SlabLaminate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpSlabLaminate[] SlabLaminate {
        get {
            return this.slabLaminateField;
        }
        set {
            this.slabLaminateField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Count {
        get {
            return this.countField;
        }
        set {
            this.countField = value;
        }
    }
}
