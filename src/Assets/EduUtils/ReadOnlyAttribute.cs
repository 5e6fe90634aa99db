using UnityEngine;

/// <summary>
/// Shows a field greyed out in the Inspector; it changes nothing at run time.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
