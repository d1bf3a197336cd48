using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.Xml.Schema;
using System.ComponentModel;
namespace xpDrawInterface.Project.Serialization
{
    
    
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public class TxpHatch {
        
        private TGeneralParams generalParamsField;
        
        private TUserParams userParamsField;
        
        private TxpPoint gravityCenterField;
        
        private TxpPoint rainbowFocusPointField;
        
        private TxpProfile boundaryField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string operationField;
        
        private string subTypeField;
        
        private string userTypeField;
        
        private string setNameField;
        
        private string externSetField;
        
        private int patternTypeField;
        
        private bool patternTypeFieldSpecified;
        
        private int bgColorField;
        
        private bool bgColorFieldSpecified;
        
        private int hTypeField;
        
        private bool hTypeFieldSpecified;
        
        private bool rainbowOnField;
        
        private bool rainbowOnFieldSpecified;
        
        private int rainbowTypeField;
        
        private bool rainbowTypeFieldSpecified;
        
        private int rainbowStartColorField;
        
        private bool rainbowStartColorFieldSpecified;
        
        private int rainbowEndColorField;
        
        private bool rainbowEndColorFieldSpecified;
        
        private int rainbowFocusPositionField;
        
        private bool rainbowFocusPositionFieldSpecified;
        
        private int rainbowDivisionField;
        
        private bool rainbowDivisionFieldSpecified;
        
        private double stepField;
        
        private bool stepFieldSpecified;
        
        private double distanceField;
        
        private bool distanceFieldSpecified;
        
        private double directionField;
        
        private bool directionFieldSpecified;
        
        private double perimeterField;
        
        private bool perimeterFieldSpecified;
        
        private double areaField;
        
        private bool areaFieldSpecified;
        
        private double ixxField;
        
        private bool ixxFieldSpecified;
        
        private double ixyField;
        
        private bool ixyFieldSpecified;
        
        private double iyField;
        
        private bool iyFieldSpecified;
        
        private double inertiaDirField;
        
        private bool inertiaDirFieldSpecified;
        
        private double rainbowAngleField;
        
        private bool rainbowAngleFieldSpecified;
        
        private string nameField;
        
        private string hatchNameField;
        
        private int flagsField;
        
        private bool flagsFieldSpecified;
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TGeneralParams GeneralParams {
            get {
                return this.generalParamsField;
            }
            set {
                this.generalParamsField = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TUserParams UserParams {
            get {
                return this.userParamsField;
            }
            set {
                this.userParamsField = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint GravityCenter {
            get {
                return this.gravityCenterField;
            }
            set {
                this.gravityCenterField = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint RainbowFocusPoint {
            get {
                return this.rainbowFocusPointField;
            }
            set {
                this.rainbowFocusPointField = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpProfile Boundary {
            get {
                return this.boundaryField;
            }
            set {
                this.boundaryField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool IDSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string SubType {
            get {
                return this.subTypeField;
            }
            set {
                this.subTypeField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string UserType {
            get {
                return this.userTypeField;
            }
            set {
                this.userTypeField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string SetName {
            get {
                return this.setNameField;
            }
            set {
                this.setNameField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string ExternSet {
            get {
                return this.externSetField;
            }
            set {
                this.externSetField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int PatternType {
            get {
                return this.patternTypeField;
            }
            set {
                this.patternTypeField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool PatternTypeSpecified {
            get {
                return this.patternTypeFieldSpecified;
            }
            set {
                this.patternTypeFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int BgColor {
            get {
                return this.bgColorField;
            }
            set {
                this.bgColorField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool BgColorSpecified {
            get {
                return this.bgColorFieldSpecified;
            }
            set {
                this.bgColorFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int hType {
            get {
                return this.hTypeField;
            }
            set {
                this.hTypeField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool hTypeSpecified {
            get {
                return this.hTypeFieldSpecified;
            }
            set {
                this.hTypeFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public bool RainbowOn {
            get {
                return this.rainbowOnField;
            }
            set {
                this.rainbowOnField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowOnSpecified {
            get {
                return this.rainbowOnFieldSpecified;
            }
            set {
                this.rainbowOnFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int RainbowType {
            get {
                return this.rainbowTypeField;
            }
            set {
                this.rainbowTypeField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowTypeSpecified {
            get {
                return this.rainbowTypeFieldSpecified;
            }
            set {
                this.rainbowTypeFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int RainbowStartColor {
            get {
                return this.rainbowStartColorField;
            }
            set {
                this.rainbowStartColorField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowStartColorSpecified {
            get {
                return this.rainbowStartColorFieldSpecified;
            }
            set {
                this.rainbowStartColorFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int RainbowEndColor {
            get {
                return this.rainbowEndColorField;
            }
            set {
                this.rainbowEndColorField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowEndColorSpecified {
            get {
                return this.rainbowEndColorFieldSpecified;
            }
            set {
                this.rainbowEndColorFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int RainbowFocusPosition {
            get {
                return this.rainbowFocusPositionField;
            }
            set {
                this.rainbowFocusPositionField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowFocusPositionSpecified {
            get {
                return this.rainbowFocusPositionFieldSpecified;
            }
            set {
                this.rainbowFocusPositionFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int RainbowDivision {
            get {
                return this.rainbowDivisionField;
            }
            set {
                this.rainbowDivisionField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowDivisionSpecified {
            get {
                return this.rainbowDivisionFieldSpecified;
            }
            set {
                this.rainbowDivisionFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Step {
            get {
                return this.stepField;
            }
            set {
                this.stepField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool StepSpecified {
            get {
                return this.stepFieldSpecified;
            }
            set {
                this.stepFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Distance {
            get {
                return this.distanceField;
            }
            set {
                this.distanceField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool DistanceSpecified {
            get {
                return this.distanceFieldSpecified;
            }
            set {
                this.distanceFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool DirectionSpecified {
            get {
                return this.directionFieldSpecified;
            }
            set {
                this.directionFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Perimeter {
            get {
                return this.perimeterField;
            }
            set {
                this.perimeterField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool PerimeterSpecified {
            get {
                return this.perimeterFieldSpecified;
            }
            set {
                this.perimeterFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Area {
            get {
                return this.areaField;
            }
            set {
                this.areaField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool AreaSpecified {
            get {
                return this.areaFieldSpecified;
            }
            set {
                this.areaFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double ixx {
            get {
                return this.ixxField;
            }
            set {
                this.ixxField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool ixxSpecified {
            get {
                return this.ixxFieldSpecified;
            }
            set {
                this.ixxFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double ixy {
            get {
                return this.ixyField;
            }
            set {
                this.ixyField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool ixySpecified {
            get {
                return this.ixyFieldSpecified;
            }
            set {
                this.ixyFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double iy {
            get {
                return this.iyField;
            }
            set {
                this.iyField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool iySpecified {
            get {
                return this.iyFieldSpecified;
            }
            set {
                this.iyFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double InertiaDir {
            get {
                return this.inertiaDirField;
            }
            set {
                this.inertiaDirField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool InertiaDirSpecified {
            get {
                return this.inertiaDirFieldSpecified;
            }
            set {
                this.inertiaDirFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double RainbowAngle {
            get {
                return this.rainbowAngleField;
            }
            set {
                this.rainbowAngleField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RainbowAngleSpecified {
            get {
                return this.rainbowAngleFieldSpecified;
            }
            set {
                this.rainbowAngleFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string HatchName {
            get {
                return this.hatchNameField;
            }
            set {
                this.hatchNameField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int Flags {
            get {
                return this.flagsField;
            }
            set {
                this.flagsField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool FlagsSpecified {
            get {
                return this.flagsFieldSpecified;
            }
            set {
                this.flagsFieldSpecified = value;
            }
        }
    }
}
