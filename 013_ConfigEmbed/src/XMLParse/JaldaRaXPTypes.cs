// The JaldaRaXP schema types that the model classes name but no file held, written from their callers
// (TJaldaRaXP, the element classes and 001's MainModel) with only the members those use.
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ALIpcClient_2026.XMLParse
{
    /// <summary>
    /// This type and every other member-less type up to TSystems still map to elements in the
    /// schema namespace. With no property to fill, XmlSerializer skips any child content of such an
    /// element as unknown when reading, and writes the element empty.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TxpPoint { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TxpVector { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TxpArray { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TxpProfile { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TUserParams { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TExternalDB { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TxpStaticInfo { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TWallLaminates { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TDecorations { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TBubbleTexts { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TRoomOpeningItems { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TGenSurfaces { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TFaceProfiles { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TMatSurfaceItems { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TRoomConnections { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TOtherDataForEnergeticCalculation { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TLayers { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TMouldings { }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TMaterials { }
    /// <summary>
    /// TJaldaRaXP holds TMaterials and TSystems as elements. A FromXML then ToXML round trip keeps
    /// each element when present, but writes it without the content it was read with.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TSystems { }

    /// <summary>The part every element carries: identity, kind, attributes and property sets.</summary>
    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TGeneralParams
    {
        /// <summary>
        /// Form = Unqualified means the child element is matched and written with no namespace,
        /// even though the type itself sits in the schema namespace. A child qualified with that
        /// namespace does not bind, and the property stays null.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public TxpAttributes Attributes { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public TPropertySets PropertySets { get; set; }
        /// <summary>
        /// GUID is kept as raw attribute text and its format is not checked here; an absent
        /// attribute leaves it null.
        /// </summary>
        [XmlAttribute] public string GUID { get; set; }
        /// <summary>The element's kind code (the codes of ElementKind / ItemType).</summary>
        [XmlAttribute] public int PrimitiveType { get; set; }
    }

    /// <summary>
    /// XmlSerializer fills Color from a child element and the other members from attributes of the
    /// same Attributes element.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpAttributes
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public TxpColor Color { get; set; }
        [XmlAttribute] public string LayerName { get; set; }
        /// <summary>
        /// An absent int or double attribute leaves 0. Text that does not parse as a number makes
        /// Deserialize throw InvalidOperationException, so FromXML fails for the whole document.
        /// </summary>
        [XmlAttribute] public int LineType { get; set; }
        /// <summary>
        /// Doubles are read with invariant-culture rules, so "0.25" parses to 0.25 whatever the
        /// machine locale, while "0,25" fails.
        /// </summary>
        [XmlAttribute] public double LineWidth { get; set; }
        [XmlAttribute] public int Priority { get; set; }
    }

    /// <summary>
    /// Color is a child element with its channels as attributes, e.g. R="255" G="0" B="0".
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpColor
    {
        /// <summary>
        /// Each channel is stored as read; nothing here limits it to 0–255.
        /// </summary>
        [XmlAttribute] public int R { get; set; }
        [XmlAttribute] public int G { get; set; }
        [XmlAttribute] public int B { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TPropertySets
    {
        /// <summary>
        /// The element name on the array flattens it: each Property_Set child directly under
        /// PropertySets becomes one entry, in document order, with no wrapping element. Two such
        /// siblings give an array of length 2.
        /// </summary>
        [XmlElement("Property_Set", Form = XmlSchemaForm.Unqualified)] public TxpPropertySet[] Property_Set { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpPropertySet
    {
        /// <summary>
        /// Properties wraps the Property list one level deeper, so a single value is reached as
        /// PropertySets.Property_Set[i].Properties.Property[j].Value.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public TxpProperties Properties { get; set; }
        [XmlAttribute] public string Name { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpProperties
    {
        /// <summary>
        /// This uses the same flattening as Property_Set: repeated Property siblings fill the array
        /// in document order.
        /// </summary>
        [XmlElement("Property", Form = XmlSchemaForm.Unqualified)] public TxpProperty[] Property { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpProperty
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public string Type { get; set; }
        /// <summary>
        /// All four members are plain strings. Value is not converted according to Type here, so a
        /// caller that needs a number must parse Value itself.
        /// </summary>
        [XmlAttribute] public string Value { get; set; }
    }

    /// <summary>An element of a kind whose own class no file holds: what the callers read of every element.</summary>
    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpElement
    {
        /// <summary>
        /// TJaldaRaXP.GetGeneralValues gathers this from each item of every collection whose Count
        /// is above 0. An element with no GeneralParams child contributes null to that list.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)] public TGeneralParams GeneralParams { get; set; }
        /// <summary>
        /// GetIdValues returns these IDs grouped by collection, walls first, then points, windows,
        /// doors and onward, keeping duplicates. For example, walls with ID 5 and 7 and one door
        /// with ID 2 give [5, 7, 2].
        /// </summary>
        [XmlAttribute] public int ID { get; set; }
        /// <summary>
        /// Operation is carried as text; the shown code only stores it.
        /// </summary>
        [XmlAttribute] public string Operation { get; set; }
    }

    /// <summary>
    /// TxpPlinth adds nothing, so plinth items expose the inherited ID, Operation and GeneralParams
    /// that GetIdValues and GetGeneralValues read.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TxpPlinth : TxpElement { }

    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TxpStyle
    {
        /// <summary>
        /// A style is identified only by its Name attribute.
        /// </summary>
        [XmlAttribute] public string Name { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.bralabex.com")]
    public class TStyles
    {
        /// <summary>
        /// Style entries are repeated Style children. Count is a separate attribute and is not
        /// derived from the array length.
        /// </summary>
        [XmlElement("Style", Form = XmlSchemaForm.Unqualified)] public TxpStyle[] Style { get; set; }
        [XmlAttribute] public int Count { get; set; }
    }

    // The element collections of TJaldaRaXP: a Count and the items under the element name the callers read.
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TPointPrims { [XmlElement("PointPrim", Form = XmlSchemaForm.Unqualified)] public TxpElement[] PointPrim { get; set; } [XmlAttribute] public int Count { get; set; } }
    /// <summary>
    /// Count is written and read as its own attribute, independent of the array. TJaldaRaXP's
    /// collectors read the items only when Count is above 0, so three Door items with Count="0" add
    /// nothing to GetIdValues or GetGeneralValues.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TDoors { [XmlElement("Door", Form = XmlSchemaForm.Unqualified)] public TxpDoor[] Door { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TLinePrims { [XmlElement("Line", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Line { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TPolylines { [XmlElement("Polyline", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Polyline { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TCircles { [XmlElement("Circle", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Circle { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TCircularArcs { [XmlElement("CircularArc", Form = XmlSchemaForm.Unqualified)] public TxpElement[] CircularArc { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TEllipses { [XmlElement("Ellipse", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Ellipse { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TEllipticArcs { [XmlElement("EllipticArc", Form = XmlSchemaForm.Unqualified)] public TxpElement[] EllipticArc { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TSplines { [XmlElement("Spline", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Spline { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TSurvRooms { [XmlElement("SurvRoom", Form = XmlSchemaForm.Unqualified)] public TxpElement[] SurvRoom { get; set; } [XmlAttribute] public int Count { get; set; } }
    /// <summary>
    /// TJaldaRaXP uses this type for Objects, Lights and Railings, so each of those sections lists
    /// its items as Object children.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TObjects { [XmlElement("Object", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Object { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TColumns { [XmlElement("Column", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Column { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TBeams { [XmlElement("Beam", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Beam { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TSlabs { [XmlElement("Slab", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Slab { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TRoofs { [XmlElement("Roof", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Roof { get; set; } [XmlAttribute] public int Count { get; set; } }
    /// <summary>
    /// The item element is RoomBook with a capital B, unlike the class TRoombooks. The XML name,
    /// not the property's spelling, decides what binds.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TRoombooks { [XmlElement("RoomBook", Form = XmlSchemaForm.Unqualified)] public TxpRoombook[] RoomBook { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TTerrains { [XmlElement("Terrain", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Terrain { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TCorpuses { [XmlElement("Corpus", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Corpus { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TWorktops { [XmlElement("Worktop", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Worktop { get; set; } [XmlAttribute] public int Count { get; set; } }
    /// <summary>
    /// Items bind under the element name Electrical, not Electrics.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TElectrics { [XmlElement("Electrical", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Electrical { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TGutters { [XmlElement("Gutter", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Gutter { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TLedLightings { [XmlElement("LedLighting", Form = XmlSchemaForm.Unqualified)] public TxpElement[] LedLighting { get; set; } [XmlAttribute] public int Count { get; set; } }
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TText3Ds { [XmlElement("Text3D", Form = XmlSchemaForm.Unqualified)] public TxpElement[] Text3D { get; set; } [XmlAttribute] public int Count { get; set; } }
    /// <summary>
    /// Items bind under MEP_Link, which is also the property that both collectors read for pipes
    /// and ducts.
    /// </summary>
    [Serializable][XmlType(Namespace = "http://www.bralabex.com")] public class TPipesAndDucts { [XmlElement("MEP_Link", Form = XmlSchemaForm.Unqualified)] public TxpElement[] MEP_Link { get; set; } [XmlAttribute] public int Count { get; set; } }
}
