// Scene builders for the other scenes (filled in by their jobs).
namespace Play.Scenes
{
	public static class InfiniteLounge { public static void Build() { } }
	public static class InfiniteBattle { public static void Build() { } }
	public static class PvpLounge { public static void Build() { } }
	public static class PvpBattle { public static void Build() { } }
	public static class NinjaDungeon { public static void Build() { } }
	public static class TagMatchLounge { public static void Build() { } }
}
