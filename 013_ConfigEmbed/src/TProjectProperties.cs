using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TProjectProperties
{
    
    private buildingTypeEnum buildingTypeField;
    
    private projectPhaseEnum projectPhaseField;
    
    private TxpLocation locationField;
    
    private TNameValuePair userParamsField;
    
    private TOwnerHistory ownerHistoryField;
    
    private string projNameField;
    
    private string projShortNameField;
    
    private double nord_directionField;
    
    private bool nord_directionFieldSpecified;
    
    private double modelLunitField;
    
    private bool modelLunitFieldSpecified;
    
    private string dateField;
    
    private string productNameField;
    
    private string productVersionField;
    
    private string serialNumberField;
    
    private string fileIDField;
    
    private string licenseTypeField;
    
    private string code1Field;
    
    private string code2Field;
    
    private string code3Field;
    
    private string code4Field;
    
    private string code5Field;
    
    private string remarkField;
    
    private string beginDateField;
    
    private string endDateField;
    
    private string statusField;
    
    private string architectNameField;
    
    private string projectNumberField;
    
    private string clientNameField;
    
    private string buildingNameField;
    
    private double grossAreaField;
    
    private bool grossAreaFieldSpecified;
    
    private double area_available_for_BuildingField;
    
    private bool area_available_for_BuildingFieldSpecified;
    
    private double maximum_height_of_the_BuildingField;
    
    private bool maximum_height_of_the_BuildingFieldSpecified;
    
    private string regionField;
    
    private string countryField;
    
    private string idField;
    
    private int timeStampField;
    
    private bool timeStampFieldSpecified;
    
    private string townField;
    
    private string office_areaField;
    
    private string height_above_the_seaField;
    
    private string architectCompanyNameField;
    
    private string architectAddressField;
    
    private string architectEmailField;
    
    private string clientAddressField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public buildingTypeEnum BuildingType {
        get {
            return this.buildingTypeField;
        }
        set {
            this.buildingTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public projectPhaseEnum ProjectPhase {
        get {
            return this.projectPhaseField;
        }
        set {
            this.projectPhaseField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpLocation Location {
        get {
            return this.locationField;
        }
        set {
            this.locationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TNameValuePair UserParams {
        get {
            return this.userParamsField;
        }
        set {
            this.userParamsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TOwnerHistory OwnerHistory {
        get {
            return this.ownerHistoryField;
        }
        set {
            this.ownerHistoryField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProjName {
        get {
            return this.projNameField;
        }
        set {
            this.projNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProjShortName {
        get {
            return this.projShortNameField;
        }
        set {
            this.projShortNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Nord_direction {
        get {
            return this.nord_directionField;
        }
        set {
            this.nord_directionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Nord_directionSpecified {
        get {
            return this.nord_directionFieldSpecified;
        }
        set {
            this.nord_directionFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double ModelLunit {
        get {
            return this.modelLunitField;
        }
        set {
            this.modelLunitField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ModelLunitSpecified {
        get {
            return this.modelLunitFieldSpecified;
        }
        set {
            this.modelLunitFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Date {
        get {
            return this.dateField;
        }
        set {
            this.dateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProductName {
        get {
            return this.productNameField;
        }
        set {
            this.productNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProductVersion {
        get {
            return this.productVersionField;
        }
        set {
            this.productVersionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string SerialNumber {
        get {
            return this.serialNumberField;
        }
        set {
            this.serialNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string FileID {
        get {
            return this.fileIDField;
        }
        set {
            this.fileIDField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string LicenseType {
        get {
            return this.licenseTypeField;
        }
        set {
            this.licenseTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Code1 {
        get {
            return this.code1Field;
        }
        set {
            this.code1Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Code2 {
        get {
            return this.code2Field;
        }
        set {
            this.code2Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Code3 {
        get {
            return this.code3Field;
        }
        set {
            this.code3Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Code4 {
        get {
            return this.code4Field;
        }
        set {
            this.code4Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Code5 {
        get {
            return this.code5Field;
        }
        set {
            this.code5Field = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Remark {
        get {
            return this.remarkField;
        }
        set {
            this.remarkField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string BeginDate {
        get {
            return this.beginDateField;
        }
        set {
            this.beginDateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string EndDate {
        get {
            return this.endDateField;
        }
        set {
            this.endDateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Status {
        get {
            return this.statusField;
        }
        set {
            this.statusField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ArchitectName {
        get {
            return this.architectNameField;
        }
        set {
            this.architectNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ProjectNumber {
        get {
            return this.projectNumberField;
        }
        set {
            this.projectNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ClientName {
        get {
            return this.clientNameField;
        }
        set {
            this.clientNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string BuildingName {
        get {
            return this.buildingNameField;
        }
        set {
            this.buildingNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double GrossArea {
        get {
            return this.grossAreaField;
        }
        set {
            this.grossAreaField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool GrossAreaSpecified {
        get {
            return this.grossAreaFieldSpecified;
        }
        set {
            this.grossAreaFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Area_available_for_Building {
        get {
            return this.area_available_for_BuildingField;
        }
        set {
            this.area_available_for_BuildingField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Area_available_for_BuildingSpecified {
        get {
            return this.area_available_for_BuildingFieldSpecified;
        }
        set {
            this.area_available_for_BuildingFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Maximum_height_of_the_Building {
        get {
            return this.maximum_height_of_the_BuildingField;
        }
        set {
            this.maximum_height_of_the_BuildingField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool Maximum_height_of_the_BuildingSpecified {
        get {
            return this.maximum_height_of_the_BuildingFieldSpecified;
        }
        set {
            this.maximum_height_of_the_BuildingFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Region {
        get {
            return this.regionField;
        }
        set {
            this.regionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Country {
        get {
            return this.countryField;
        }
        set {
            this.countryField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ID {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int TimeStamp {
        get {
            return this.timeStampField;
        }
        set {
            this.timeStampField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TimeStampSpecified {
        get {
            return this.timeStampFieldSpecified;
        }
        set {
            this.timeStampFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Town {
        get {
            return this.townField;
        }
        set {
            this.townField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Office_area {
        get {
            return this.office_areaField;
        }
        set {
            this.office_areaField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Height_above_the_sea {
        get {
            return this.height_above_the_seaField;
        }
        set {
            this.height_above_the_seaField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ArchitectCompanyName {
        get {
            return this.architectCompanyNameField;
        }
        set {
            this.architectCompanyNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ArchitectAddress {
        get {
            return this.architectAddressField;
        }
        set {
            this.architectAddressField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ArchitectEmail {
        get {
            return this.architectEmailField;
        }
        set {
            this.architectEmailField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ClientAddress {
        get {
            return this.clientAddressField;
        }
        set {
            this.clientAddressField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TxpLocation
{
    
    private string descriptionField;
    
    private string locationField;
    
    private double longitudeField;
    
    private bool longitudeFieldSpecified;
    
    private double latitudeField;
    
    private bool latitudeFieldSpecified;
    
    private double elevationField;
    
    private bool elevationFieldSpecified;
    
    private string zipcodeOrPostalCodeField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Location {
        get {
            return this.locationField;
        }
        set {
            this.locationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Longitude {
        get {
            return this.longitudeField;
        }
        set {
            this.longitudeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LongitudeSpecified {
        get {
            return this.longitudeFieldSpecified;
        }
        set {
            this.longitudeFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Latitude {
        get {
            return this.latitudeField;
        }
        set {
            this.latitudeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LatitudeSpecified {
        get {
            return this.latitudeFieldSpecified;
        }
        set {
            this.latitudeFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Elevation {
        get {
            return this.elevationField;
        }
        set {
            this.elevationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ElevationSpecified {
        get {
            return this.elevationFieldSpecified;
        }
        set {
            this.elevationFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string ZipcodeOrPostalCode {
        get {
            return this.zipcodeOrPostalCodeField;
        }
        set {
            this.zipcodeOrPostalCodeField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TxpPrintQueueItem
{
    
    private string drawingNameField;
    
    private string drawingNumberField;
    
    private int pageNumberField;
    
    private bool pageNumberFieldSpecified;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DrawingName {
        get {
            return this.drawingNameField;
        }
        set {
            this.drawingNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DrawingNumber {
        get {
            return this.drawingNumberField;
        }
        set {
            this.drawingNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int PageNumber {
        get {
            return this.pageNumberField;
        }
        set {
            this.pageNumberField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PageNumberSpecified {
        get {
            return this.pageNumberFieldSpecified;
        }
        set {
            this.pageNumberFieldSpecified = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
public class TPrintQueueData
{
    
    private TxpPrintQueueItem[] printQueueItemField;
    
    private int countField;
    
    [System.Xml.Serialization.XmlElementAttribute("PrintQueueItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpPrintQueueItem[] PrintQueueItem {
        get {
            return this.printQueueItemField;
        }
        set {
            this.printQueueItemField = value;
        }
    }
    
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
