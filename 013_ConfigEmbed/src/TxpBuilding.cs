using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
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

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TFloors Floors
    {
        get => floorsField;

        set
        {
            floorsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TPropertySets PropertySets
    {
        get => propertySetsField;

        set
        {
            propertySetsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Identifier
    {
        get => identifierField;

        set
        {
            identifierField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool IdentifierSpecified
    {
        get => identifierFieldSpecified;

        set
        {
            identifierFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name
    {
        get => nameField;

        set
        {
            nameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string GUID
    {
        get => gUIDField;

        set
        {
            gUIDField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double RelativeLevelInc
    {
        get => relativeLevelIncField;

        set
        {
            relativeLevelIncField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool RelativeLevelIncSpecified
    {
        get => relativeLevelIncFieldSpecified;

        set
        {
            relativeLevelIncFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Status
    {
        get => statusField;

        set
        {
            statusField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool StatusSpecified
    {
        get => statusFieldSpecified;

        set
        {
            statusFieldSpecified = value;
        }
    }
}
