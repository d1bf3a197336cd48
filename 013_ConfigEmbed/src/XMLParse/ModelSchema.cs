using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ALIpcClient_2026.XMLParse
{
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpWall
    {
        private TGeneralParams generalParamsField;
        private TUserParams userParamsField;
        private TExternalDB externalDBField;
        private TWallLaminates laminatesField;
        private TxpArray connectedWallIdsField;
        private TxpProfile baseBoundaryField;
        private TxpProfile side1ProfileField;
        private TxpProfile side2ProfileField;
        private TxpArray solidIdsField;
        private TxpArray windowIdsField;
        private TxpArray doorIdsField;
        private TxpArray objectIdsField;
        private TDecorations decorationsField;
        private TxpStaticInfo staticInfoField;
        private TxpPoint startPointField;
        private TxpPoint endPointField;
        private int idField;
        private bool idFieldSpecified;
        private string operationField;
        private string subTypeField;
        private string userTypeField;
        private string setNameField;
        private string externSetField;
        private double avHeightField;
        private bool avHeightFieldSpecified;
        private double avWidthField;
        private bool avWidthFieldSpecified;
        private double baseAreaField;
        private bool baseAreaFieldSpecified;
        private double directionField;
        private bool directionFieldSpecified;
        private int glasPiecesField;
        private bool glasPiecesFieldSpecified;
        private double length1Field;
        private bool length1FieldSpecified;
        private double length2Field;
        private bool length2FieldSpecified;
        private string material1Field;
        private string material2Field;
        private double sumGlassVolumeField;
        private bool sumGlassVolumeFieldSpecified;
        private double totalWidthField;
        private bool totalWidthFieldSpecified;
        private double volumeField;
        private bool volumeFieldSpecified;
        private double wallTypeField;
        private bool wallTypeFieldSpecified;
        private double inclAngleField;
        private bool inclAngleFieldSpecified;
        private double compassField;
        private bool compassFieldSpecified;
        private bool exterior_wallField;
        private bool exterior_wallFieldSpecified;
        private bool isRectField;
        private bool isRectFieldSpecified;
        private double wallTopOffsetfromFloorField;
        private bool wallTopOffsetfromFloorFieldSpecified;
        private double grossSideArea1Field;
        private bool grossSideArea1FieldSpecified;
        private double grossSideArea2Field;
        private bool grossSideArea2FieldSpecified;
        private double netSideArea1Field;
        private bool netSideArea1FieldSpecified;
        private double netSideArea2Field;
        private bool netSideArea2FieldSpecified;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TGeneralParams GeneralParams { get { return generalParamsField; } set { generalParamsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TUserParams UserParams { get { return userParamsField; } set { userParamsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TExternalDB ExternalDB { get { return externalDBField; } set { externalDBField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TWallLaminates Laminates { get { return laminatesField; } set { laminatesField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpArray ConnectedWallIds { get { return connectedWallIdsField; } set { connectedWallIdsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpProfile BaseBoundary { get { return baseBoundaryField; } set { baseBoundaryField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpProfile Side1Profile { get { return side1ProfileField; } set { side1ProfileField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpProfile Side2Profile { get { return side2ProfileField; } set { side2ProfileField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpArray SolidIds { get { return solidIdsField; } set { solidIdsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpArray WindowIds { get { return windowIdsField; } set { windowIdsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpArray DoorIds { get { return doorIdsField; } set { doorIdsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpArray ObjectIds { get { return objectIdsField; } set { objectIdsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TDecorations Decorations { get { return decorationsField; } set { decorationsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpStaticInfo StaticInfo { get { return staticInfoField; } set { staticInfoField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpPoint StartPoint { get { return startPointField; } set { startPointField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpPoint EndPoint { get { return endPointField; } set { endPointField = value; } }

        [XmlAttribute]
        public int ID { get { return idField; } set { idField = value; } }

        [XmlIgnore]
        public bool IDSpecified { get { return idFieldSpecified; } set { idFieldSpecified = value; } }

        [XmlAttribute]
        public string Operation { get { return operationField; } set { operationField = value; } }

        [XmlAttribute]
        public string SubType { get { return subTypeField; } set { subTypeField = value; } }

        [XmlAttribute]
        public string UserType { get { return userTypeField; } set { userTypeField = value; } }

        [XmlAttribute]
        public string SetName { get { return setNameField; } set { setNameField = value; } }

        [XmlAttribute]
        public string ExternSet { get { return externSetField; } set { externSetField = value; } }

        [XmlAttribute]
        public double avHeight { get { return avHeightField; } set { avHeightField = value; } }

        [XmlIgnore]
        public bool avHeightSpecified { get { return avHeightFieldSpecified; } set { avHeightFieldSpecified = value; } }

        [XmlAttribute]
        public double avWidth { get { return avWidthField; } set { avWidthField = value; } }

        [XmlIgnore]
        public bool avWidthSpecified { get { return avWidthFieldSpecified; } set { avWidthFieldSpecified = value; } }

        [XmlAttribute]
        public double BaseArea { get { return baseAreaField; } set { baseAreaField = value; } }

        [XmlIgnore]
        public bool BaseAreaSpecified { get { return baseAreaFieldSpecified; } set { baseAreaFieldSpecified = value; } }

        [XmlAttribute]
        public double Direction { get { return directionField; } set { directionField = value; } }

        [XmlIgnore]
        public bool DirectionSpecified { get { return directionFieldSpecified; } set { directionFieldSpecified = value; } }

        [XmlAttribute]
        public int GlasPieces { get { return glasPiecesField; } set { glasPiecesField = value; } }

        [XmlIgnore]
        public bool GlasPiecesSpecified { get { return glasPiecesFieldSpecified; } set { glasPiecesFieldSpecified = value; } }

        [XmlAttribute]
        public double Length1 { get { return length1Field; } set { length1Field = value; } }

        [XmlIgnore]
        public bool Length1Specified { get { return length1FieldSpecified; } set { length1FieldSpecified = value; } }

        [XmlAttribute]
        public double Length2 { get { return length2Field; } set { length2Field = value; } }

        [XmlIgnore]
        public bool Length2Specified { get { return length2FieldSpecified; } set { length2FieldSpecified = value; } }

        [XmlAttribute]
        public string Material1 { get { return material1Field; } set { material1Field = value; } }

        [XmlAttribute]
        public string Material2 { get { return material2Field; } set { material2Field = value; } }

        [XmlAttribute]
        public double SumGlassVolume { get { return sumGlassVolumeField; } set { sumGlassVolumeField = value; } }

        [XmlIgnore]
        public bool SumGlassVolumeSpecified { get { return sumGlassVolumeFieldSpecified; } set { sumGlassVolumeFieldSpecified = value; } }

        [XmlAttribute]
        public double TotalWidth { get { return totalWidthField; } set { totalWidthField = value; } }

        [XmlIgnore]
        public bool TotalWidthSpecified { get { return totalWidthFieldSpecified; } set { totalWidthFieldSpecified = value; } }

        [XmlAttribute]
        public double Volume { get { return volumeField; } set { volumeField = value; } }

        [XmlIgnore]
        public bool VolumeSpecified { get { return volumeFieldSpecified; } set { volumeFieldSpecified = value; } }

        [XmlAttribute]
        public double WallType { get { return wallTypeField; } set { wallTypeField = value; } }

        [XmlIgnore]
        public bool WallTypeSpecified { get { return wallTypeFieldSpecified; } set { wallTypeFieldSpecified = value; } }

        [XmlAttribute]
        public double InclAngle { get { return inclAngleField; } set { inclAngleField = value; } }

        [XmlIgnore]
        public bool InclAngleSpecified { get { return inclAngleFieldSpecified; } set { inclAngleFieldSpecified = value; } }

        [XmlAttribute]
        public double Compass { get { return compassField; } set { compassField = value; } }

        [XmlIgnore]
        public bool CompassSpecified { get { return compassFieldSpecified; } set { compassFieldSpecified = value; } }

        [XmlAttribute]
        public bool Exterior_wall { get { return exterior_wallField; } set { exterior_wallField = value; } }

        [XmlIgnore]
        public bool Exterior_wallSpecified { get { return exterior_wallFieldSpecified; } set { exterior_wallFieldSpecified = value; } }

        [XmlAttribute]
        public bool IsRect { get { return isRectField; } set { isRectField = value; } }

        [XmlIgnore]
        public bool IsRectSpecified { get { return isRectFieldSpecified; } set { isRectFieldSpecified = value; } }

        [XmlAttribute]
        public double WallTopOffsetfromFloor { get { return wallTopOffsetfromFloorField; } set { wallTopOffsetfromFloorField = value; } }

        [XmlIgnore]
        public bool WallTopOffsetfromFloorSpecified { get { return wallTopOffsetfromFloorFieldSpecified; } set { wallTopOffsetfromFloorFieldSpecified = value; } }

        [XmlAttribute]
        public double GrossSideArea1 { get { return grossSideArea1Field; } set { grossSideArea1Field = value; } }

        [XmlIgnore]
        public bool GrossSideArea1Specified { get { return grossSideArea1FieldSpecified; } set { grossSideArea1FieldSpecified = value; } }

        [XmlAttribute]
        public double GrossSideArea2 { get { return grossSideArea2Field; } set { grossSideArea2Field = value; } }

        [XmlIgnore]
        public bool GrossSideArea2Specified { get { return grossSideArea2FieldSpecified; } set { grossSideArea2FieldSpecified = value; } }

        [XmlAttribute]
        public double NetSideArea1 { get { return netSideArea1Field; } set { netSideArea1Field = value; } }

        [XmlIgnore]
        public bool NetSideArea1Specified { get { return netSideArea1FieldSpecified; } set { netSideArea1FieldSpecified = value; } }

        [XmlAttribute]
        public double NetSideArea2 { get { return netSideArea2Field; } set { netSideArea2Field = value; } }

        [XmlIgnore]
        public bool NetSideArea2Specified { get { return netSideArea2FieldSpecified; } set { netSideArea2FieldSpecified = value; } }

        public TxpWall() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TWalls
    {
        private TxpWall[] wallField;
        private int countField;

        [XmlElement("Wall", Form = XmlSchemaForm.Unqualified)]
        public TxpWall[] Wall { get { return wallField; } set { wallField = value; } }

        [XmlAttribute]
        public int Count { get { return countField; } set { countField = value; } }

        public TWalls() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpFloor
    {
        private TPropertySets propertySetsField;
        private int levelField;
        private bool levelFieldSpecified;
        private string nameField;
        private string gUIDField;
        private double elevationField;
        private bool elevationFieldSpecified;
        private double heightField;
        private bool heightFieldSpecified;
        private double statusField;
        private bool statusFieldSpecified;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TPropertySets PropertySets { get { return propertySetsField; } set { propertySetsField = value; } }

        [XmlAttribute]
        public int Level { get { return levelField; } set { levelField = value; } }

        [XmlIgnore]
        public bool LevelSpecified { get { return levelFieldSpecified; } set { levelFieldSpecified = value; } }

        [XmlAttribute]
        public string Name { get { return nameField; } set { nameField = value; } }

        [XmlAttribute]
        public string GUID { get { return gUIDField; } set { gUIDField = value; } }

        [XmlAttribute]
        public double Elevation { get { return elevationField; } set { elevationField = value; } }

        [XmlIgnore]
        public bool ElevationSpecified { get { return elevationFieldSpecified; } set { elevationFieldSpecified = value; } }

        [XmlAttribute]
        public double Height { get { return heightField; } set { heightField = value; } }

        [XmlIgnore]
        public bool HeightSpecified { get { return heightFieldSpecified; } set { heightFieldSpecified = value; } }

        [XmlAttribute]
        public double Status { get { return statusField; } set { statusField = value; } }

        [XmlIgnore]
        public bool StatusSpecified { get { return statusFieldSpecified; } set { statusFieldSpecified = value; } }

        public TxpFloor() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TFloors
    {
        private TxpFloor[] floorField;
        private int countField;

        [XmlElement("Floor", Form = XmlSchemaForm.Unqualified)]
        public TxpFloor[] Floor { get { return floorField; } set { floorField = value; } }

        [XmlAttribute]
        public int Count { get { return countField; } set { countField = value; } }

        public TFloors() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpBuilding
    {
        private TFloors floorsField;
        private TPropertySets propertySetsField;
        private int identifierField;
        private bool identifierFieldSpecified;
        private string nameField;
        private string gUIDField;
        private double relativeLevelIncField;
        private bool relativeLevelIncFieldSpecified;
        private int statusField;
        private bool statusFieldSpecified;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TFloors Floors { get { return floorsField; } set { floorsField = value; } }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TPropertySets PropertySets { get { return propertySetsField; } set { propertySetsField = value; } }

        [XmlAttribute]
        public int Identifier { get { return identifierField; } set { identifierField = value; } }

        [XmlIgnore]
        public bool IdentifierSpecified { get { return identifierFieldSpecified; } set { identifierFieldSpecified = value; } }

        [XmlAttribute]
        public string Name { get { return nameField; } set { nameField = value; } }

        [XmlAttribute]
        public string GUID { get { return gUIDField; } set { gUIDField = value; } }

        [XmlAttribute]
        public double RelativeLevelInc { get { return relativeLevelIncField; } set { relativeLevelIncField = value; } }

        [XmlIgnore]
        public bool RelativeLevelIncSpecified { get { return relativeLevelIncFieldSpecified; } set { relativeLevelIncFieldSpecified = value; } }

        [XmlAttribute]
        public int Status { get { return statusField; } set { statusField = value; } }

        [XmlIgnore]
        public bool StatusSpecified { get { return statusFieldSpecified; } set { statusFieldSpecified = value; } }

        public TxpBuilding() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TBuildings
    {
        private TxpBuilding[] buildingField;
        private int countField;

        [XmlElement("Building", Form = XmlSchemaForm.Unqualified)]
        public TxpBuilding[] Building { get { return buildingField; } set { buildingField = value; } }

        [XmlAttribute]
        public int Count { get { return countField; } set { countField = value; } }

        public TBuildings() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TOwnerHistory
    {
        private string organizationNameField;
        private string personFamilyNameField;
        private string personGivenNameField;
        private int creationDateField;
        private bool creationDateFieldSpecified;

        [XmlAttribute]
        public string OrganizationName { get { return organizationNameField; } set { organizationNameField = value; } }

        [XmlAttribute]
        public string PersonFamilyName { get { return personFamilyNameField; } set { personFamilyNameField = value; } }

        [XmlAttribute]
        public string PersonGivenName { get { return personGivenNameField; } set { personGivenNameField = value; } }

        [XmlAttribute]
        public int CreationDate { get { return creationDateField; } set { creationDateField = value; } }

        [XmlIgnore]
        public bool CreationDateSpecified { get { return creationDateFieldSpecified; } set { creationDateFieldSpecified = value; } }

        public TOwnerHistory() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpNameValuePair
    {
        private string nameField;
        private string valueField;

        [XmlAttribute]
        public string Name { get { return nameField; } set { nameField = value; } }

        [XmlAttribute]
        public string Value { get { return valueField; } set { valueField = value; } }

        public TxpNameValuePair() { }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TNameValuePair
    {
        private TxpNameValuePair[] userParamField;
        private int countField;

        [XmlElement("UserParam", Form = XmlSchemaForm.Unqualified)]
        public TxpNameValuePair[] UserParam { get { return userParamField; } set { userParamField = value; } }

        [XmlAttribute]
        public int Count { get { return countField; } set { countField = value; } }

        public TNameValuePair() { }
    }
}
