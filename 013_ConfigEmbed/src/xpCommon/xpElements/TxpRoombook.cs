namespace xpCommon.xpElements {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public class TxpRoombook {
        
        private TGeneralParams generalParamsField;
        
        private TUserParams userParamsField;
        
        private TxpPoint textPosField;
        
        private TxpPoint flatNamePosField;
        
        private TxpPoint clickPosField;
        
        private TxpProfile net_room_area_profileField;
        
        private TxpProfile gross_room_area_profileField;
        
        private TxpArray columnIDsField;
        
        private TxpArray stairIDsField;
        
        private TxpArray doorIDsField;
        
        private TxpArray windowIDsField;
        
        private TxpArray objectIDsField;
        
        private TRoomAreaItems room_Square_FootageField;
        
        private TRoomAreaItems wofivStairAreasField;
        
        private TRoomAreaItems wofiv01_12StairAreasField;
        
        private TRoomAreaItems wofiv50DoorAreasField;
        
        private TRoomAreaItems wofiv100DoorAreasField;
        
        private TRoomAreaItems heCut0AreasField;
        
        private TRoomAreaItems heCut1AreasField;
        
        private TRoomAreaItems columnAreasField;
        
        private TRoomAreaItems nicheAreasField;
        
        private TRoomAreaItems freeMinusAreasField;
        
        private TRoomAreaItems freePlusAreasField;
        
        private TRoomOpeningItems windowItemsField;
        
        private TRoomOpeningItems doorItemsField;
        
        private TMatSurfaceItems matSurfacesField;
        
        private TDecorations matSurface_profileField;
        
        private TxpArray wallIDsField;
        
        private TxpArray wallIdLamListField;
        
        private TxpArray wallPartLenListField;
        
        private TxpArray wallLamPointsListField;
        
        private TGenSurfaces roomSideArea_planeField;
        
        private TFaceProfiles roomSideArea_profileField;
        
        private TGenSurfaces zoneSideArea_planeField;
        
        private TFaceProfiles zoneSideArea_profileField;
        
        private TxpProfile zone_area_profileField;
        
        private TxpArray wallCompassField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string operationField;
        
        private string subTypeField;
        
        private string userTypeField;
        
        private string setNameField;
        
        private string externSetField;
        
        private double openingsAreaField;
        
        private bool openingsAreaFieldSpecified;
        
        private double areaField;
        
        private bool areaFieldSpecified;
        
        private double illuminationAreaField;
        
        private bool illuminationAreaFieldSpecified;
        
        private double officialAreaField;
        
        private bool officialAreaFieldSpecified;
        
        private double officialVolField;
        
        private bool officialVolFieldSpecified;
        
        private double netWallAreaField;
        
        private bool netWallAreaFieldSpecified;
        
        private double woFlAreaField;
        
        private bool woFlAreaFieldSpecified;
        
        private double perimeterField;
        
        private bool perimeterFieldSpecified;
        
        private double roomHeightField;
        
        private bool roomHeightFieldSpecified;
        
        private double areaUnder100Field;
        
        private bool areaUnder100FieldSpecified;
        
        private double areaAbove100Field;
        
        private bool areaAbove100FieldSpecified;
        
        private double areaUnder150Field;
        
        private bool areaUnder150FieldSpecified;
        
        private double areaAbove150Field;
        
        private bool areaAbove150FieldSpecified;
        
        private double volumeUnder150Field;
        
        private bool volumeUnder150FieldSpecified;
        
        private double volumeAbove150Field;
        
        private bool volumeAbove150FieldSpecified;
        
        private double grossVolumeField;
        
        private bool grossVolumeFieldSpecified;
        
        private double dINAreaField;
        
        private bool dINAreaFieldSpecified;
        
        private double ratio100_200Field;
        
        private bool ratio100_200FieldSpecified;
        
        private double ratioAbove200Field;
        
        private bool ratioAbove200FieldSpecified;
        
        private double areaAbove190Field;
        
        private bool areaAbove190FieldSpecified;
        
        private double areaAbove275Field;
        
        private bool areaAbove275FieldSpecified;
        
        private int areaFaktorField;
        
        private bool areaFaktorFieldSpecified;
        
        private int dinNormField;
        
        private bool dinNormFieldSpecified;
        
        private int hatchColorField;
        
        private bool hatchColorFieldSpecified;
        
        private int volumeSolidColField;
        
        private bool volumeSolidColFieldSpecified;
        
        private int creationMethodField;
        
        private bool creationMethodFieldSpecified;
        
        private int needHatchField;
        
        private bool needHatchFieldSpecified;
        
        private int roomNumberField;
        
        private bool roomNumberFieldSpecified;
        
        private int flagsField;
        
        private bool flagsFieldSpecified;
        
        private int underCuttingTypeField;
        
        private bool underCuttingTypeFieldSpecified;
        
        private int roomKindField;
        
        private bool roomKindFieldSpecified;
        
        private string flatNameField;
        
        private string roomNameField;
        
        private string officialAreaStrField;
        
        private string illAreaStrField;
        
        private string perimeterStrField;
        
        private string roomHeightStrField;
        
        private string roomNumberStrField;
        
        private string parquettLevelStrField;
        
        private string slabLevelStrField;
        
        private string ceilingMaterialField;
        
        private string wallMaterialField;
        
        private string floorMaterialField;
        
        private string roomTypeNameField;
        
        private string roomSetField;
        
        private string dINAreaStrField;
        
        private string woFlAreaStrField;
        
        private string normIAreaStrField;
        
        private string volumeStrField;
        
        private string illedAreaStrField;
        
        private string ratioStrField;
        
        private double bottomSlabThicknessField;
        
        private bool bottomSlabThicknessFieldSpecified;
        
        private double zoneZBaseField;
        
        private bool zoneZBaseFieldSpecified;
        
        private double zoneBaseHeightField;
        
        private bool zoneBaseHeightFieldSpecified;
        
        private double zoneVolumeField;
        
        private bool zoneVolumeFieldSpecified;
        
        private bool isInBasementField;
        
        private bool isInBasementFieldSpecified;
        
        private bool spaceExtrudedField;
        
        private bool spaceExtrudedFieldSpecified;
        
        private string proofFormulaCalculationField;
        
        private string proofFormulaValuesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TGeneralParams GeneralParams {
            get {
                return this.generalParamsField;
            }
            set {
                this.generalParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TUserParams UserParams {
            get {
                return this.userParamsField;
            }
            set {
                this.userParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint TextPos {
            get {
                return this.textPosField;
            }
            set {
                this.textPosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint FlatNamePos {
            get {
                return this.flatNamePosField;
            }
            set {
                this.flatNamePosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpPoint ClickPos {
            get {
                return this.clickPosField;
            }
            set {
                this.clickPosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpProfile Net_room_area_profile {
            get {
                return this.net_room_area_profileField;
            }
            set {
                this.net_room_area_profileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpProfile Gross_room_area_profile {
            get {
                return this.gross_room_area_profileField;
            }
            set {
                this.gross_room_area_profileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray ColumnIDs {
            get {
                return this.columnIDsField;
            }
            set {
                this.columnIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray StairIDs {
            get {
                return this.stairIDsField;
            }
            set {
                this.stairIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray DoorIDs {
            get {
                return this.doorIDsField;
            }
            set {
                this.doorIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray WindowIDs {
            get {
                return this.windowIDsField;
            }
            set {
                this.windowIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray ObjectIDs {
            get {
                return this.objectIDsField;
            }
            set {
                this.objectIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems Room_Square_Footage {
            get {
                return this.room_Square_FootageField;
            }
            set {
                this.room_Square_FootageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems WofivStairAreas {
            get {
                return this.wofivStairAreasField;
            }
            set {
                this.wofivStairAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems Wofiv01_12StairAreas {
            get {
                return this.wofiv01_12StairAreasField;
            }
            set {
                this.wofiv01_12StairAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems Wofiv50DoorAreas {
            get {
                return this.wofiv50DoorAreasField;
            }
            set {
                this.wofiv50DoorAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems Wofiv100DoorAreas {
            get {
                return this.wofiv100DoorAreasField;
            }
            set {
                this.wofiv100DoorAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems HeCut0Areas {
            get {
                return this.heCut0AreasField;
            }
            set {
                this.heCut0AreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems HeCut1Areas {
            get {
                return this.heCut1AreasField;
            }
            set {
                this.heCut1AreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems ColumnAreas {
            get {
                return this.columnAreasField;
            }
            set {
                this.columnAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems NicheAreas {
            get {
                return this.nicheAreasField;
            }
            set {
                this.nicheAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems FreeMinusAreas {
            get {
                return this.freeMinusAreasField;
            }
            set {
                this.freeMinusAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomAreaItems FreePlusAreas {
            get {
                return this.freePlusAreasField;
            }
            set {
                this.freePlusAreasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomOpeningItems WindowItems {
            get {
                return this.windowItemsField;
            }
            set {
                this.windowItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TRoomOpeningItems DoorItems {
            get {
                return this.doorItemsField;
            }
            set {
                this.doorItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TMatSurfaceItems MatSurfaces {
            get {
                return this.matSurfacesField;
            }
            set {
                this.matSurfacesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TDecorations MatSurface_profile {
            get {
                return this.matSurface_profileField;
            }
            set {
                this.matSurface_profileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray WallIDs {
            get {
                return this.wallIDsField;
            }
            set {
                this.wallIDsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray WallIdLamList {
            get {
                return this.wallIdLamListField;
            }
            set {
                this.wallIdLamListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray WallPartLenList {
            get {
                return this.wallPartLenListField;
            }
            set {
                this.wallPartLenListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray WallLamPointsList {
            get {
                return this.wallLamPointsListField;
            }
            set {
                this.wallLamPointsListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TGenSurfaces RoomSideArea_plane {
            get {
                return this.roomSideArea_planeField;
            }
            set {
                this.roomSideArea_planeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TFaceProfiles RoomSideArea_profile {
            get {
                return this.roomSideArea_profileField;
            }
            set {
                this.roomSideArea_profileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TGenSurfaces ZoneSideArea_plane {
            get {
                return this.zoneSideArea_planeField;
            }
            set {
                this.zoneSideArea_planeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TFaceProfiles ZoneSideArea_profile {
            get {
                return this.zoneSideArea_profileField;
            }
            set {
                this.zoneSideArea_profileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpProfile Zone_area_profile {
            get {
                return this.zone_area_profileField;
            }
            set {
                this.zone_area_profileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TxpArray WallCompass {
            get {
                return this.wallCompassField;
            }
            set {
                this.wallCompassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SubType {
            get {
                return this.subTypeField;
            }
            set {
                this.subTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserType {
            get {
                return this.userTypeField;
            }
            set {
                this.userTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SetName {
            get {
                return this.setNameField;
            }
            set {
                this.setNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ExternSet {
            get {
                return this.externSetField;
            }
            set {
                this.externSetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OpeningsArea {
            get {
                return this.openingsAreaField;
            }
            set {
                this.openingsAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OpeningsAreaSpecified {
            get {
                return this.openingsAreaFieldSpecified;
            }
            set {
                this.openingsAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Area {
            get {
                return this.areaField;
            }
            set {
                this.areaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaSpecified {
            get {
                return this.areaFieldSpecified;
            }
            set {
                this.areaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IlluminationArea {
            get {
                return this.illuminationAreaField;
            }
            set {
                this.illuminationAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IlluminationAreaSpecified {
            get {
                return this.illuminationAreaFieldSpecified;
            }
            set {
                this.illuminationAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OfficialArea {
            get {
                return this.officialAreaField;
            }
            set {
                this.officialAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OfficialAreaSpecified {
            get {
                return this.officialAreaFieldSpecified;
            }
            set {
                this.officialAreaFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double OfficialVol {
            get {
                return this.officialVolField;
            }
            set {
                this.officialVolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OfficialVolSpecified {
            get {
                return this.officialVolFieldSpecified;
            }
            set {
                this.officialVolFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NetWallArea {
            get {
                return this.netWallAreaField;
            }
            set {
                this.netWallAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetWallAreaSpecified {
            get {
                return this.netWallAreaFieldSpecified;
            }
            set {
                this.netWallAreaFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double WoFlArea {
            get {
                return this.woFlAreaField;
            }
            set {
                this.woFlAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WoFlAreaSpecified {
            get {
                return this.woFlAreaFieldSpecified;
            }
            set {
                this.woFlAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Perimeter {
            get {
                return this.perimeterField;
            }
            set {
                this.perimeterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PerimeterSpecified {
            get {
                return this.perimeterFieldSpecified;
            }
            set {
                this.perimeterFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RoomHeight {
            get {
                return this.roomHeightField;
            }
            set {
                this.roomHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoomHeightSpecified {
            get {
                return this.roomHeightFieldSpecified;
            }
            set {
                this.roomHeightFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AreaUnder100 {
            get {
                return this.areaUnder100Field;
            }
            set {
                this.areaUnder100Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaUnder100Specified {
            get {
                return this.areaUnder100FieldSpecified;
            }
            set {
                this.areaUnder100FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AreaAbove100 {
            get {
                return this.areaAbove100Field;
            }
            set {
                this.areaAbove100Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaAbove100Specified {
            get {
                return this.areaAbove100FieldSpecified;
            }
            set {
                this.areaAbove100FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AreaUnder150 {
            get {
                return this.areaUnder150Field;
            }
            set {
                this.areaUnder150Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaUnder150Specified {
            get {
                return this.areaUnder150FieldSpecified;
            }
            set {
                this.areaUnder150FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AreaAbove150 {
            get {
                return this.areaAbove150Field;
            }
            set {
                this.areaAbove150Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaAbove150Specified {
            get {
                return this.areaAbove150FieldSpecified;
            }
            set {
                this.areaAbove150FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VolumeUnder150 {
            get {
                return this.volumeUnder150Field;
            }
            set {
                this.volumeUnder150Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeUnder150Specified {
            get {
                return this.volumeUnder150FieldSpecified;
            }
            set {
                this.volumeUnder150FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double VolumeAbove150 {
            get {
                return this.volumeAbove150Field;
            }
            set {
                this.volumeAbove150Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeAbove150Specified {
            get {
                return this.volumeAbove150FieldSpecified;
            }
            set {
                this.volumeAbove150FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GrossVolume {
            get {
                return this.grossVolumeField;
            }
            set {
                this.grossVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GrossVolumeSpecified {
            get {
                return this.grossVolumeFieldSpecified;
            }
            set {
                this.grossVolumeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double DINArea {
            get {
                return this.dINAreaField;
            }
            set {
                this.dINAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DINAreaSpecified {
            get {
                return this.dINAreaFieldSpecified;
            }
            set {
                this.dINAreaFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Ratio100_200 {
            get {
                return this.ratio100_200Field;
            }
            set {
                this.ratio100_200Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Ratio100_200Specified {
            get {
                return this.ratio100_200FieldSpecified;
            }
            set {
                this.ratio100_200FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RatioAbove200 {
            get {
                return this.ratioAbove200Field;
            }
            set {
                this.ratioAbove200Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RatioAbove200Specified {
            get {
                return this.ratioAbove200FieldSpecified;
            }
            set {
                this.ratioAbove200FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AreaAbove190 {
            get {
                return this.areaAbove190Field;
            }
            set {
                this.areaAbove190Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaAbove190Specified {
            get {
                return this.areaAbove190FieldSpecified;
            }
            set {
                this.areaAbove190FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AreaAbove275 {
            get {
                return this.areaAbove275Field;
            }
            set {
                this.areaAbove275Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaAbove275Specified {
            get {
                return this.areaAbove275FieldSpecified;
            }
            set {
                this.areaAbove275FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AreaFaktor {
            get {
                return this.areaFaktorField;
            }
            set {
                this.areaFaktorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AreaFaktorSpecified {
            get {
                return this.areaFaktorFieldSpecified;
            }
            set {
                this.areaFaktorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DinNorm {
            get {
                return this.dinNormField;
            }
            set {
                this.dinNormField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DinNormSpecified {
            get {
                return this.dinNormFieldSpecified;
            }
            set {
                this.dinNormFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int HatchColor {
            get {
                return this.hatchColorField;
            }
            set {
                this.hatchColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HatchColorSpecified {
            get {
                return this.hatchColorFieldSpecified;
            }
            set {
                this.hatchColorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int VolumeSolidCol {
            get {
                return this.volumeSolidColField;
            }
            set {
                this.volumeSolidColField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeSolidColSpecified {
            get {
                return this.volumeSolidColFieldSpecified;
            }
            set {
                this.volumeSolidColFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CreationMethod {
            get {
                return this.creationMethodField;
            }
            set {
                this.creationMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreationMethodSpecified {
            get {
                return this.creationMethodFieldSpecified;
            }
            set {
                this.creationMethodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NeedHatch {
            get {
                return this.needHatchField;
            }
            set {
                this.needHatchField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NeedHatchSpecified {
            get {
                return this.needHatchFieldSpecified;
            }
            set {
                this.needHatchFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RoomNumber {
            get {
                return this.roomNumberField;
            }
            set {
                this.roomNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoomNumberSpecified {
            get {
                return this.roomNumberFieldSpecified;
            }
            set {
                this.roomNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Flags {
            get {
                return this.flagsField;
            }
            set {
                this.flagsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FlagsSpecified {
            get {
                return this.flagsFieldSpecified;
            }
            set {
                this.flagsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UnderCuttingType {
            get {
                return this.underCuttingTypeField;
            }
            set {
                this.underCuttingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnderCuttingTypeSpecified {
            get {
                return this.underCuttingTypeFieldSpecified;
            }
            set {
                this.underCuttingTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RoomKind {
            get {
                return this.roomKindField;
            }
            set {
                this.roomKindField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoomKindSpecified {
            get {
                return this.roomKindFieldSpecified;
            }
            set {
                this.roomKindFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FlatName {
            get {
                return this.flatNameField;
            }
            set {
                this.flatNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RoomName {
            get {
                return this.roomNameField;
            }
            set {
                this.roomNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OfficialAreaStr {
            get {
                return this.officialAreaStrField;
            }
            set {
                this.officialAreaStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IllAreaStr {
            get {
                return this.illAreaStrField;
            }
            set {
                this.illAreaStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PerimeterStr {
            get {
                return this.perimeterStrField;
            }
            set {
                this.perimeterStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RoomHeightStr {
            get {
                return this.roomHeightStrField;
            }
            set {
                this.roomHeightStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RoomNumberStr {
            get {
                return this.roomNumberStrField;
            }
            set {
                this.roomNumberStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ParquettLevelStr {
            get {
                return this.parquettLevelStrField;
            }
            set {
                this.parquettLevelStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlabLevelStr {
            get {
                return this.slabLevelStrField;
            }
            set {
                this.slabLevelStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CeilingMaterial {
            get {
                return this.ceilingMaterialField;
            }
            set {
                this.ceilingMaterialField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WallMaterial {
            get {
                return this.wallMaterialField;
            }
            set {
                this.wallMaterialField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FloorMaterial {
            get {
                return this.floorMaterialField;
            }
            set {
                this.floorMaterialField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RoomTypeName {
            get {
                return this.roomTypeNameField;
            }
            set {
                this.roomTypeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RoomSet {
            get {
                return this.roomSetField;
            }
            set {
                this.roomSetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DINAreaStr {
            get {
                return this.dINAreaStrField;
            }
            set {
                this.dINAreaStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WoFlAreaStr {
            get {
                return this.woFlAreaStrField;
            }
            set {
                this.woFlAreaStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NormIAreaStr {
            get {
                return this.normIAreaStrField;
            }
            set {
                this.normIAreaStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VolumeStr {
            get {
                return this.volumeStrField;
            }
            set {
                this.volumeStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IlledAreaStr {
            get {
                return this.illedAreaStrField;
            }
            set {
                this.illedAreaStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RatioStr {
            get {
                return this.ratioStrField;
            }
            set {
                this.ratioStrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BottomSlabThickness {
            get {
                return this.bottomSlabThicknessField;
            }
            set {
                this.bottomSlabThicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BottomSlabThicknessSpecified {
            get {
                return this.bottomSlabThicknessFieldSpecified;
            }
            set {
                this.bottomSlabThicknessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZoneZBase {
            get {
                return this.zoneZBaseField;
            }
            set {
                this.zoneZBaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZoneZBaseSpecified {
            get {
                return this.zoneZBaseFieldSpecified;
            }
            set {
                this.zoneZBaseFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZoneBaseHeight {
            get {
                return this.zoneBaseHeightField;
            }
            set {
                this.zoneBaseHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZoneBaseHeightSpecified {
            get {
                return this.zoneBaseHeightFieldSpecified;
            }
            set {
                this.zoneBaseHeightFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ZoneVolume {
            get {
                return this.zoneVolumeField;
            }
            set {
                this.zoneVolumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZoneVolumeSpecified {
            get {
                return this.zoneVolumeFieldSpecified;
            }
            set {
                this.zoneVolumeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsInBasement {
            get {
                return this.isInBasementField;
            }
            set {
                this.isInBasementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsInBasementSpecified {
            get {
                return this.isInBasementFieldSpecified;
            }
            set {
                this.isInBasementFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SpaceExtruded {
            get {
                return this.spaceExtrudedField;
            }
            set {
                this.spaceExtrudedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpaceExtrudedSpecified {
            get {
                return this.spaceExtrudedFieldSpecified;
            }
            set {
                this.spaceExtrudedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProofFormulaCalculation {
            get {
                return this.proofFormulaCalculationField;
            }
            set {
                this.proofFormulaCalculationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProofFormulaValues {
            get {
                return this.proofFormulaValuesField;
            }
            set {
                this.proofFormulaValuesField = value;
            }
        }
    }
}
