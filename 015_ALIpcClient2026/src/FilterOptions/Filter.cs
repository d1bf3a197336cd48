using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ALIpcClient_2026.FilterOptions
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
  [System.Xml.Serialization.XmlRootAttribute("Filter", Namespace = "http://www.bralabex.com", IsNullable = false)]
  public class TFilters
  {
    private TALItemFilterContainer _ALItemFilterContainerField;

    public TALItemFilterContainer _ALItemFilterContainer
    {
      get
      {
        return this._ALItemFilterContainerField;
      }
      set
      {
        this._ALItemFilterContainerField = value;
      }
    }

    public TFilters(TALItemFilterContainer ALItemFilterContainer)
    {
      _ALItemFilterContainerField = ALItemFilterContainer;
    }
    public TFilters(IEnumerable<TALItemFilterContainerItem> items)
    {
      _ALItemFilterContainerField = new TALItemFilterContainer(items);
    }
    public TFilters()
    {
      _ALItemFilterContainerField = new TALItemFilterContainer(new TALItemFilterContainerItem[] { });
    }
    public TFilters AddFilterGroup(TALItemFilterContainerItem item)
    {
      _ALItemFilterContainerField.AddFilterGroup(item);
      return this;
    }

    private static readonly System.Xml.Serialization.XmlSerializer toXmlSerializer = new System.Xml.Serialization.XmlSerializer(
        typeof(TFilters), new System.Xml.Serialization.XmlRootAttribute()
        { ElementName = "Filters", IsNullable = false });

    private static readonly System.Xml.Serialization.XmlSerializer fromXmlSerializer = new System.Xml.Serialization.XmlSerializer(
        typeof(TFilters), new System.Xml.Serialization.XmlRootAttribute()
        { ElementName = "Filters", IsNullable = true });

    public string ToXML()
    {
      System.Xml.Serialization.XmlSerializer serializer = toXmlSerializer;
      using (System.IO.StringWriter writer = new System.IO.StringWriter())
      {
        // Serialize the object
        serializer.Serialize(writer, this);

        // Get the string result
        String xml = writer.ToString();
        return xml;
      }
    }

    public static TFilters FromXML(string xmlString)
    {
      if (string.IsNullOrEmpty(xmlString))
      {
        return null;
      }
      using (System.IO.StringReader reader = new System.IO.StringReader(xmlString))
      {

        var settings = new System.Xml.XmlReaderSettings
        {
          CheckCharacters = false
        };

        System.Xml.XmlReader xReader = System.Xml.XmlReader.Create(reader, settings);

        var serializer = fromXmlSerializer;

        // Deserialize the XML back into the object
        var result = (TFilters)serializer.Deserialize(xReader);
        xReader.Close();
        return result;
      }
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
  public class TALItemFilterContainer
  {
    private TALItemFilterContainerItem[] itemField;

    private int countField;

    [System.Xml.Serialization.XmlElementAttribute("Item")]
    public TALItemFilterContainerItem[] Item
    {
      get
      {
        return this.itemField;
      }
      set
      {
        this.itemField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Count
    {
      get
      {
        return this.countField;
      }
      set
      {
        this.countField = value;
      }
    }

    public TALItemFilterContainer() { }

    public TALItemFilterContainer(IEnumerable<TALItemFilterContainerItem> items)
    {
      itemField = items.ToArray();
      countField = itemField.Length;
    }
    public TALItemFilterContainer AddFilterGroup(TALItemFilterContainerItem item)
    {
      itemField = (itemField ?? Enumerable.Empty<TALItemFilterContainerItem>()).Append(item).ToArray();
      countField++;
      return this;
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
  public class TALItemFilterContainerItem
  {

    private TALItemFilter _ALItemFilterField;

    private string _FilterNameField;

    private string _guidField;

    private int _conditionOperatorField;

    private string _vOverrideStreamField;

    private int _filterTypeField;

    public TALItemFilter _ALItemFilter
    {
      get
      {
        return this._ALItemFilterField;
      }
      set
      {
        this._ALItemFilterField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _FilterName
    {
      get
      {
        return this._FilterNameField;
      }
      set
      {
        this._FilterNameField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _guid
    {
      get
      {
        return this._guidField;
      }
      set
      {
        this._guidField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int _conditionOperator
    {
      get
      {
        return this._conditionOperatorField;
      }
      set
      {
        this._conditionOperatorField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _vOverrideStream
    {
      get
      {
        return this._vOverrideStreamField;
      }
      set
      {
        this._vOverrideStreamField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int _filterType
    {
      get
      {
        return this._filterTypeField;
      }
      set
      {
        this._filterTypeField = value;
      }
    }

    public TALItemFilterContainerItem() { }

    public TALItemFilterContainerItem(
        TALItemFilter ALItemFilter,
        string filterName,
        string guid,
        int conditionalOperator,
        string vOverrideStream,
        int filterType
      )
    {
      _ALItemFilterField = ALItemFilter;
      _FilterNameField = filterName;
      _guidField = guid;
      _vOverrideStreamField = vOverrideStream;
      _conditionOperatorField = conditionalOperator;
      _filterTypeField = filterType;
    }

    public TALItemFilterContainerItem(IEnumerable<TALItemOneFilter> items, string filterName, ConditionalOperators conditionalOperator = ConditionalOperators.AND)
    {
      _ALItemFilterField = new TALItemFilter(items);
      _FilterNameField = filterName;
      _guidField = System.Guid.NewGuid().ToString();
      _vOverrideStreamField = "";
      _conditionOperatorField = (int)conditionalOperator;
      _filterTypeField = -1;
    }
    public TALItemFilterContainerItem(string filterName, ConditionalOperators conditionalOperator = ConditionalOperators.AND)
    {
      _ALItemFilterField = new TALItemFilter(new TALItemOneFilter[] { });
      _FilterNameField = filterName;
      _guidField = System.Guid.NewGuid().ToString();
      _vOverrideStreamField = "";
      _conditionOperatorField = (int)conditionalOperator;
      _filterTypeField = -1;
    }
    public TALItemFilterContainerItem AddFilter(TALItemOneFilter item)
    {
      _ALItemFilterField.AddFilter(item);
      return this;
    }
  }
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
  public class TALItemFilter
  {
    private TALItemOneFilter[] itemField;
    private int countField;

    [System.Xml.Serialization.XmlElementAttribute("Item")]
    public TALItemOneFilter[] Item
    {
      get
      {
        return this.itemField;
      }
      set
      {
        this.itemField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Count
    {
      get
      {
        return this.countField;
      }
      set
      {
        this.countField = value;
      }
    }

    public TALItemFilter() { }
    public TALItemFilter(IEnumerable<TALItemOneFilter> item)
    {
      itemField = item.ToArray();
      countField = itemField.Length;
    }

    public TALItemFilter AddFilter(TALItemOneFilter item)
    {
      itemField = (itemField ?? Enumerable.Empty<TALItemOneFilter>()).Append(item).ToArray();
      countField++;
      return this;
    }
  }

  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
  public class TALItemOneFilter
  {
    private ItemTypes _itemTypesField;

    private string _customParameterPathField;

    private string _internationalNameEncodedField;

    private int _calculatedValueIDField;

    private string _parameterNameField;

    private string _setNameField;

    private int _operatorField;

    private string _valueField;

    private int _dataTypeField;

    private string _guidField;

    private string _vOverrideStreamField;

    /// <remarks/>
    public ItemTypes _itemTypes
    {
      get
      {
        return this._itemTypesField;
      }
      set
      {
        this._itemTypesField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _customParameterPath
    {
      get
      {
        return this._customParameterPathField;
      }
      set
      {
        this._customParameterPathField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _internationalNameEncoded
    {
      get
      {
        return this._internationalNameEncodedField;
      }
      set
      {
        this._internationalNameEncodedField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int _calculatedValueID
    {
      get
      {
        return this._calculatedValueIDField;
      }
      set
      {
        this._calculatedValueIDField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _parameterName
    {
      get
      {
        return this._parameterNameField;
      }
      set
      {
        this._parameterNameField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _setName
    {
      get
      {
        return this._setNameField;
      }
      set
      {
        this._setNameField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int _operator
    {
      get
      {
        return this._operatorField;
      }
      set
      {
        this._operatorField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _value
    {
      get
      {
        return this._valueField;
      }
      set
      {
        this._valueField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int _dataType
    {
      get
      {
        return this._dataTypeField;
      }
      set
      {
        this._dataTypeField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _guid
    {
      get
      {
        return this._guidField;
      }
      set
      {
        this._guidField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string _vOverrideStream
    {
      get
      {
        return this._vOverrideStreamField;
      }
      set
      {
        this._vOverrideStreamField = value;
      }
    }

    public TALItemOneFilter() { }

    public TALItemOneFilter(
        ItemTypes itemTypesField,
        string customParameterPathField,
        string internationalNameEncodedField,
        int calculatedValueIDField,
        string parameterNameField,
        string setNameField,
        int operatorField,
        string valueField,
        int dataTypeField,
        string guidField,
        string vOverrideStreamField)
    {
      this._itemTypesField = itemTypesField;
      this._customParameterPathField = customParameterPathField;
      this._internationalNameEncodedField = internationalNameEncodedField;
      this._calculatedValueIDField = calculatedValueIDField;
      this._parameterNameField = parameterNameField;
      this._setNameField = setNameField;
      this._operatorField = operatorField;
      this._valueField = valueField;
      this._dataTypeField = dataTypeField;
      this._guidField = guidField;
      this._vOverrideStreamField = vOverrideStreamField;
    }

    public TALItemOneFilter(IEnumerable<ALIpcClient_2026.Variables.ItemType> elementTypes,
        string customParameterPathField,
        int calculatedValueIDField,
        string parameterNameField,
        string setNameField,
        Operators operatorField,
        string valueField,
        EALTypes dataTypeField)
    {
      var types = elementTypes.Select(t => (int)t).ToArray();
      _itemTypesField = new ItemTypes { Count = types.Length, Item = types };
      _customParameterPathField = customParameterPathField;
      _internationalNameEncodedField = "";
      _calculatedValueIDField = calculatedValueIDField;
      _parameterNameField = parameterNameField;
      _setNameField = setNameField;
      _operatorField = (int)operatorField;
      _valueField = valueField;
      _dataTypeField = (int)dataTypeField;
      _guidField = System.Guid.NewGuid().ToString();
      _vOverrideStreamField = "{c:1}1";
    }

    public static TALItemOneFilter TypeFilter(string elementTypeName)
    {
      return new TALItemOneFilter(
          new ALIpcClient_2026.Variables.ItemType[1],
          "",
          -1,
          "",
          "",
          Operators.Equal,
          elementTypeName,
          EALTypes.tItemType);
    }

    public static TALItemOneFilter FloorFilter(string floorID)
    {
      return new TALItemOneFilter(
          new ALIpcClient_2026.Variables.ItemType[1],
          "",
          102,
          "",
          "",
          Operators.Equal,
          floorID,
          EALTypes.tNoType);
    }
  }
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.bralabex.com")]
  public class ItemTypes
  {
    private int[] itemField;

    private int countField;

    [System.Xml.Serialization.XmlElementAttribute("Item")]
    public int[] Item
    {
      get
      {
        return this.itemField;
      }
      set
      {
        this.itemField = value;
      }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int Count
    {
      get
      {
        return this.countField;
      }
      set
      {
        this.countField = value;
      }
    }
  }
}
