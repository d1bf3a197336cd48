using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ConfigEmbed
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpRoomAreaItem
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public TxpProfile Profile { get; set; }

        [XmlAttribute]
        public double Value0 { get; set; }

        [XmlIgnore]
        public bool Value0Specified { get; set; }

        [XmlAttribute]
        public double Value1 { get; set; }

        [XmlIgnore]
        public bool Value1Specified { get; set; }

        [XmlAttribute]
        public double Value2 { get; set; }

        [XmlIgnore]
        public bool Value2Specified { get; set; }

        [XmlAttribute]
        public double Area { get; set; }

        [XmlIgnore]
        public bool AreaSpecified { get; set; }

        [XmlAttribute]
        public int AreaType { get; set; }

        [XmlIgnore]
        public bool AreaTypeSpecified { get; set; }

        [XmlAttribute]
        public int Flags { get; set; }

        [XmlIgnore]
        public bool FlagsSpecified { get; set; }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TRoomAreaItems
    {
        [XmlElement("Area", Form = XmlSchemaForm.Unqualified)]
        public TxpRoomAreaItem[] Area { get; set; }

        [XmlAttribute]
        public int Count { get; set; }
    }
}
