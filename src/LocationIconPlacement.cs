/*
 * Describes how a map location's icon is placed, with offsets, scales, a behavior string and a
 * copy constructor.
 */
using UnityEngine;

public class LocationIconPlacement
{
	public string Behavior = string.Empty;

	public string Icon = string.Empty;
	public string LocationName = string.Empty;

	public float Xoffset = 0.0f;
	public float Yoffset = 0.0f;
	public float Xscale = 1.0f;
	public float Yscale = 1.0f;
	
	/// <summary>
	/// A null origin leaves the defaults: empty strings, zero offsets and a scale of 1 on both
	/// axes.
	/// </summary>
	public LocationIconPlacement( LocationIconPlacement _origin )
	{
		if( _origin != null )
		{
			Behavior = _origin.Behavior;
			
			Icon = _origin.Icon;
			LocationName = _origin.LocationName;
			
			Xoffset	=_origin.Xoffset;
			Yoffset = _origin.Yoffset;
			Xscale = _origin.Xscale;
			Yscale = _origin.Yscale;
		}
	}
	
	public string Path { get {
		
		// An empty or null icon gives an empty path instead of the bare folder prefix.
		if (string.IsNullOrEmpty(Icon))
			return string.Empty;
	
		return "UI/MapProp/" + Icon;
	}}	
}
