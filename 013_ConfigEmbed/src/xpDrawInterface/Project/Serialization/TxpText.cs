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
    public class TxpText {
        
        private TGeneralParams generalParamsField;
        
        private TUserParams userParamsField;
        
        private TxpPoint cpField;
        
        private TxpPoint p1Field;
        
        private TxpPoint p2Field;
        
        private TxpPoint p3Field;
        
        private TxpPoint p4Field;
        
        private TxpPoint ptField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string operationField;
        
        private string subTypeField;
        
        private string userTypeField;
        
        private string setNameField;
        
        private string externSetField;
        
        private int fontField;
        
        private bool fontFieldSpecified;
        
        private int originField;
        
        private bool originFieldSpecified;
        
        private int justField;
        
        private bool justFieldSpecified;
        
        private int flagsField;
        
        private bool flagsFieldSpecified;
        
        private double heightField;
        
        private bool heightFieldSpecified;
        
        private double widthField;
        
        private bool widthFieldSpecified;
        
        private double gapField;
        
        private bool gapFieldSpecified;
        
        private double lineGapField;
        
        private bool lineGapFieldSpecified;
        
        private double directionField;
        
        private bool directionFieldSpecified;
        
        private double slantField;
        
        private bool slantFieldSpecified;
        
        private double sizeXField;
        
        private bool sizeXFieldSpecified;
        
        private double sizeYField;
        
        private bool sizeYFieldSpecified;
        
        private double radiusField;
        
        private bool radiusFieldSpecified;
        
        private string textField;
        
        private string fontNameField;
        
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
        public TxpPoint cp {
            get {
                return this.cpField;
            }
            set {
                this.cpField = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint p1 {
            get {
                return this.p1Field;
            }
            set {
                this.p1Field = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint p2 {
            get {
                return this.p2Field;
            }
            set {
                this.p2Field = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint p3 {
            get {
                return this.p3Field;
            }
            set {
                this.p3Field = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint p4 {
            get {
                return this.p4Field;
            }
            set {
                this.p4Field = value;
            }
        }
        
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        public TxpPoint pt {
            get {
                return this.ptField;
            }
            set {
                this.ptField = value;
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
        public int Font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool FontSpecified {
            get {
                return this.fontFieldSpecified;
            }
            set {
                this.fontFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int Origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool OriginSpecified {
            get {
                return this.originFieldSpecified;
            }
            set {
                this.originFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int Just {
            get {
                return this.justField;
            }
            set {
                this.justField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool JustSpecified {
            get {
                return this.justFieldSpecified;
            }
            set {
                this.justFieldSpecified = value;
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
        
        [XmlAttributeAttribute()]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool HeightSpecified {
            get {
                return this.heightFieldSpecified;
            }
            set {
                this.heightFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool WidthSpecified {
            get {
                return this.widthFieldSpecified;
            }
            set {
                this.widthFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Gap {
            get {
                return this.gapField;
            }
            set {
                this.gapField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool GapSpecified {
            get {
                return this.gapFieldSpecified;
            }
            set {
                this.gapFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double LineGap {
            get {
                return this.lineGapField;
            }
            set {
                this.lineGapField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool LineGapSpecified {
            get {
                return this.lineGapFieldSpecified;
            }
            set {
                this.lineGapFieldSpecified = value;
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
        public double Slant {
            get {
                return this.slantField;
            }
            set {
                this.slantField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool SlantSpecified {
            get {
                return this.slantFieldSpecified;
            }
            set {
                this.slantFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double SizeX {
            get {
                return this.sizeXField;
            }
            set {
                this.sizeXField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool SizeXSpecified {
            get {
                return this.sizeXFieldSpecified;
            }
            set {
                this.sizeXFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double SizeY {
            get {
                return this.sizeYField;
            }
            set {
                this.sizeYField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool SizeYSpecified {
            get {
                return this.sizeYFieldSpecified;
            }
            set {
                this.sizeYFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public double Radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool RadiusSpecified {
            get {
                return this.radiusFieldSpecified;
            }
            set {
                this.radiusFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string FontName {
            get {
                return this.fontNameField;
            }
            set {
                this.fontNameField = value;
            }
        }
    }
}
