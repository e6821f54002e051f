using UnityEngine;

/// <summary>
/// Editor marker: the field is hidden in the normal inspector.
/// </summary>
public class HideInNormalInspectorAttribute : PropertyAttribute
{
}
