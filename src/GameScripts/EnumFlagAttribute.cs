namespace GameScripts
{
    /// <summary>
    /// Marks an enum field whose values are flags that may be combined, as CullGameObject.cullType.
    /// </summary>
    public class EnumFlagAttribute : System.Attribute
    {
    }
}
