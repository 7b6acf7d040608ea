using UnityEngine;

/// <summary>
/// Set of utilities to find points relation to an object or other point(s) 
/// </summary>
public class PointUtils
{
	/// <summary>
	/// Determines if a point is within a one sided line
	/// </summary>
	/// <param name="a">Starting point</param>
	/// <param name="b">Endpoint</param>
	/// <param name="p">The point to check if lies on the side of the line</param>
	/// <returns>True, if so, false otherwise</returns>
	public static bool PointSideOfLine(Vector2 a, Vector2 b, Vector2 p)
	{
		// This is the edge a->b rotated 90 degrees counter-clockwise; a negative dot product means
		// p is to the right of a->b in y-up space. Points exactly on the line return false.
		Vector2 normalLine = new Vector2(-(b.y - a.y), b.x - a.x);
		
        float s = Vector2.Dot(new Vector2 (p.x - a.x, p.y - a.y), normalLine);
		return s < 0;
	}
}
