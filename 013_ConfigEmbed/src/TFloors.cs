using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
public class TFloors
{
    private TxpFloor[] floorField;

    private int countField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("Floor", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TxpFloor[] Floor
    {
        get => floorField;

        set
        {
            floorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Count
    {
        get => countField;

        set
        {
            countField = value;
        }
    }
}
