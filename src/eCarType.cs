public enum eCarType
{
	/// <summary>
	/// car_current is -1 and stands for CONST.CAR_TYPE. The real cars 0 to 20 index every table of
	/// CAR_SPECS and UPGRADES in this order; Count must stay last.
	/// </summary>
	car_current			= -1,
	car_mizuchi_srz		= 0,
	car_rohr_turbo,
	car_wada_r2,
	car_hydra_gsr,
	car_vampire_svx,
	car_stinger_gts,
	car_tomahawk_69,
	car_vulture,
	car_tomahawk_600gt,
	car_intenza_gs,
	car_tensio_gtx,
	car_elixa_m12,
	car_radia_helix,
	car_kodora_turbo,
	car_kommando_gto,
	car_kunna_zxr,
	car_avaneo_turbo,
	car_combusta_ls,
	car_macero_gt,
	car_oceana_lx,
	car_namazu_gts,

	Count
}
