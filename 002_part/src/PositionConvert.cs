using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Converts between the UI's world space and tk2d's world space under the default cameras: the UI
	/// camera shows half the screen height as 1 unit, tk2d shows 1 pixel as 1 unit, both centred.
	/// </summary>
	public static class PositionConvert
	{
		public static Vector3 DefaultNguiPosConvertTk2dPos(Vector3 pos)
		{
			float pixelsPerUnit = Screen.height / 2f;
			return new Vector3(pos.x * pixelsPerUnit, pos.y * pixelsPerUnit, pos.z);
		}

		public static Vector3 DefaultTk2dPosConvertNguiPos(Vector3 pos)
		{
			float unitsPerPixel = 2f / Screen.height;
			return new Vector3(pos.x * unitsPerPixel, pos.y * unitsPerPixel, pos.z);
		}
	}
}
