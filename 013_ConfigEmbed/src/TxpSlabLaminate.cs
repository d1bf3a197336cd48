using System;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TxpSlabLaminate {
    
    private TxpProfile profileField;
    
    private TxpArray sideAreasField;
    
    private string nameField;
    
    private string sideMaterialField;
    
    private int sideCountField;
    
    private bool sideCountFieldSpecified;
    
    private bool wallCuttingField;
    
    private bool wallCuttingFieldSpecified;
    
    private double thicknessField;
    
    private bool thicknessFieldSpecified;
    
    private double nettoVolumeField;
    
    private bool nettoVolumeFieldSpecified;
    
    private double bruttoVolumeField;
    
    private bool bruttoVolumeFieldSpecified;
    
    private double perimeterField;
    
    private bool perimeterFieldSpecified;
    
    private double nettoAreaField;
    
    private bool nettoAreaFieldSpecified;
    
    private double bruttoAreaField;
    
    private bool bruttoAreaFieldSpecified;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpProfile Profile {
        get {
            return this.profileField;
        }
        set {
            this.profileField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpArray SideAreas {
        get {
            return this.sideAreasField;
        }
        set {
            this.sideAreasField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SideMaterial {
        get {
            return this.sideMaterialField;
        }
        set {
            this.sideMaterialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int SideCount {
        get {
            return this.sideCountField;
        }
        set {
            this.sideCountField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SideCountSpecified {
        get {
            return this.sideCountFieldSpecified;
        }
        set {
            this.sideCountFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool WallCutting {
        get {
            return this.wallCuttingField;
        }
        set {
            this.wallCuttingField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool WallCuttingSpecified {
        get {
            return this.wallCuttingFieldSpecified;
        }
        set {
            this.wallCuttingFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Thickness {
        get {
            return this.thicknessField;
        }
        set {
            this.thicknessField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ThicknessSpecified {
        get {
            return this.thicknessFieldSpecified;
        }
        set {
            this.thicknessFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double NettoVolume {
        get {
            return this.nettoVolumeField;
        }
        set {
            this.nettoVolumeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NettoVolumeSpecified {
        get {
            return this.nettoVolumeFieldSpecified;
        }
        set {
            this.nettoVolumeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double BruttoVolume {
        get {
            return this.bruttoVolumeField;
        }
        set {
            this.bruttoVolumeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BruttoVolumeSpecified {
        get {
            return this.bruttoVolumeFieldSpecified;
        }
        set {
            this.bruttoVolumeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Perimeter {
        get {
            return this.perimeterField;
        }
        set {
            this.perimeterField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PerimeterSpecified {
        get {
            return this.perimeterFieldSpecified;
        }
        set {
            this.perimeterFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double NettoArea {
        get {
            return this.nettoAreaField;
        }
        set {
            this.nettoAreaField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NettoAreaSpecified {
        get {
            return this.nettoAreaFieldSpecified;
        }
        set {
            this.nettoAreaFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double BruttoArea {
        get {
            return this.bruttoAreaField;
        }
        set {
            this.bruttoAreaField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BruttoAreaSpecified {
        get {
            return this.bruttoAreaFieldSpecified;
        }
        set {
            this.bruttoAreaFieldSpecified = value;
        }
    }
}
