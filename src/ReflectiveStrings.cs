using System;
using System.Collections.Generic;

/** @brief A container used for building dynamic strings.              */
/** 
 * This system allows strings to have templates in them which are then replaced
 * by the values provided.
 */
public static class ReflectiveStrings {

	/** @brief A delegate used by the ReflectiveStrings container.	 */
	public delegate string HasValue();

	/** @brief A list of values indexed by their template name.		 */
	private static Dictionary<string, HasValue> strings = new Dictionary<string, HasValue>();

	/** @brief Add a value under a particular template name.		 */
	public static void Add(string name, HasValue target) {
		// Adding the same name again replaces the earlier delegate.
		strings[name] = target;
	}

	/** @brief Take an input string and replace the templates with values	*/
	public static string GetValue(string text) {
		// Each key is replaced in turn, in dictionary order, and every delegate is called even
		// when its key does not occur. A value that itself contains a later key would be replaced
		// again.
		foreach (var key in strings.Keys) {
			text = text.Replace(key, strings[key]());
		}
		return text;
	}
}
