/*
 * Empty marker attribute derived from Unity's PropertyAttribute, applied to the tutorial state
 * field.
 */
using UnityEngine;
 
public class ReadOnlyAttribute : PropertyAttribute {
 
}
