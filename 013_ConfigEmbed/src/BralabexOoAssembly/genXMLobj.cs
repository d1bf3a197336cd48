namespace BralabexOoAssembly {
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TGenObjProperties {
        
        private TxpPoint hotspot2DField;
        
        private TxpProfile baseProfileField;
        
        private TxpArray profileParametersField;
        
        private TProfileParameters profileParametersVectorField;
        
        private TLocation locationField;
        
        private TxpPoint gravityPointField;
        
        private TxpBox boxField;
        
        private TGenObjFlags genObjFlagsField;
        
        private TxpProfile customTrajProfileField;
        
        private TxpParameter parametersField;
        
        private TxpParameter familyParametersField;
        
        private string setNameField;
        
        private string externSetField;
        
        private string profileDisplayNameField;
        
        private string materialField;
        
        private string profileNameField;
        
        private int refHotspotField;
        
        private bool refHotspotFieldSpecified;
        
        private bool isCustomTrajProfileField;
        
        private bool isCustomTrajProfileFieldSpecified;
        
        private string coverMaterialField;
        
        private double widthField;
        
        private bool widthFieldSpecified;
        
        private double depthField;
        
        private bool depthFieldSpecified;
        
        private double heightField;
        
        private bool heightFieldSpecified;
        
        private double tAngleField;
        
        private bool tAngleFieldSpecified;
        
        private double rAngleField;
        
        private bool rAngleFieldSpecified;
        
        private long familyCategoryIDField;
        
        private bool familyCategoryIDFieldSpecified;
        
        private string familyPartTypeField;
        
        private double flowField;
        
        private bool flowFieldSpecified;
        
        private double pressureDropField;
        
        private bool pressureDropFieldSpecified;
        
        private string lossMethodTypeField;
        
        private string lossMethodDataField;
        
        private double externalStaticPressureField;
        
        private bool externalStaticPressureFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint Hotspot2D {
            get {
                return this.hotspot2DField;
            }
            set {
                this.hotspot2DField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpProfile BaseProfile {
            get {
                return this.baseProfileField;
            }
            set {
                this.baseProfileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray ProfileParameters {
            get {
                return this.profileParametersField;
            }
            set {
                this.profileParametersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TProfileParameters ProfileParametersVector {
            get {
                return this.profileParametersVectorField;
            }
            set {
                this.profileParametersVectorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TLocation Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint GravityPoint {
            get {
                return this.gravityPointField;
            }
            set {
                this.gravityPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpBox Box {
            get {
                return this.boxField;
            }
            set {
                this.boxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TGenObjFlags GenObjFlags {
            get {
                return this.genObjFlagsField;
            }
            set {
                this.genObjFlagsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpProfile CustomTrajProfile {
            get {
                return this.customTrajProfileField;
            }
            set {
                this.customTrajProfileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpParameter Parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpParameter FamilyParameters {
            get {
                return this.familyParametersField;
            }
            set {
                this.familyParametersField = value;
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
        public string ProfileDisplayName {
            get {
                return this.profileDisplayNameField;
            }
            set {
                this.profileDisplayNameField = value;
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
        public string ProfileName {
            get {
                return this.profileNameField;
            }
            set {
                this.profileNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RefHotspot {
            get {
                return this.refHotspotField;
            }
            set {
                this.refHotspotField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RefHotspotSpecified {
            get {
                return this.refHotspotFieldSpecified;
            }
            set {
                this.refHotspotFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCustomTrajProfile {
            get {
                return this.isCustomTrajProfileField;
            }
            set {
                this.isCustomTrajProfileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCustomTrajProfileSpecified {
            get {
                return this.isCustomTrajProfileFieldSpecified;
            }
            set {
                this.isCustomTrajProfileFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CoverMaterial {
            get {
                return this.coverMaterialField;
            }
            set {
                this.coverMaterialField = value;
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
        public double Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DepthSpecified {
            get {
                return this.depthFieldSpecified;
            }
            set {
                this.depthFieldSpecified = value;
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
        public double TAngle {
            get {
                return this.tAngleField;
            }
            set {
                this.tAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TAngleSpecified {
            get {
                return this.tAngleFieldSpecified;
            }
            set {
                this.tAngleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RAngle {
            get {
                return this.rAngleField;
            }
            set {
                this.rAngleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RAngleSpecified {
            get {
                return this.rAngleFieldSpecified;
            }
            set {
                this.rAngleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FamilyCategoryID {
            get {
                return this.familyCategoryIDField;
            }
            set {
                this.familyCategoryIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FamilyCategoryIDSpecified {
            get {
                return this.familyCategoryIDFieldSpecified;
            }
            set {
                this.familyCategoryIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FamilyPartType {
            get {
                return this.familyPartTypeField;
            }
            set {
                this.familyPartTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Flow {
            get {
                return this.flowField;
            }
            set {
                this.flowField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FlowSpecified {
            get {
                return this.flowFieldSpecified;
            }
            set {
                this.flowFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double PressureDrop {
            get {
                return this.pressureDropField;
            }
            set {
                this.pressureDropField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PressureDropSpecified {
            get {
                return this.pressureDropFieldSpecified;
            }
            set {
                this.pressureDropFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LossMethodType {
            get {
                return this.lossMethodTypeField;
            }
            set {
                this.lossMethodTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LossMethodData {
            get {
                return this.lossMethodDataField;
            }
            set {
                this.lossMethodDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ExternalStaticPressure {
            get {
                return this.externalStaticPressureField;
            }
            set {
                this.externalStaticPressureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExternalStaticPressureSpecified {
            get {
                return this.externalStaticPressureFieldSpecified;
            }
            set {
                this.externalStaticPressureFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TProfileParameters {
        
        private double[] itemField;
        
        private int countField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TLocation {
        
        private TxpPoint originField;
        
        private TxpPoint endPointField;
        
        private TxpVector xAxisField;
        
        private TxpVector yAxisField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint Origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint EndPoint {
            get {
                return this.endPointField;
            }
            set {
                this.endPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpVector XAxis {
            get {
                return this.xAxisField;
            }
            set {
                this.xAxisField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpVector YAxis {
            get {
                return this.yAxisField;
            }
            set {
                this.yAxisField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TxpBox {
        
        private TxpPoint minPointField;
        
        private TxpPoint maxPointField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint MinPoint {
            get {
                return this.minPointField;
            }
            set {
                this.minPointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint MaxPoint {
            get {
                return this.maxPointField;
            }
            set {
                this.maxPointField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TGenObjFlags {
        
        private bool inSlabHoleField;
        
        private bool inSlabHoleFieldSpecified;
        
        private bool inWallHoleField;
        
        private bool inWallHoleFieldSpecified;
        
        private bool inWallField;
        
        private bool inWallFieldSpecified;
        
        private bool isColumnField;
        
        private bool isColumnFieldSpecified;
        
        private bool isBeamField;
        
        private bool isBeamFieldSpecified;
        
        private bool isProfileParametricField;
        
        private bool isProfileParametricFieldSpecified;
        
        private bool isBallustradeField;
        
        private bool isBallustradeFieldSpecified;
        
        private bool isPolygonField;
        
        private bool isPolygonFieldSpecified;
        
        private bool isPlinthField;
        
        private bool isPlinthFieldSpecified;
        
        private bool isMirrOnYField;
        
        private bool isMirrOnYFieldSpecified;
        
        private bool isBeamRefLineField;
        
        private bool isBeamRefLineFieldSpecified;
        
        private bool isSpritePlaneFixedField;
        
        private bool isSpritePlaneFixedFieldSpecified;
        
        private bool isPerpEndOnXYField;
        
        private bool isPerpEndOnXYFieldSpecified;
        
        private bool is2DnotShownField;
        
        private bool is2DnotShownFieldSpecified;
        
        private bool isCutByRoofSlabEnabField;
        
        private bool isCutByRoofSlabEnabFieldSpecified;
        
        private bool noNeed3dSolidField;
        
        private bool noNeed3dSolidFieldSpecified;
        
        private bool isColumnTopByFloorField;
        
        private bool isColumnTopByFloorFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool inSlabHole {
            get {
                return this.inSlabHoleField;
            }
            set {
                this.inSlabHoleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool inSlabHoleSpecified {
            get {
                return this.inSlabHoleFieldSpecified;
            }
            set {
                this.inSlabHoleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool inWallHole {
            get {
                return this.inWallHoleField;
            }
            set {
                this.inWallHoleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool inWallHoleSpecified {
            get {
                return this.inWallHoleFieldSpecified;
            }
            set {
                this.inWallHoleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool inWall {
            get {
                return this.inWallField;
            }
            set {
                this.inWallField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool inWallSpecified {
            get {
                return this.inWallFieldSpecified;
            }
            set {
                this.inWallFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isColumn {
            get {
                return this.isColumnField;
            }
            set {
                this.isColumnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isColumnSpecified {
            get {
                return this.isColumnFieldSpecified;
            }
            set {
                this.isColumnFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBeam {
            get {
                return this.isBeamField;
            }
            set {
                this.isBeamField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isBeamSpecified {
            get {
                return this.isBeamFieldSpecified;
            }
            set {
                this.isBeamFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isProfileParametric {
            get {
                return this.isProfileParametricField;
            }
            set {
                this.isProfileParametricField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isProfileParametricSpecified {
            get {
                return this.isProfileParametricFieldSpecified;
            }
            set {
                this.isProfileParametricFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBallustrade {
            get {
                return this.isBallustradeField;
            }
            set {
                this.isBallustradeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isBallustradeSpecified {
            get {
                return this.isBallustradeFieldSpecified;
            }
            set {
                this.isBallustradeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPolygon {
            get {
                return this.isPolygonField;
            }
            set {
                this.isPolygonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isPolygonSpecified {
            get {
                return this.isPolygonFieldSpecified;
            }
            set {
                this.isPolygonFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPlinth {
            get {
                return this.isPlinthField;
            }
            set {
                this.isPlinthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isPlinthSpecified {
            get {
                return this.isPlinthFieldSpecified;
            }
            set {
                this.isPlinthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isMirrOnY {
            get {
                return this.isMirrOnYField;
            }
            set {
                this.isMirrOnYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isMirrOnYSpecified {
            get {
                return this.isMirrOnYFieldSpecified;
            }
            set {
                this.isMirrOnYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBeamRefLine {
            get {
                return this.isBeamRefLineField;
            }
            set {
                this.isBeamRefLineField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isBeamRefLineSpecified {
            get {
                return this.isBeamRefLineFieldSpecified;
            }
            set {
                this.isBeamRefLineFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isSpritePlaneFixed {
            get {
                return this.isSpritePlaneFixedField;
            }
            set {
                this.isSpritePlaneFixedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isSpritePlaneFixedSpecified {
            get {
                return this.isSpritePlaneFixedFieldSpecified;
            }
            set {
                this.isSpritePlaneFixedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPerpEndOnXY {
            get {
                return this.isPerpEndOnXYField;
            }
            set {
                this.isPerpEndOnXYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isPerpEndOnXYSpecified {
            get {
                return this.isPerpEndOnXYFieldSpecified;
            }
            set {
                this.isPerpEndOnXYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool is2DnotShown {
            get {
                return this.is2DnotShownField;
            }
            set {
                this.is2DnotShownField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool is2DnotShownSpecified {
            get {
                return this.is2DnotShownFieldSpecified;
            }
            set {
                this.is2DnotShownFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isCutByRoofSlabEnab {
            get {
                return this.isCutByRoofSlabEnabField;
            }
            set {
                this.isCutByRoofSlabEnabField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isCutByRoofSlabEnabSpecified {
            get {
                return this.isCutByRoofSlabEnabFieldSpecified;
            }
            set {
                this.isCutByRoofSlabEnabFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NoNeed3dSolid {
            get {
                return this.noNeed3dSolidField;
            }
            set {
                this.noNeed3dSolidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoNeed3dSolidSpecified {
            get {
                return this.noNeed3dSolidFieldSpecified;
            }
            set {
                this.noNeed3dSolidFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isColumnTopByFloor {
            get {
                return this.isColumnTopByFloorField;
            }
            set {
                this.isColumnTopByFloorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isColumnTopByFloorSpecified {
            get {
                return this.isColumnTopByFloorFieldSpecified;
            }
            set {
                this.isColumnTopByFloorFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TxpParameter {
        
        private string captionField;
        
        private string descriptionField;
        
        private string parameterTypeField;
        
        private string valueField;
        
        private int storageTypeField;
        
        private bool storageTypeFieldSpecified;
        
        private int groupIDField;
        
        private bool groupIDFieldSpecified;
        
        private bool readOnlyField;
        
        private bool readOnlyFieldSpecified;
        
        private bool userVisibleField;
        
        private bool userVisibleFieldSpecified;
        
        private bool allowVaryBetweenGroupsField;
        
        private bool allowVaryBetweenGroupsFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string caption {
            get {
                return this.captionField;
            }
            set {
                this.captionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string parameterType {
            get {
                return this.parameterTypeField;
            }
            set {
                this.parameterTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int storageType {
            get {
                return this.storageTypeField;
            }
            set {
                this.storageTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool storageTypeSpecified {
            get {
                return this.storageTypeFieldSpecified;
            }
            set {
                this.storageTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int groupID {
            get {
                return this.groupIDField;
            }
            set {
                this.groupIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool groupIDSpecified {
            get {
                return this.groupIDFieldSpecified;
            }
            set {
                this.groupIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool readOnly {
            get {
                return this.readOnlyField;
            }
            set {
                this.readOnlyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool readOnlySpecified {
            get {
                return this.readOnlyFieldSpecified;
            }
            set {
                this.readOnlyFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool userVisible {
            get {
                return this.userVisibleField;
            }
            set {
                this.userVisibleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool userVisibleSpecified {
            get {
                return this.userVisibleFieldSpecified;
            }
            set {
                this.userVisibleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool allowVaryBetweenGroups {
            get {
                return this.allowVaryBetweenGroupsField;
            }
            set {
                this.allowVaryBetweenGroupsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool allowVaryBetweenGroupsSpecified {
            get {
                return this.allowVaryBetweenGroupsFieldSpecified;
            }
            set {
                this.allowVaryBetweenGroupsFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public partial class TPlinths {
        
        private TxpPlinth[] plinthField;
        
        private int countField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Plinth", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPlinth[] Plinth {
            get {
                return this.plinthField;
            }
            set {
                this.plinthField = value;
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
}
