using UnityEngine;

/// <summary>
/// Hides a field in the inspector unless the named fields hold the given values. It only holds
/// its values.
/// </summary>
public class ConditionalHideAttribute : PropertyAttribute
{
    public string conditionalSourceField;
    public string conditionalSourceField2;
    public bool hideInInspector;
    public object compareValue;
    public object compareValue2;

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, object compareValue)
    {
        this.conditionalSourceField = conditionalSourceField;
        this.hideInInspector = hideInInspector;
        this.compareValue = compareValue;
    }

    public ConditionalHideAttribute(string conditionalSourceField, string conditionalSourceField2, bool hideInInspector, object compareValue, object compareValue2)
    {
        this.conditionalSourceField = conditionalSourceField;
        this.conditionalSourceField2 = conditionalSourceField2;
        this.hideInInspector = hideInInspector;
        this.compareValue = compareValue;
        this.compareValue2 = compareValue2;
    }
}
