/* NOTES:
 * these specify the layers available in project
 * - change the values below or add more for other purposes
 * - remember to have the values updated in the Unity Editor (Tools->Layers)
 * - (Tools->Layers should contain the same layer texts in the same order!)
 */
public enum eLayer {
	/// <summary>
	/// Values are Unity layer indices, which must match the editor's layer list. Unity has 32
	/// layers, 0 to 31.
	/// </summary>
	Default				= 0,
	TransparentFX		= 1,
	IgnoreRaycast		= 2,
	Water				= 4,	
	UI					= 8,
				
	//custom layers
	sky					= 9,
	collision			= 10,
	player				= 11,			//player car or character root (not for "instance" colliders)
	checkPoint			= 12,
	bonusZone			= 13,
	loading				= 14,
	replayCam			= 15,
	radarObject			= 16,
	uiButton			= 17,	
	offRoadZone			= 18,
	deadEnd				= 19,
	rbCollider			= 20,
    lapPoint			= 21,
	popup				= 22,
	bglayer				= 23,
	PlayerBox			= 24,
	CollisionWall       = 25,
	FlareCollider       = 26,
	clipping			= 27,
	opponent			= 28,
	opponentBox			= 29,
    CameraCollider		= 30,
	/// <summary>
	/// Index 31 is the highest layer Unity allows, so no layer can be added after this one.
	/// </summary>
	TerrainType			= 31
}
