using UnityEngine;

/// <summary>
/// Attribute that specifies that an inspector field should only be shown when
/// a condition is met.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property |
	System.AttributeTargets.Class | System.AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
	//The name of the bool field that will be in control
	public string ConditionalSourceField = "";
	//TRUE = Hide in inspector / FALSE = Disable in inspector 
	public bool HideInInspector = false;
    /// <summary>
    /// Read by the inspector drawer together with ConditionalSourceField; true shows the field when
    /// the source bool is false.
    /// </summary>
    public bool Inverse = false;


	/// <summary>
	/// Only draw the field in inspector if the source field bool is true.
	/// </summary>
	/// <param name="conditionalSourceField">Name of bool field in object.</param>
	public ConditionalHideAttribute(string conditionalSourceField)
	{
		// One-argument form: the field is made read-only, not hidden, when the condition fails,
		// and the check is not inverted.
		this.ConditionalSourceField = conditionalSourceField;
		this.HideInInspector = false;
        this.Inverse = false;
	}

	/// <summary>
	/// Only draw the field in inspector if the source field bool is true.
	/// </summary>
	/// <param name="conditionalSourceField">Name of bool field in object.</param>
	/// <param name="hideInInspector">If true the field will be hidden in inspector, false will make it read only.</param>
	public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
	{
		// Two-argument form keeps the check uninverted; hideInInspector chooses between hiding and
		// read-only.
		this.ConditionalSourceField = conditionalSourceField;
		this.HideInInspector = hideInInspector;
        this.Inverse = false;
	}

    /// <summary>
    /// Only draw the field in inspector if the source field bool is true/false.
    /// </summary>
    /// <param name="conditionalSourceField">Name of bool field in object.</param>
    /// <param name="hideInInspector">If true the field will be hidden in inspector, false will make it read only.</param>
    /// <param name="inverse">True will inverse the check, showing the field if the source is false, false will work normally.</param>
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector,bool inverse)
    {
        // The full form lets the field show when the source bool is false instead of true.
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = inverse;
    }
}
