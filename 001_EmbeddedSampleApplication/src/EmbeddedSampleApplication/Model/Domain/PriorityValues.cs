namespace EmbeddedSampleApplication.Model.Domain
{
    // The drawing priority of an item (its Attributes.Priority), shown by name in the property grid.
    public enum PriorityValues
    {
        Priority0 = 0
    }
}
