using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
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
    public int Level
    {
        get => levelField;

        set
        {
            levelField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LevelSpecified
    {
        get => levelFieldSpecified;

        set
        {
            levelFieldSpecified = value;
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
    public double Elevation
    {
        get => elevationField;

        set
        {
            elevationField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ElevationSpecified
    {
        get => elevationFieldSpecified;

        set
        {
            elevationFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Height
    {
        get => heightField;

        set
        {
            heightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool HeightSpecified
    {
        get => heightFieldSpecified;

        set
        {
            heightFieldSpecified = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Status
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
