using System.Linq;
using System.Xml.Serialization;

namespace ALIpcClient_2026.XMLParse
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    [System.Xml.Serialization.XmlRootAttribute("JaldaRaXP", Namespace="http://www.bralabex.com", IsNullable=false)]
    public class TJaldaRaXP {
        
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

        public System.Collections.Generic.List<int> GetIdValues()
        {
            var tmpReturn = new System.Collections.Generic.List<int>();

            if (Walls != null && Walls.Count > 0)
            {
                tmpReturn.AddRange(Walls.Wall.Select(x => x.ID));
            }
            if (Points != null && Points.Count > 0)
            {
                tmpReturn.AddRange(Points.PointPrim.Select(x => x.ID));
            }
            if (Windows != null && Windows.Count > 0)
            {
                tmpReturn.AddRange(Windows.Window.Select(x => x.ID));
            }
            if (Doors != null && Doors.Count > 0)
            {
                tmpReturn.AddRange(Doors.Door.Select(x => x.ID));
            }
            if (Lines != null && Lines.Count > 0)
            {
                tmpReturn.AddRange(Lines.Line.Select(x => x.ID));
            }
            if (Polylines != null && Polylines.Count > 0)
            {
                tmpReturn.AddRange(Polylines.Polyline.Select(x => x.ID));
            }
            if (Circles != null && Circles.Count > 0)
            {
                tmpReturn.AddRange(Circles.Circle.Select(x => x.ID));
            }
            if (CirArces != null && CirArces.Count > 0)
            {
                tmpReturn.AddRange(CirArces.CircularArc.Select(x => x.ID));
            }
            if (Ellipses != null && Ellipses.Count > 0)
            {
                tmpReturn.AddRange(Ellipses.Ellipse.Select(x => x.ID));
            }
            if (EllArces != null && EllArces.Count > 0)
            {
                tmpReturn.AddRange(EllArces.EllipticArc.Select(x => x.ID));
            }
            if (Splines != null && Splines.Count > 0)
            {
                tmpReturn.AddRange(Splines.Spline.Select(x => x.ID));
            }
            if (Texts != null && Texts.Count > 0)
            {
                tmpReturn.AddRange(Texts.Text.Select(x => x.ID));
            }
            if (Dimensions != null && Dimensions.Count > 0)
            {
                tmpReturn.AddRange(Dimensions.Dimension.Select(x => x.ID));
            }
            if (Hatches != null && Hatches.Count > 0)
            {
                tmpReturn.AddRange(Hatches.Hatch.Select(x => x.ID));
            }
            if (Groups != null && Groups.Count > 0)
            {
                tmpReturn.AddRange(Groups.Group.Select(x => x.ID));
            }
            if (SurvRooms != null && SurvRooms.Count > 0)
            {
                tmpReturn.AddRange(SurvRooms.SurvRoom.Select(x => x.ID));
            }
            if (Objects != null && Objects.Count > 0)
            {
                tmpReturn.AddRange(Objects.Object.Select(x => x.ID));
            }
            if (Lights != null && Lights.Count > 0)
            {
                tmpReturn.AddRange(Lights.Object.Select(x => x.ID));
            }
            if (Columns != null && Columns.Count > 0)
            {
                tmpReturn.AddRange(Columns.Column.Select(x => x.ID));
            }
            if (Railings != null && Railings.Count > 0)
            {
                tmpReturn.AddRange(Railings.Object.Select(x => x.ID));
            }
            if (Beams != null && Beams.Count > 0)
            {
                tmpReturn.AddRange(Beams.Beam.Select(x => x.ID));
            }
            if (Plinths != null && Plinths.Count > 0)
            {
                tmpReturn.AddRange(Plinths.Plinth.Select(x => x.ID));
            }
            if (Slabs != null && Slabs.Count > 0)
            {
                tmpReturn.AddRange(Slabs.Slab.Select(x => x.ID));
            }
            if (Stairs != null && Stairs.Count > 0)
            {
                tmpReturn.AddRange(Stairs.Stair.Select(x => x.ID));
            }
            if (Roofs != null && Roofs.Count > 0)
            {
                tmpReturn.AddRange(Roofs.Roof.Select(x => x.ID));
            }
            if (Roombooks != null && Roombooks.Count > 0)
            {
                tmpReturn.AddRange(Roombooks.RoomBook.Select(x => x.ID));
            }
            if (Terrains != null && Terrains.Count > 0)
            {
                tmpReturn.AddRange(Terrains.Terrain.Select(x => x.ID));
            }
            if (Corpuses != null && Corpuses.Count > 0)
            {
                tmpReturn.AddRange(Corpuses.Corpus.Select(x => x.ID));
            }
            if (Worktops != null && Worktops.Count > 0)
            {
                tmpReturn.AddRange(Worktops.Worktop.Select(x => x.ID));
            }
            if (Electrics != null && Electrics.Count > 0)
            {
                tmpReturn.AddRange(Electrics.Electrical.Select(x => x.ID));
            }
            if (Gutters != null && Gutters.Count > 0)
            {
                tmpReturn.AddRange(Gutters.Gutter.Select(x => x.ID));
            }
            if (LedLightings != null && LedLightings.Count > 0)
            {
                tmpReturn.AddRange(LedLightings.LedLighting.Select(x => x.ID));
            }
            if (Text3Ds != null && Text3Ds.Count > 0)
            {
                tmpReturn.AddRange(Text3Ds.Text3D.Select(x => x.ID));
            }
            if (PipesAndDucts != null && PipesAndDucts.Count > 0)
            {
                tmpReturn.AddRange(PipesAndDucts.MEP_Link.Select(x => x.ID));
            }

            return tmpReturn;
        }

        public System.Collections.Generic.List<TGeneralParams> GetGeneralValues()
        {
            var tmpReturn = new System.Collections.Generic.List<TGeneralParams>();

            if (Walls != null && Walls.Count > 0)
            {
                tmpReturn.AddRange(Walls.Wall.Select(x => x.GeneralParams));
            }
            if (Points != null && Points.Count > 0)
            {
                tmpReturn.AddRange(Points.PointPrim.Select(x => x.GeneralParams));
            }
            if (Windows != null && Windows.Count > 0)
            {
                tmpReturn.AddRange(Windows.Window.Select(x => x.GeneralParams));
            }
            if (Doors != null && Doors.Count > 0)
            {
                tmpReturn.AddRange(Doors.Door.Select(x => x.GeneralParams));
            }
            if (Lines != null && Lines.Count > 0)
            {
                tmpReturn.AddRange(Lines.Line.Select(x => x.GeneralParams));
            }
            if (Polylines != null && Polylines.Count > 0)
            {
                tmpReturn.AddRange(Polylines.Polyline.Select(x => x.GeneralParams));
            }
            if (Circles != null && Circles.Count > 0)
            {
                tmpReturn.AddRange(Circles.Circle.Select(x => x.GeneralParams));
            }
            if (CirArces != null && CirArces.Count > 0)
            {
                tmpReturn.AddRange(CirArces.CircularArc.Select(x => x.GeneralParams));
            }
            if (Ellipses != null && Ellipses.Count > 0)
            {
                tmpReturn.AddRange(Ellipses.Ellipse.Select(x => x.GeneralParams));
            }
            if (EllArces != null && EllArces.Count > 0)
            {
                tmpReturn.AddRange(EllArces.EllipticArc.Select(x => x.GeneralParams));
            }
            if (Splines != null && Splines.Count > 0)
            {
                tmpReturn.AddRange(Splines.Spline.Select(x => x.GeneralParams));
            }
            if (Texts != null && Texts.Count > 0)
            {
                tmpReturn.AddRange(Texts.Text.Select(x => x.GeneralParams));
            }
            if (Dimensions != null && Dimensions.Count > 0)
            {
                tmpReturn.AddRange(Dimensions.Dimension.Select(x => x.GeneralParams));
            }
            if (Hatches != null && Hatches.Count > 0)
            {
                tmpReturn.AddRange(Hatches.Hatch.Select(x => x.GeneralParams));
            }
            if (Groups != null && Groups.Count > 0)
            {
                tmpReturn.AddRange(Groups.Group.Select(x => x.GeneralParams));
            }
            if (SurvRooms != null && SurvRooms.Count > 0)
            {
                tmpReturn.AddRange(SurvRooms.SurvRoom.Select(x => x.GeneralParams));
            }
            if (Objects != null && Objects.Count > 0)
            {
                tmpReturn.AddRange(Objects.Object.Select(x => x.GeneralParams));
            }
            if (Lights != null && Lights.Count > 0)
            {
                tmpReturn.AddRange(Lights.Object.Select(x => x.GeneralParams));
            }
            if (Columns != null && Columns.Count > 0)
            {
                tmpReturn.AddRange(Columns.Column.Select(x => x.GeneralParams));
            }
            if (Railings != null && Railings.Count > 0)
            {
                tmpReturn.AddRange(Railings.Object.Select(x => x.GeneralParams));
            }
            if (Beams != null && Beams.Count > 0)
            {
                tmpReturn.AddRange(Beams.Beam.Select(x => x.GeneralParams));
            }
            if (Plinths != null && Plinths.Count > 0)
            {
                tmpReturn.AddRange(Plinths.Plinth.Select(x => x.GeneralParams));
            }
            if (Slabs != null && Slabs.Count > 0)
            {
                tmpReturn.AddRange(Slabs.Slab.Select(x => x.GeneralParams));
            }
            if (Stairs != null && Stairs.Count > 0)
            {
                tmpReturn.AddRange(Stairs.Stair.Select(x => x.GeneralParams));
            }
            if (Roofs != null && Roofs.Count > 0)
            {
                tmpReturn.AddRange(Roofs.Roof.Select(x => x.GeneralParams));
            }
            if (Roombooks != null && Roombooks.Count > 0)
            {
                tmpReturn.AddRange(Roombooks.RoomBook.Select(x => x.GeneralParams));
            }
            if (Terrains != null && Terrains.Count > 0)
            {
                tmpReturn.AddRange(Terrains.Terrain.Select(x => x.GeneralParams));
            }
            if (Corpuses != null && Corpuses.Count > 0)
            {
                tmpReturn.AddRange(Corpuses.Corpus.Select(x => x.GeneralParams));
            }
            if (Worktops != null && Worktops.Count > 0)
            {
                tmpReturn.AddRange(Worktops.Worktop.Select(x => x.GeneralParams));
            }
            if (Electrics != null && Electrics.Count > 0)
            {
                tmpReturn.AddRange(Electrics.Electrical.Select(x => x.GeneralParams));
            }
            if (Gutters != null && Gutters.Count > 0)
            {
                tmpReturn.AddRange(Gutters.Gutter.Select(x => x.GeneralParams));
            }
            if (LedLightings != null && LedLightings.Count > 0)
            {
                tmpReturn.AddRange(LedLightings.LedLighting.Select(x => x.GeneralParams));
            }
            if (Text3Ds != null && Text3Ds.Count > 0)
            {
                tmpReturn.AddRange(Text3Ds.Text3D.Select(x => x.GeneralParams));
            }
            if (PipesAndDucts != null && PipesAndDucts.Count > 0)
            {
                tmpReturn.AddRange(PipesAndDucts.MEP_Link.Select(x => x.GeneralParams));
            }

            return tmpReturn;
        }

        private static readonly System.Xml.Serialization.XmlSerializer toXmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TJaldaRaXP), new System.Xml.Serialization.XmlRootAttribute() { ElementName = "JaldaRaXP", IsNullable = false });

        private static readonly System.Xml.Serialization.XmlSerializer fromXmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TJaldaRaXP), new System.Xml.Serialization.XmlRootAttribute() { ElementName = "JaldaRaXP", IsNullable = true });

        public string ToXML()
        {
            var serializer = toXmlSerializer;

            using (var writer = new System.IO.StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static TJaldaRaXP FromXML(string xmlString, string xmlLogPath)
        {
            if (string.IsNullOrEmpty(xmlString))
            {
                return null;
            }

            System.IO.File.WriteAllText(xmlLogPath, xmlString);

            return FromXML(xmlString);
        }

        public static TJaldaRaXP FromXML(string xmlString)
        {
            if (string.IsNullOrEmpty(xmlString))
            {
                return null;
            }

            using (var tmpReader = new System.IO.StringReader(xmlString))
            {
                var settings = new System.Xml.XmlReaderSettings
                {
                    CheckCharacters = false  // Ovim ignorišemo nelegalne XML karaktere
                };
                var readTmp = System.Xml.XmlReader.Create(tmpReader, settings);
                var xmlSerializerTmp = fromXmlSerializer;
                var returnTmp = (TJaldaRaXP)xmlSerializerTmp.Deserialize(readTmp);
                readTmp.Close();
                return returnTmp;
            }
        }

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
}
