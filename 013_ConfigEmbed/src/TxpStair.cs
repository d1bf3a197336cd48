using System;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TxpStair {
    
    private TGeneralParams generalParamsField;
    
    private TUserParams userParamsField;
    
    private TxpArray solidIdsField;
    
    private TSteps stepsField;
    
    private TxpProfile boundaryField;
    
    private TxpProfile boundary2mField;
    
    private int idField;
    
    private bool idFieldSpecified;
    
    private string operationField;
    
    private string subTypeField;
    
    private string userTypeField;
    
    private string setNameField;
    
    private string externSetField;
    
    private double bLevelField;
    
    private bool bLevelFieldSpecified;
    
    private double tLevelField;
    
    private bool tLevelFieldSpecified;
    
    private double sHeightField;
    
    private bool sHeightFieldSpecified;
    
    private double sWidthField;
    
    private bool sWidthFieldSpecified;
    
    private double wlDistField;
    
    private bool wlDistFieldSpecified;
    
    private double nosingField;
    
    private bool nosingFieldSpecified;
    
    private double coverThickField;
    
    private bool coverThickFieldSpecified;
    
    private double stepThickField;
    
    private bool stepThickFieldSpecified;
    
    private double waistSlabField;
    
    private bool waistSlabFieldSpecified;
    
    private double suppThickRField;
    
    private bool suppThickRFieldSpecified;
    
    private double suppThickLField;
    
    private bool suppThickLFieldSpecified;
    
    private double suppWidthRField;
    
    private bool suppWidthRFieldSpecified;
    
    private double suppWidthLField;
    
    private bool suppWidthLFieldSpecified;
    
    private double slabThickBField;
    
    private bool slabThickBFieldSpecified;
    
    private double slabThickUField;
    
    private bool slabThickUFieldSpecified;
    
    private double volumeField;
    
    private bool volumeFieldSpecified;
    
    private double ergonomyField;
    
    private bool ergonomyFieldSpecified;
    
    private double sumAreaField;
    
    private bool sumAreaFieldSpecified;
    
    private string materialField;
    
    private string bodyMaterialField;
    
    private string supportMaterialField;
    
    private string typeNameField;
    
    private int constrTypeField;
    
    private bool constrTypeFieldSpecified;
    
    private double inclinationField;
    
    private bool inclinationFieldSpecified;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TGeneralParams GeneralParams {
        get {
            return this.generalParamsField;
        }
        set {
            this.generalParamsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TUserParams UserParams {
        get {
            return this.userParamsField;
        }
        set {
            this.userParamsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpArray SolidIds {
        get {
            return this.solidIdsField;
        }
        set {
            this.solidIdsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TSteps Steps {
        get {
            return this.stepsField;
        }
        set {
            this.stepsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpProfile Boundary {
        get {
            return this.boundaryField;
        }
        set {
            this.boundaryField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpProfile Boundary2m {
        get {
            return this.boundary2mField;
        }
        set {
            this.boundary2mField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ID {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IDSpecified {
        get {
            return this.idFieldSpecified;
        }
        set {
            this.idFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Operation {
        get {
            return this.operationField;
        }
        set {
            this.operationField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SubType {
        get {
            return this.subTypeField;
        }
        set {
            this.subTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string UserType {
        get {
            return this.userTypeField;
        }
        set {
            this.userTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SetName {
        get {
            return this.setNameField;
        }
        set {
            this.setNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ExternSet {
        get {
            return this.externSetField;
        }
        set {
            this.externSetField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double bLevel {
        get {
            return this.bLevelField;
        }
        set {
            this.bLevelField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool bLevelSpecified {
        get {
            return this.bLevelFieldSpecified;
        }
        set {
            this.bLevelFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double tLevel {
        get {
            return this.tLevelField;
        }
        set {
            this.tLevelField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool tLevelSpecified {
        get {
            return this.tLevelFieldSpecified;
        }
        set {
            this.tLevelFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double sHeight {
        get {
            return this.sHeightField;
        }
        set {
            this.sHeightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool sHeightSpecified {
        get {
            return this.sHeightFieldSpecified;
        }
        set {
            this.sHeightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double sWidth {
        get {
            return this.sWidthField;
        }
        set {
            this.sWidthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool sWidthSpecified {
        get {
            return this.sWidthFieldSpecified;
        }
        set {
            this.sWidthFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double wlDist {
        get {
            return this.wlDistField;
        }
        set {
            this.wlDistField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool wlDistSpecified {
        get {
            return this.wlDistFieldSpecified;
        }
        set {
            this.wlDistFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Nosing {
        get {
            return this.nosingField;
        }
        set {
            this.nosingField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NosingSpecified {
        get {
            return this.nosingFieldSpecified;
        }
        set {
            this.nosingFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double CoverThick {
        get {
            return this.coverThickField;
        }
        set {
            this.coverThickField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CoverThickSpecified {
        get {
            return this.coverThickFieldSpecified;
        }
        set {
            this.coverThickFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double StepThick {
        get {
            return this.stepThickField;
        }
        set {
            this.stepThickField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StepThickSpecified {
        get {
            return this.stepThickFieldSpecified;
        }
        set {
            this.stepThickFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double WaistSlab {
        get {
            return this.waistSlabField;
        }
        set {
            this.waistSlabField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool WaistSlabSpecified {
        get {
            return this.waistSlabFieldSpecified;
        }
        set {
            this.waistSlabFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SuppThickR {
        get {
            return this.suppThickRField;
        }
        set {
            this.suppThickRField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SuppThickRSpecified {
        get {
            return this.suppThickRFieldSpecified;
        }
        set {
            this.suppThickRFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SuppThickL {
        get {
            return this.suppThickLField;
        }
        set {
            this.suppThickLField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SuppThickLSpecified {
        get {
            return this.suppThickLFieldSpecified;
        }
        set {
            this.suppThickLFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SuppWidthR {
        get {
            return this.suppWidthRField;
        }
        set {
            this.suppWidthRField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SuppWidthRSpecified {
        get {
            return this.suppWidthRFieldSpecified;
        }
        set {
            this.suppWidthRFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SuppWidthL {
        get {
            return this.suppWidthLField;
        }
        set {
            this.suppWidthLField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SuppWidthLSpecified {
        get {
            return this.suppWidthLFieldSpecified;
        }
        set {
            this.suppWidthLFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SlabThickB {
        get {
            return this.slabThickBField;
        }
        set {
            this.slabThickBField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SlabThickBSpecified {
        get {
            return this.slabThickBFieldSpecified;
        }
        set {
            this.slabThickBFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SlabThickU {
        get {
            return this.slabThickUField;
        }
        set {
            this.slabThickUField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SlabThickUSpecified {
        get {
            return this.slabThickUFieldSpecified;
        }
        set {
            this.slabThickUFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Volume {
        get {
            return this.volumeField;
        }
        set {
            this.volumeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool VolumeSpecified {
        get {
            return this.volumeFieldSpecified;
        }
        set {
            this.volumeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Ergonomy {
        get {
            return this.ergonomyField;
        }
        set {
            this.ergonomyField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ErgonomySpecified {
        get {
            return this.ergonomyFieldSpecified;
        }
        set {
            this.ergonomyFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double SumArea {
        get {
            return this.sumAreaField;
        }
        set {
            this.sumAreaField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SumAreaSpecified {
        get {
            return this.sumAreaFieldSpecified;
        }
        set {
            this.sumAreaFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Material {
        get {
            return this.materialField;
        }
        set {
            this.materialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string BodyMaterial {
        get {
            return this.bodyMaterialField;
        }
        set {
            this.bodyMaterialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SupportMaterial {
        get {
            return this.supportMaterialField;
        }
        set {
            this.supportMaterialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string TypeName {
        get {
            return this.typeNameField;
        }
        set {
            this.typeNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ConstrType {
        get {
            return this.constrTypeField;
        }
        set {
            this.constrTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ConstrTypeSpecified {
        get {
            return this.constrTypeFieldSpecified;
        }
        set {
            this.constrTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Inclination {
        get {
            return this.inclinationField;
        }
        set {
            this.inclinationField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool InclinationSpecified {
        get {
            return this.inclinationFieldSpecified;
        }
        set {
            this.inclinationFieldSpecified = value;
        }
    }
}
