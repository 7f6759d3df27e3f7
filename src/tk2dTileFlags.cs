using System;

/// <summary>
/// Flags used when drawing tilemap tiles
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	// All flags off by default
	None = 0,
	// Flip X axis
	FlipX = 1 << 24,
	// Flip Y axis
	FlipY = 1 << 25,
	// Rotate 90 degrees
	Rot90 = 1 << 26
}
