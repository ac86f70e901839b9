/*
 * Property attribute holding an optional enum name for a custom property drawer.
 */
using UnityEngine; 

public class EnumFlagAttribute : PropertyAttribute
{
	public string enumName;
	public EnumFlagAttribute() { }

	public EnumFlagAttribute(string name)
	{
		enumName = name;
	}
}
