public enum eCarStage
{
	/// <summary>
	/// stage_current is -1 and stands for CONST.CAR_STAGE. The real stages 0 to 3 index the body kit
	/// tables in CAR_SPECS (default, stg01, stg02, stg03).
	/// </summary>
	stage_current	= -1,
	stage_default	= 0,
	stage_01		= 1,
	stage_02		= 2,
	stage_03		= 3,

	qty
}
