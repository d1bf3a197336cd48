[System.Serializable()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public partial class TxpStep {
    
    private TxpProfile profileField;
    
    private double heightField;
    
    private bool heightFieldSpecified;
    
    private double widthField;
    
    private bool widthFieldSpecified;
    
    private double thicknessField;
    
    private bool thicknessFieldSpecified;
    
    private double areaField;
    
    private bool areaFieldSpecified;
    
    private double volumeField;
    
    private bool volumeFieldSpecified;
    
    private bool freeStyleField;
    
    private bool freeStyleFieldSpecified;
    
    private bool isRestField;
    
    private bool isRestFieldSpecified;
    
    private bool rampStepField;
    
    private bool rampStepFieldSpecified;
    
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
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Height {
        get {
            return this.heightField;
        }
        set {
            this.heightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool HeightSpecified {
        get {
            return this.heightFieldSpecified;
        }
        set {
            this.heightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Width {
        get {
            return this.widthField;
        }
        set {
            this.widthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool WidthSpecified {
        get {
            return this.widthFieldSpecified;
        }
        set {
            this.widthFieldSpecified = value;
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
    public double Area {
        get {
            return this.areaField;
        }
        set {
            this.areaField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool AreaSpecified {
        get {
            return this.areaFieldSpecified;
        }
        set {
            this.areaFieldSpecified = value;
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
    public bool FreeStyle {
        get {
            return this.freeStyleField;
        }
        set {
            this.freeStyleField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FreeStyleSpecified {
        get {
            return this.freeStyleFieldSpecified;
        }
        set {
            this.freeStyleFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IsRest {
        get {
            return this.isRestField;
        }
        set {
            this.isRestField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IsRestSpecified {
        get {
            return this.isRestFieldSpecified;
        }
        set {
            this.isRestFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool RampStep {
        get {
            return this.rampStepField;
        }
        set {
            this.rampStepField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool RampStepSpecified {
        get {
            return this.rampStepFieldSpecified;
        }
        set {
            this.rampStepFieldSpecified = value;
        }
    }
}

[System.Serializable()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public partial class TSteps {
    
    private TxpStep[] stepField;
    
    private int countField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Step", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpStep[] Step {
        get {
            return this.stepField;
        }
        set {
            this.stepField = value;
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

[System.Serializable()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public partial class TxpStair {
    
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

[System.Serializable()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public partial class TStairs {
    
    private TxpStair[] stairField;
    
    private int countField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Stair", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpStair[] Stair {
        get {
            return this.stairField;
        }
        set {
            this.stairField = value;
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

[System.Serializable()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public partial class TxpSlabLaminate {
    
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

[System.Serializable()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public partial class TSlabLaminates {
    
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
