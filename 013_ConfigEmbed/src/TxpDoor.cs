using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.cadschema.example")]
public class TxpDoor {
    
    private TGeneralParams generalParamsField;
    
    private TUserParams userParamsField;
    
    private TExternalDB externalDBField;
    
    private TxpVector vNormField;
    
    private TxpArray solidIdsField;
    
    private TxpArray macroParamsField;
    
    private TPoints boundBoxField;
    
    private TPoints frameBoxField;
    
    private TxpProfile frontProfileField;
    
    private TxpPoint profileReferencePointField;
    
    private TBubbleTexts bubbleTextsField;
    
    private int idField;
    
    private bool idFieldSpecified;
    
    private string operationField;
    
    private string subTypeField;
    
    private string userTypeField;
    
    private string setNameField;
    
    private bool openingFromRightField;
    
    private bool openingFromRightFieldSpecified;
    
    private double distanceFromWallEndPtField;
    
    private bool distanceFromWallEndPtFieldSpecified;
    
    private double positionField;
    
    private bool positionFieldSpecified;
    
    private double heightField;
    
    private bool heightFieldSpecified;
    
    private double parapetHeightField;
    
    private bool parapetHeightFieldSpecified;
    
    private double frameWidthField;
    
    private bool frameWidthFieldSpecified;
    
    private double frameThickField;
    
    private bool frameThickFieldSpecified;
    
    private double frameDistanceField;
    
    private bool frameDistanceFieldSpecified;
    
    private double frameDistance_fromOppositeSideField;
    
    private bool frameDistance_fromOppositeSideFieldSpecified;
    
    private double nicheField;
    
    private bool nicheFieldSpecified;
    
    private double extSillField;
    
    private bool extSillFieldSpecified;
    
    private double intSillField;
    
    private bool intSillFieldSpecified;
    
    private double extSillHeightField;
    
    private bool extSillHeightFieldSpecified;
    
    private double intSillHeightField;
    
    private bool intSillHeightFieldSpecified;
    
    private double extSillWidthField;
    
    private bool extSillWidthFieldSpecified;
    
    private double intSillWidthField;
    
    private bool intSillWidthFieldSpecified;
    
    private double positionFromEndField;
    
    private bool positionFromEndFieldSpecified;
    
    private double positionByAxisField;
    
    private bool positionByAxisFieldSpecified;
    
    private double extIntDiffField;
    
    private bool extIntDiffFieldSpecified;
    
    private double areaField;
    
    private bool areaFieldSpecified;
    
    private double compassField;
    
    private bool compassFieldSpecified;
    
    private string nameField;
    
    private string referenceNameField;
    
    private string visibleNameField;
    
    private string extMaterialField;
    
    private string intMaterialField;
    
    private string innerMaterialField;
    
    private string macroNameField;
    
    private string remarkField;
    
    private bool makeHoleOnlyField;
    
    private bool makeHoleOnlyFieldSpecified;
    
    private bool isShoulderOnTopField;
    
    private bool isShoulderOnTopFieldSpecified;
    
    private bool isShoulderAroundField;
    
    private bool isShoulderAroundFieldSpecified;
    
    private bool noNeed3dSolidField;
    
    private bool noNeed3dSolidFieldSpecified;
    
    private bool isRoofWindowField;
    
    private bool isRoofWindowFieldSpecified;
    
    private int shape2dField;
    
    private bool shape2dFieldSpecified;
    
    private int objDef3dField;
    
    private bool objDef3dFieldSpecified;
    
    private int openingDirField;
    
    private bool openingDirFieldSpecified;
    
    private string openingDirectionField;
    
    private int bubbleNumField;
    
    private bool bubbleNumFieldSpecified;
    
    private int opDimFlagsField;
    
    private bool opDimFlagsFieldSpecified;
    
    private int doorTypeField;
    
    private bool doorTypeFieldSpecified;
    
    private int thresholdLineField;
    
    private bool thresholdLineFieldSpecified;
    
    private double dDoorBiggerSideField;
    
    private bool dDoorBiggerSideFieldSpecified;
    
    private double uValueField;
    
    private bool uValueFieldSpecified;
    
    private int frameStructureKindField;
    
    private bool frameStructureKindFieldSpecified;
    
    private int frameStructureIDField;
    
    private bool frameStructureIDFieldSpecified;
    
    private int glassStructureIDField;
    
    private bool glassStructureIDFieldSpecified;
    
    private int panelStructureIDField;
    
    private bool panelStructureIDFieldSpecified;
    
    private int sunShadeAndDividerField;
    
    private bool sunShadeAndDividerFieldSpecified;
    
    private double frameWidth_LeftField;
    
    private bool frameWidth_LeftFieldSpecified;
    
    private double frameWidth_RightField;
    
    private bool frameWidth_RightFieldSpecified;
    
    private double frameWidth_TopField;
    
    private bool frameWidth_TopFieldSpecified;
    
    private double frameWidth_BottomField;
    
    private bool frameWidth_BottomFieldSpecified;
    
    private double effective_clear_widthField;
    
    private bool effective_clear_widthFieldSpecified;
    
    private double effective_clear_heightField;
    
    private bool effective_clear_heightFieldSpecified;
    
    private int glassWallFlagField;
    
    private bool glassWallFlagFieldSpecified;
    
    private string lintelSymnameField;
    
    private string lintelNameField;
    
    private string lintelIdentifierField;
    
    private string frameNameField;
    
    private string outer_SillNameField;
    
    private string inner_SillNameField;
    
    private string shutterNameField;
    
    private string leafNameField;
    
    private string thresholdNameField;
    
    private string hardwareNameField;
    
    private string remote_controlField;
    
    private string mosquito_netField;
    
    private string accessoriesField;
    
    private string coveringField;
    
    private string glazingField;
    
    private string opening_handleField;
    
    private string leaf_colorField;
    
    private string case_colorField;
    
    private string material_of_receiving_structureField;
    
    private string installation_methodField;
    
    private string production_sizeField;
    
    private string numberingField;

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
    public TExternalDB ExternalDB {
        get {
            return this.externalDBField;
        }
        set {
            this.externalDBField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpVector vNorm {
        get {
            return this.vNormField;
        }
        set {
            this.vNormField = value;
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
    public TxpArray MacroParams {
        get {
            return this.macroParamsField;
        }
        set {
            this.macroParamsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPoints BoundBox {
        get {
            return this.boundBoxField;
        }
        set {
            this.boundBoxField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPoints FrameBox {
        get {
            return this.frameBoxField;
        }
        set {
            this.frameBoxField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpProfile FrontProfile {
        get {
            return this.frontProfileField;
        }
        set {
            this.frontProfileField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpPoint ProfileReferencePoint {
        get {
            return this.profileReferencePointField;
        }
        set {
            this.profileReferencePointField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TBubbleTexts BubbleTexts {
        get {
            return this.bubbleTextsField;
        }
        set {
            this.bubbleTextsField = value;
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
    public bool OpeningFromRight {
        get {
            return this.openingFromRightField;
        }
        set {
            this.openingFromRightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OpeningFromRightSpecified {
        get {
            return this.openingFromRightFieldSpecified;
        }
        set {
            this.openingFromRightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double DistanceFromWallEndPt {
        get {
            return this.distanceFromWallEndPtField;
        }
        set {
            this.distanceFromWallEndPtField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DistanceFromWallEndPtSpecified {
        get {
            return this.distanceFromWallEndPtFieldSpecified;
        }
        set {
            this.distanceFromWallEndPtFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Position {
        get {
            return this.positionField;
        }
        set {
            this.positionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PositionSpecified {
        get {
            return this.positionFieldSpecified;
        }
        set {
            this.positionFieldSpecified = value;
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
    public double ParapetHeight {
        get {
            return this.parapetHeightField;
        }
        set {
            this.parapetHeightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ParapetHeightSpecified {
        get {
            return this.parapetHeightFieldSpecified;
        }
        set {
            this.parapetHeightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameWidth {
        get {
            return this.frameWidthField;
        }
        set {
            this.frameWidthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameWidthSpecified {
        get {
            return this.frameWidthFieldSpecified;
        }
        set {
            this.frameWidthFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameThick {
        get {
            return this.frameThickField;
        }
        set {
            this.frameThickField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameThickSpecified {
        get {
            return this.frameThickFieldSpecified;
        }
        set {
            this.frameThickFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameDistance {
        get {
            return this.frameDistanceField;
        }
        set {
            this.frameDistanceField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameDistanceSpecified {
        get {
            return this.frameDistanceFieldSpecified;
        }
        set {
            this.frameDistanceFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameDistance_fromOppositeSide {
        get {
            return this.frameDistance_fromOppositeSideField;
        }
        set {
            this.frameDistance_fromOppositeSideField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameDistance_fromOppositeSideSpecified {
        get {
            return this.frameDistance_fromOppositeSideFieldSpecified;
        }
        set {
            this.frameDistance_fromOppositeSideFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Niche {
        get {
            return this.nicheField;
        }
        set {
            this.nicheField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool NicheSpecified {
        get {
            return this.nicheFieldSpecified;
        }
        set {
            this.nicheFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ExtSill {
        get {
            return this.extSillField;
        }
        set {
            this.extSillField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExtSillSpecified {
        get {
            return this.extSillFieldSpecified;
        }
        set {
            this.extSillFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double IntSill {
        get {
            return this.intSillField;
        }
        set {
            this.intSillField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IntSillSpecified {
        get {
            return this.intSillFieldSpecified;
        }
        set {
            this.intSillFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ExtSillHeight {
        get {
            return this.extSillHeightField;
        }
        set {
            this.extSillHeightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExtSillHeightSpecified {
        get {
            return this.extSillHeightFieldSpecified;
        }
        set {
            this.extSillHeightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double IntSillHeight {
        get {
            return this.intSillHeightField;
        }
        set {
            this.intSillHeightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IntSillHeightSpecified {
        get {
            return this.intSillHeightFieldSpecified;
        }
        set {
            this.intSillHeightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ExtSillWidth {
        get {
            return this.extSillWidthField;
        }
        set {
            this.extSillWidthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExtSillWidthSpecified {
        get {
            return this.extSillWidthFieldSpecified;
        }
        set {
            this.extSillWidthFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double IntSillWidth {
        get {
            return this.intSillWidthField;
        }
        set {
            this.intSillWidthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IntSillWidthSpecified {
        get {
            return this.intSillWidthFieldSpecified;
        }
        set {
            this.intSillWidthFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PositionFromEnd {
        get {
            return this.positionFromEndField;
        }
        set {
            this.positionFromEndField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PositionFromEndSpecified {
        get {
            return this.positionFromEndFieldSpecified;
        }
        set {
            this.positionFromEndFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double PositionByAxis {
        get {
            return this.positionByAxisField;
        }
        set {
            this.positionByAxisField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PositionByAxisSpecified {
        get {
            return this.positionByAxisFieldSpecified;
        }
        set {
            this.positionByAxisFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ExtIntDiff {
        get {
            return this.extIntDiffField;
        }
        set {
            this.extIntDiffField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ExtIntDiffSpecified {
        get {
            return this.extIntDiffFieldSpecified;
        }
        set {
            this.extIntDiffFieldSpecified = value;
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
    public double Compass {
        get {
            return this.compassField;
        }
        set {
            this.compassField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CompassSpecified {
        get {
            return this.compassFieldSpecified;
        }
        set {
            this.compassFieldSpecified = value;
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
    public string ReferenceName {
        get {
            return this.referenceNameField;
        }
        set {
            this.referenceNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string VisibleName {
        get {
            return this.visibleNameField;
        }
        set {
            this.visibleNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ExtMaterial {
        get {
            return this.extMaterialField;
        }
        set {
            this.extMaterialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string IntMaterial {
        get {
            return this.intMaterialField;
        }
        set {
            this.intMaterialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string InnerMaterial {
        get {
            return this.innerMaterialField;
        }
        set {
            this.innerMaterialField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string MacroName {
        get {
            return this.macroNameField;
        }
        set {
            this.macroNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Remark {
        get {
            return this.remarkField;
        }
        set {
            this.remarkField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool MakeHoleOnly {
        get {
            return this.makeHoleOnlyField;
        }
        set {
            this.makeHoleOnlyField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool MakeHoleOnlySpecified {
        get {
            return this.makeHoleOnlyFieldSpecified;
        }
        set {
            this.makeHoleOnlyFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool isShoulderOnTop {
        get {
            return this.isShoulderOnTopField;
        }
        set {
            this.isShoulderOnTopField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool isShoulderOnTopSpecified {
        get {
            return this.isShoulderOnTopFieldSpecified;
        }
        set {
            this.isShoulderOnTopFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool isShoulderAround {
        get {
            return this.isShoulderAroundField;
        }
        set {
            this.isShoulderAroundField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool isShoulderAroundSpecified {
        get {
            return this.isShoulderAroundFieldSpecified;
        }
        set {
            this.isShoulderAroundFieldSpecified = value;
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
    public bool isRoofWindow {
        get {
            return this.isRoofWindowField;
        }
        set {
            this.isRoofWindowField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool isRoofWindowSpecified {
        get {
            return this.isRoofWindowFieldSpecified;
        }
        set {
            this.isRoofWindowFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Shape2d {
        get {
            return this.shape2dField;
        }
        set {
            this.shape2dField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Shape2dSpecified {
        get {
            return this.shape2dFieldSpecified;
        }
        set {
            this.shape2dFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ObjDef3d {
        get {
            return this.objDef3dField;
        }
        set {
            this.objDef3dField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ObjDef3dSpecified {
        get {
            return this.objDef3dFieldSpecified;
        }
        set {
            this.objDef3dFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int OpeningDir {
        get {
            return this.openingDirField;
        }
        set {
            this.openingDirField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OpeningDirSpecified {
        get {
            return this.openingDirFieldSpecified;
        }
        set {
            this.openingDirFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string OpeningDirection {
        get {
            return this.openingDirectionField;
        }
        set {
            this.openingDirectionField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int BubbleNum {
        get {
            return this.bubbleNumField;
        }
        set {
            this.bubbleNumField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool BubbleNumSpecified {
        get {
            return this.bubbleNumFieldSpecified;
        }
        set {
            this.bubbleNumFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int OpDimFlags {
        get {
            return this.opDimFlagsField;
        }
        set {
            this.opDimFlagsField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool OpDimFlagsSpecified {
        get {
            return this.opDimFlagsFieldSpecified;
        }
        set {
            this.opDimFlagsFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int DoorType {
        get {
            return this.doorTypeField;
        }
        set {
            this.doorTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DoorTypeSpecified {
        get {
            return this.doorTypeFieldSpecified;
        }
        set {
            this.doorTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int ThresholdLine {
        get {
            return this.thresholdLineField;
        }
        set {
            this.thresholdLineField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ThresholdLineSpecified {
        get {
            return this.thresholdLineFieldSpecified;
        }
        set {
            this.thresholdLineFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double DDoorBiggerSide {
        get {
            return this.dDoorBiggerSideField;
        }
        set {
            this.dDoorBiggerSideField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DDoorBiggerSideSpecified {
        get {
            return this.dDoorBiggerSideFieldSpecified;
        }
        set {
            this.dDoorBiggerSideFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double uValue {
        get {
            return this.uValueField;
        }
        set {
            this.uValueField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool uValueSpecified {
        get {
            return this.uValueFieldSpecified;
        }
        set {
            this.uValueFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int FrameStructureKind {
        get {
            return this.frameStructureKindField;
        }
        set {
            this.frameStructureKindField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameStructureKindSpecified {
        get {
            return this.frameStructureKindFieldSpecified;
        }
        set {
            this.frameStructureKindFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int FrameStructureID {
        get {
            return this.frameStructureIDField;
        }
        set {
            this.frameStructureIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameStructureIDSpecified {
        get {
            return this.frameStructureIDFieldSpecified;
        }
        set {
            this.frameStructureIDFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int GlassStructureID {
        get {
            return this.glassStructureIDField;
        }
        set {
            this.glassStructureIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GlassStructureIDSpecified {
        get {
            return this.glassStructureIDFieldSpecified;
        }
        set {
            this.glassStructureIDFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int PanelStructureID {
        get {
            return this.panelStructureIDField;
        }
        set {
            this.panelStructureIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PanelStructureIDSpecified {
        get {
            return this.panelStructureIDFieldSpecified;
        }
        set {
            this.panelStructureIDFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int SunShadeAndDivider {
        get {
            return this.sunShadeAndDividerField;
        }
        set {
            this.sunShadeAndDividerField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SunShadeAndDividerSpecified {
        get {
            return this.sunShadeAndDividerFieldSpecified;
        }
        set {
            this.sunShadeAndDividerFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameWidth_Left {
        get {
            return this.frameWidth_LeftField;
        }
        set {
            this.frameWidth_LeftField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameWidth_LeftSpecified {
        get {
            return this.frameWidth_LeftFieldSpecified;
        }
        set {
            this.frameWidth_LeftFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameWidth_Right {
        get {
            return this.frameWidth_RightField;
        }
        set {
            this.frameWidth_RightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameWidth_RightSpecified {
        get {
            return this.frameWidth_RightFieldSpecified;
        }
        set {
            this.frameWidth_RightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameWidth_Top {
        get {
            return this.frameWidth_TopField;
        }
        set {
            this.frameWidth_TopField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameWidth_TopSpecified {
        get {
            return this.frameWidth_TopFieldSpecified;
        }
        set {
            this.frameWidth_TopFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FrameWidth_Bottom {
        get {
            return this.frameWidth_BottomField;
        }
        set {
            this.frameWidth_BottomField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FrameWidth_BottomSpecified {
        get {
            return this.frameWidth_BottomFieldSpecified;
        }
        set {
            this.frameWidth_BottomFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Effective_clear_width {
        get {
            return this.effective_clear_widthField;
        }
        set {
            this.effective_clear_widthField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Effective_clear_widthSpecified {
        get {
            return this.effective_clear_widthFieldSpecified;
        }
        set {
            this.effective_clear_widthFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Effective_clear_height {
        get {
            return this.effective_clear_heightField;
        }
        set {
            this.effective_clear_heightField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Effective_clear_heightSpecified {
        get {
            return this.effective_clear_heightFieldSpecified;
        }
        set {
            this.effective_clear_heightFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int GlassWallFlag {
        get {
            return this.glassWallFlagField;
        }
        set {
            this.glassWallFlagField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GlassWallFlagSpecified {
        get {
            return this.glassWallFlagFieldSpecified;
        }
        set {
            this.glassWallFlagFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LintelSymname {
        get {
            return this.lintelSymnameField;
        }
        set {
            this.lintelSymnameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LintelName {
        get {
            return this.lintelNameField;
        }
        set {
            this.lintelNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LintelIdentifier {
        get {
            return this.lintelIdentifierField;
        }
        set {
            this.lintelIdentifierField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string FrameName {
        get {
            return this.frameNameField;
        }
        set {
            this.frameNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Outer_SillName {
        get {
            return this.outer_SillNameField;
        }
        set {
            this.outer_SillNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Inner_SillName {
        get {
            return this.inner_SillNameField;
        }
        set {
            this.inner_SillNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ShutterName {
        get {
            return this.shutterNameField;
        }
        set {
            this.shutterNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LeafName {
        get {
            return this.leafNameField;
        }
        set {
            this.leafNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ThresholdName {
        get {
            return this.thresholdNameField;
        }
        set {
            this.thresholdNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string HardwareName {
        get {
            return this.hardwareNameField;
        }
        set {
            this.hardwareNameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Remote_control {
        get {
            return this.remote_controlField;
        }
        set {
            this.remote_controlField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Mosquito_net {
        get {
            return this.mosquito_netField;
        }
        set {
            this.mosquito_netField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Accessories {
        get {
            return this.accessoriesField;
        }
        set {
            this.accessoriesField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Covering {
        get {
            return this.coveringField;
        }
        set {
            this.coveringField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Glazing {
        get {
            return this.glazingField;
        }
        set {
            this.glazingField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Opening_handle {
        get {
            return this.opening_handleField;
        }
        set {
            this.opening_handleField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Leaf_color {
        get {
            return this.leaf_colorField;
        }
        set {
            this.leaf_colorField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Case_color {
        get {
            return this.case_colorField;
        }
        set {
            this.case_colorField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Material_of_receiving_structure {
        get {
            return this.material_of_receiving_structureField;
        }
        set {
            this.material_of_receiving_structureField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Installation_method {
        get {
            return this.installation_methodField;
        }
        set {
            this.installation_methodField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Production_size {
        get {
            return this.production_sizeField;
        }
        set {
            this.production_sizeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Numbering {
        get {
            return this.numberingField;
        }
        set {
            this.numberingField = value;
        }
    }
}
