/*
 * Attribute that shows its label as an Inspector header through HeaderAttribute.
 */
using UnityEngine;

public class EnumLabelAttribute : HeaderAttribute {

	public EnumLabelAttribute(string header) : base(header){ }

}
