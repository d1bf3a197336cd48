using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
[System.Xml.Serialization.XmlRootAttribute("JaldaRaXP", Namespace="http://www.bralabex.com", IsNullable=false)]
public class TJaldaRaXP
{
    
    private TProjectProperties projectPropertiesField;
    
    private TBuildings buildingsField;
    
    private TWalls wallsField;
    
    private TPointPrims pointsField;
    
    private TWindows windowsField;
    
    private TDoors doorsField;
    
    private TLinePrims linesField;
    
    private TPolylines polylinesField;
    
    private TCircles circlesField;
    
    private TCircularArcs cirArcesField;
    
    private TEllipses ellipsesField;
    
    private TEllipticArcs ellArcesField;
    
    private TSplines splinesField;
    
    private TTexts textsField;
    
    private TDimensions dimensionsField;
    
    private THatchs hatchesField;
    
    private TGroups groupsField;
    
    private TSurvRooms survRoomsField;
    
    private TObjects objectsField;
    
    private TObjects lightsField;
    
    private TColumns columnsField;
    
    private TObjects railingsField;
    
    private TBeams beamsField;
    
    private TPlinths plinthsField;
    
    private TSlabs slabsField;
    
    private TStairs stairsField;
    
    private TRoofs roofsField;
    
    private TRoombooks roombooksField;
    
    private TRoomConnections roomConnectionsField;
    
    private TOtherDataForEnergeticCalculation otherDataForEnergeticCalculationField;
    
    private TLayers layersField;
    
    private TStyles stylesField;
    
    private TTerrains terrainsField;
    
    private TCorpuses corpusesField;
    
    private TWorktops worktopsField;
    
    private TElectrics electricsField;
    
    private TGutters guttersField;
    
    private TLedLightings ledLightingsField;
    
    private TMouldings mouldingsField;
    
    private TText3Ds text3DsField;
    
    private TPipesAndDucts pipesAndDuctsField;
    
    private TMaterials materialsField;
    
    private TSystems systemsField;
    
    private TPrintQueueData printQueueDataField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TProjectProperties ProjectProperties {
        get {
            return this.projectPropertiesField;
        }
        set {
            this.projectPropertiesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TBuildings Buildings {
        get {
            return this.buildingsField;
        }
        set {
            this.buildingsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TWalls Walls {
        get {
            return this.wallsField;
        }
        set {
            this.wallsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPointPrims Points {
        get {
            return this.pointsField;
        }
        set {
            this.pointsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TWindows Windows {
        get {
            return this.windowsField;
        }
        set {
            this.windowsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TDoors Doors {
        get {
            return this.doorsField;
        }
        set {
            this.doorsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TLinePrims Lines {
        get {
            return this.linesField;
        }
        set {
            this.linesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPolylines Polylines {
        get {
            return this.polylinesField;
        }
        set {
            this.polylinesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TCircles Circles {
        get {
            return this.circlesField;
        }
        set {
            this.circlesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TCircularArcs CirArces {
        get {
            return this.cirArcesField;
        }
        set {
            this.cirArcesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TEllipses Ellipses {
        get {
            return this.ellipsesField;
        }
        set {
            this.ellipsesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TEllipticArcs EllArces {
        get {
            return this.ellArcesField;
        }
        set {
            this.ellArcesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TSplines Splines {
        get {
            return this.splinesField;
        }
        set {
            this.splinesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TTexts Texts {
        get {
            return this.textsField;
        }
        set {
            this.textsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TDimensions Dimensions {
        get {
            return this.dimensionsField;
        }
        set {
            this.dimensionsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public THatchs Hatches {
        get {
            return this.hatchesField;
        }
        set {
            this.hatchesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TGroups Groups {
        get {
            return this.groupsField;
        }
        set {
            this.groupsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TSurvRooms SurvRooms {
        get {
            return this.survRoomsField;
        }
        set {
            this.survRoomsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TObjects Objects {
        get {
            return this.objectsField;
        }
        set {
            this.objectsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TObjects Lights {
        get {
            return this.lightsField;
        }
        set {
            this.lightsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TColumns Columns {
        get {
            return this.columnsField;
        }
        set {
            this.columnsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TObjects Railings {
        get {
            return this.railingsField;
        }
        set {
            this.railingsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TBeams Beams {
        get {
            return this.beamsField;
        }
        set {
            this.beamsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPlinths Plinths {
        get {
            return this.plinthsField;
        }
        set {
            this.plinthsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TSlabs Slabs {
        get {
            return this.slabsField;
        }
        set {
            this.slabsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TStairs Stairs {
        get {
            return this.stairsField;
        }
        set {
            this.stairsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TRoofs Roofs {
        get {
            return this.roofsField;
        }
        set {
            this.roofsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TRoombooks Roombooks {
        get {
            return this.roombooksField;
        }
        set {
            this.roombooksField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TRoomConnections RoomConnections {
        get {
            return this.roomConnectionsField;
        }
        set {
            this.roomConnectionsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TOtherDataForEnergeticCalculation OtherDataForEnergeticCalculation {
        get {
            return this.otherDataForEnergeticCalculationField;
        }
        set {
            this.otherDataForEnergeticCalculationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TLayers Layers {
        get {
            return this.layersField;
        }
        set {
            this.layersField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TStyles Styles {
        get {
            return this.stylesField;
        }
        set {
            this.stylesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TTerrains Terrains {
        get {
            return this.terrainsField;
        }
        set {
            this.terrainsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TCorpuses Corpuses {
        get {
            return this.corpusesField;
        }
        set {
            this.corpusesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TWorktops Worktops {
        get {
            return this.worktopsField;
        }
        set {
            this.worktopsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TElectrics Electrics {
        get {
            return this.electricsField;
        }
        set {
            this.electricsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TGutters Gutters {
        get {
            return this.guttersField;
        }
        set {
            this.guttersField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TLedLightings LedLightings {
        get {
            return this.ledLightingsField;
        }
        set {
            this.ledLightingsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TMouldings Mouldings {
        get {
            return this.mouldingsField;
        }
        set {
            this.mouldingsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TText3Ds Text3Ds {
        get {
            return this.text3DsField;
        }
        set {
            this.text3DsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPipesAndDucts PipesAndDucts {
        get {
            return this.pipesAndDuctsField;
        }
        set {
            this.pipesAndDuctsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TMaterials Materials {
        get {
            return this.materialsField;
        }
        set {
            this.materialsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TSystems Systems {
        get {
            return this.systemsField;
        }
        set {
            this.systemsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPrintQueueData PrintQueueData {
        get {
            return this.printQueueDataField;
        }
        set {
            this.printQueueDataField = value;
        }
    }
}
