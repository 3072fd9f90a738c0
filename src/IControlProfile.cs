using UnityEngine;

/// <summary>
/// Abstract base with field defaults only; subclasses override controllerNames and mapping. mapping
/// holds nine entries, index 0 the center button, and Escape appears twice, at index 1 and index 8.
/// </summary>
public abstract class IControlProfile {
	/// <summary>
	/// Array of controller names (via Input.GetJoystickNames) against
	/// which to try and match this profile. Currently only the first
	/// match is supported. If left empty or null, this is the
	/// default profile.
	/// </summary>
	public string[] controllerNames = {
		"default"
	};
	
	/// <summary>
	/// Mapping of button index (from the array of keypads)
	/// to KeyCodes this profile generates.
	/// </summary>
	public KeyCode[] mapping = { 
		// Keypad center button
		KeyCode.Space,
		
		// Keypad: (1,1)
		KeyCode.Escape,
	
		// Keypad: (2,1)
		KeyCode.LeftArrow,
		
		// Keypad: (3,1)
		KeyCode.RightArrow,
		
		// Keypad: (1,2)
		KeyCode.UpArrow,
		
		// Keypad: (2,2)
		KeyCode.DownArrow,
		
		// Keypad: (3,2)
		KeyCode.LeftControl,

		// Keypad: (1,3)
		KeyCode.RightControl,

		// Keypad: (2,3)
		KeyCode.Escape
	};
}
