/*
 * Plain data holder with four public read-write properties and no behaviour.
 */
using UnityEngine;

public class SampleObject  
{
	public string StringProperty { get; set; }
    public float FloatProperty { get; set; }
    public System.Guid GuidProperty { get; set; }
    public Vector3 VectorProperty { get; set; }
}
