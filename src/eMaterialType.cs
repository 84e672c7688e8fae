public enum eMaterialType
{
	/// <summary>
	/// none is -1, so real material types index from 0 to 11.
	/// </summary>
	none			= -1,
	road			= 0,
	ground			= 1,	// includes ground detail like pebbles, grass..
	vegetation		= 2,	// big vegetations, like big trees, cliffs...
	lights			= 3,	// any kind of lights like in the bridges
	glow			= 4,	// basically just those glows on road corners
	sky				= 5,	// whatever is behind the track and is visible - not the skybox though
	walls			= 6,	// like those concrete walls in canyon1
	background		= 7,	// any other background stuffs, like car panels faraway
	props 			= 8,
	lightmaps		= 9,
	alpha_textures	= 10,
    specular_cubemap = 11
}
