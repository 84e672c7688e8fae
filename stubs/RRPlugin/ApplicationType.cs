// Stand-in for the maker's plug-in layer (RRPlugin.ApplicationType): the plug-ins' name for the lite/full build.
// It is the game's own eAppType under another name (CONST.APP_TYPE is compared with both), so its members are
// the eAppType values themselves.
namespace RRPlugin
{
	public static class ApplicationType
	{
		public const eAppType Full = eAppType.full;
	}
}
