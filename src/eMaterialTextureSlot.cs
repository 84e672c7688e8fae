public enum eMaterialTextureSlot {
	// NOTES: starts with 0, specific names required here; 
	//            do not change or add something without updating the dependent SDK!
	_MainTex,
	_Lightmap,
	_BlendTex,
	_Cube,
	
	qty
}
