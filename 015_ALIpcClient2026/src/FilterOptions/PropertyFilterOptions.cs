/*
 * Holds five include flags for the filter tree of the getAllProperties response. Encode turns them
 * into a comma-separated key=value string in a fixed order. Equals, GetHashCode and the == and !=
 * operators compare all five flags, so two options with the same flags are interchangeable as
 * dictionary keys or in comparisons.
 */
namespace ALIpcClient_2026.FilterOptions
{
  /// <summary>
  /// Defines which items are included in filter tree available in command "getAllProperties" response
  /// </summary>
  public struct PropertyFilterOptions : System.IEquatable<PropertyFilterOptions>
  {
    public bool includeProjectProperties;
    public bool includeBuildings;
    public bool includeLights;
    public bool includeMaterials;
    public bool includeStyleList;
    /// <summary>
    /// Every flag defaults to false, which matches default(PropertyFilterOptions).
    /// </summary>
    public PropertyFilterOptions(
      bool includeProjectProperties = false, 
      bool includeBuildings = false, 
      bool includeLights = false, 
      bool includeMaterials = false, 
      bool includeStyleList = false)
    {
      this.includeProjectProperties = includeProjectProperties;
      this.includeBuildings = includeBuildings;
      this.includeLights = includeLights;
      this.includeMaterials = includeMaterials;
      this.includeStyleList = includeStyleList;
    }
    public string Encode()
    {
      // A bool formats as "True" or "False", so all-false options encode as
      // "includeProjectProperties=False,includeBuildings=False,includeLights=False,includeMaterials=False,includeStyleList=False".
      string[] keyValuePairs = new string[]
      {
          string.Format("{0}={1}", "includeProjectProperties", includeProjectProperties),
          string.Format("{0}={1}", "includeBuildings", includeBuildings),
          string.Format("{0}={1}", "includeLights", includeLights),
          string.Format("{0}={1}", "includeMaterials", includeMaterials),
          string.Format("{0}={1}", "includeStyleList", includeStyleList),
      };
      return string.Join(",", keyValuePairs);
    }

    public override bool Equals(object obj)
    {
      // Null and boxed values of any other type give false.
      if (obj is PropertyFilterOptions)
      {
        PropertyFilterOptions other = (PropertyFilterOptions)obj;
        return this.Equals(other);
      }
      return false;
    }

    public bool Equals(PropertyFilterOptions other)
    {
      return includeProjectProperties == other.includeProjectProperties &&
          includeBuildings == other.includeBuildings &&
          includeLights == other.includeLights &&
          includeMaterials == other.includeMaterials &&
          includeStyleList == other.includeStyleList;
    }

    public override int GetHashCode()
    {
      // Folds the flags in with multiply-add, in the same order Equals compares them. Overflow
      // wraps in the default unchecked context, so equal options always produce equal hashes.
      var hashCode = 1670604222;
      hashCode = hashCode * -1521134295 + includeProjectProperties.GetHashCode();
      hashCode = hashCode * -1521134295 + includeBuildings.GetHashCode();
      hashCode = hashCode * -1521134295 + includeLights.GetHashCode();
      hashCode = hashCode * -1521134295 + includeMaterials.GetHashCode();
      hashCode = hashCode * -1521134295 + includeStyleList.GetHashCode();
      return hashCode;
    }

    public static bool operator ==(PropertyFilterOptions left, PropertyFilterOptions right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(PropertyFilterOptions left, PropertyFilterOptions right)
    {
      // Defined through == so the two operators cannot disagree.
      return !(left == right);
    }
  }
}
